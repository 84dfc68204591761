// Stand-in for UnityEngine.GameObject: components, active state, layer, tag, finders and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;      // root marked by DontDestroyOnLoad
        internal bool active = true;
        int _layer;
        string _tag = "Untagged";

        public Transform transform { get; internal set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type t = Array.Find(components, c => typeof(Transform).IsAssignableFrom(c)) ?? typeof(Transform);
            Attach((Transform)Activator.CreateInstance(t, true));
            foreach (Type c in components)
                if (!typeof(Transform).IsAssignableFrom(c)) AddComponent(c);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform tr) transform = tr;
            components.Add(c);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!active) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            PlayerLoop.Refresh(this, true);
        }

        internal override bool IsActive { get { return activeInHierarchy; } }

        public int layer
        {
            get { return _layer; }
            set
            {
                if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                else _layer = value;
            }
        }

        /// <summary>
        /// Any string is accepted and compared as a tag here, while Unity throws for a tag not
        /// defined in the project.
        /// </summary>
        public string tag { get { return _tag; } set { _tag = value; } }
        public bool CompareTag(string tag) { return _tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.required) == null) AddComponent(r.required);
            if (typeof(Transform).IsAssignableFrom(type))
                return type.IsInstanceOfType(transform) ? transform : transform.ReplaceWith(type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            PlayerLoop.Register(c);
            PlayerLoop.Refresh(this, false);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            Collect(list, false, true);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool deep, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            if (deep)
                foreach (Transform child in transform.children)
                    child.gameObject.Collect(list, true, includeInactive);
        }

        // The plain InChildren forms skip inactive objects, as in Unity.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, true, includeInactive);
            return list.ToArray();
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(type) is Component c) return c;
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        // Active objects only: the first by name / by tag.
        public static GameObject Find(string name) { return Find(go => go.name == name); }
        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Find(go => go._tag == tag); }

        /// <summary>
        /// Names are matched whole, so a path with '/' that Unity's Find would follow down the
        /// hierarchy matches only an object named exactly that.
        /// </summary>
        static GameObject Find(Predicate<GameObject> match)
        {
            foreach (Object o in PlayerLoop.objects)
                if (o is GameObject go && !go.destroyed && !go.isAsset && go.activeInHierarchy && match(go)) return go;
            return null;
        }

        // Every script on the object that has the method gets the call (disabled ones too); none on an inactive object.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is never read, so a message with no receiver passes silently
            // even under RequireReceiver, where Unity logs an error.
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                MethodInfo m = PlayerLoop.FindMethod(c.GetType(), methodName, value == null ? null : value.GetType());
                if (m != null) PlayerLoop.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
        }
    }
}
