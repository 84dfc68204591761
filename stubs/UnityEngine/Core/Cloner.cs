// Stand-in for what UnityEngine.Object.Instantiate does: a serialized deep copy of a GameObject hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Copy rules:
    // - Game scripts (types outside the UnityEngine namespaces): the fields Unity serializes are copied: public or
    //   [SerializeField], not readonly, not [NonSerialized], not compiler-made (auto property backing
    //   fields, events), of a serializable type. [Serializable] plain classes, arrays and List<T> are copied by value;
    //   a null one is created, as Unity's serializer does. Other fields keep what the constructor gave them.
    // - Engine types (namespaces UnityEngine*): they keep their state in private fields, so ALL instance fields are
    //   copied except [NonSerialized] ones; plain objects are shared unless they are engine or [Serializable] classes,
    //   arrays or lists, which are copied.
    // - Everywhere: a reference to a UnityEngine.Object inside the copied hierarchy points at its copy; others stay.
    // Transforms get their TRS (and RectTransform layout) copied; the hierarchy is rebuilt, not copied field by field.
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? ((Component)original).gameObject, root;
            PlayerLoop.suspend++;
            try
            {
                root = CreateTree(src, map, null);
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                root.name = src.name + "(Clone)";
                root.transform.position = position ?? src.transform.position;
                root.transform.rotation = rotation ?? src.transform.rotation;
            }
            finally { PlayerLoop.suspend--; }
            PlayerLoop.Refresh(root, true);   // an active copy wakes at once
            return map[original];
        }

        static GameObject CreateTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(src.name, src.transform.GetType());
            go.active = src.active;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLayout(src.transform);
            if (parent != null) parent.LinkChild(go.transform);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)New(c.GetType());
                go.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabledRaw = b.enabledRaw;
                PlayerLoop.Register(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
                CreateTree(child.gameObject, map, go.transform);
            return go;
        }

        static bool IsEngine(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }
        internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        static int depth;

        // For instance fields of a game script or [Serializable] class.
        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                && !f.IsDefined(typeof(CompilerGeneratedAttribute), false) && Serializable(f.FieldType);
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericType) return false;
            return IsEngine(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            // Not the fields of Component/Behaviour/MonoBehaviour: the tree copy set those.
            for (Type t = src.GetType(); t != typeof(object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = IsEngine(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !engine && !Serialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, engine));
                }
            }
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, bool engine)
        {
            if (v is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (v == null)
            {
                if (engine || typeof(Object).IsAssignableFrom(type) || type == typeof(string) || type.IsValueType || !Serializable(type)) return null;
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                object made = New(type);
                if (depth < 7) { depth++; CopyFields(made, made, map); depth--; }   // its own null members are created too
                return made;
            }
            Type vt = v.GetType();
            if (vt.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Type et = vt.GetElementType();
                Array n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), et, map, engine), i);
                return n;
            }
            if (IsList(vt))
            {
                Type et = vt.GetGenericArguments()[0];
                var n = (IList)New(vt);
                foreach (object e in (IList)v) n.Add(CopyValue(e, et, map, engine));
                return n;
            }
            if (!Serializable(vt)) return v;
            object d = New(vt);
            CopyFields(v, d, map);
            return d;
        }
    }
}
