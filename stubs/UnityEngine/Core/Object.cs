// Stand-in for UnityEngine.Object: identity, Unity's null rules, Instantiate, Destroy and the object finders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string _name = "";
        internal bool destroyed;
        internal bool isAsset;

        public Object()
        {
            isAsset = PlayerLoop.buildingAssets > 0;
            PlayerLoop.objects.Add(this);
        }

        public virtual string name { get { return _name; } set { _name = value; } }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool da = Dead(a), db = Dead(b);
            return da || db ? da && db : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return id; }

        // Where it lives: assets are in no scene; live objects count for the finders when active.
        internal virtual bool IsAsset { get { return isAsset; } }
        internal virtual bool IsActive { get { return true; } }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (Dead(obj)) return;
            if (obj.IsAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            PlayerLoop.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.kept = true;   // counts for a root only, as in Unity
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in PlayerLoop.objects)
                if (type.IsInstanceOfType(o) && !o.destroyed && !o.IsAsset && o.IsActive) return o;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Found<T>(typeof(T), false); }

        internal static T[] Found<T>(Type type, bool all)
        {
            var list = new List<T>();
            foreach (Object o in PlayerLoop.objects)
                if (type.IsInstanceOfType(o) && !o.destroyed && (all || !o.IsAsset && o.IsActive)) list.Add((T)(object)o);
            return list.ToArray();
        }
    }

    /// <summary>
    /// Only DontRequireReceiver is defined here; Unity's enum also has RequireReceiver, with value
    /// 0.
    /// </summary>
    public enum SendMessageOptions { DontRequireReceiver = 1 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Event)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped in this stub, unlike Unity's RangeAttribute, which keeps them in
        /// its public min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type required;
        public RequireComponent(Type requiredComponent) { required = requiredComponent; }
    }
}
