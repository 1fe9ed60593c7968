// Stand-in for UnityEngine (Unity 4): Object, the base of every engine object, with Unity's null rule
// (a destroyed object == null and tests false), Destroy, DontDestroyOnLoad and Instantiate (a deep copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { bool da = Dead(a), db = Dead(b); return da || db ? da && db : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static Object Instantiate(Object original) { return Clone(original, null, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

        static Object Clone(Object original, Vector3? pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // An asset is copied shallowly here, so its reference fields stay shared with the
            // original. For a Material, the clone and the original keep one color table, and a
            // SetColor on either changes both. Unity's copy of an asset is independent.
            if (src == null) { Object o = (Object)original.MemberwiseClone(); o.name += "(Clone)"; return o; }  // an asset
            var map = new Dictionary<Object, Object>();
            Engine.Deferred(() =>  // every field is copied before any Awake of the copies
            {
                GameObject root = CopyTree(src, null, map);
                foreach (var kv in map)
                    if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, typeof(Component), map, 0);
                foreach (var kv in map)
                    if (kv.Key is Component) ((Component)kv.Value).Cloned((Component)kv.Key);
                root.name = src.name + "(Clone)";
                root.transform.localPosition = pos ?? src.transform.position;
                root.transform.localRotation = pos.HasValue ? rot : src.transform.rotation;
            });
            return map[original];
        }

        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var d = new GameObject(s.name) { tag = s.tag, layer = s.layer };
            d.active = s.active;
            map[s] = d;
            map[s.transform] = d.transform;
            d.transform.localPosition = s.transform.localPosition;
            d.transform.localRotation = s.transform.localRotation;
            d.transform.localScale = s.transform.localScale;
            if (parent != null) d.transform.SetParent(parent, false);
            foreach (Component c in s.components.ToArray())
                if (!(c is Transform) && !c.destroyed) map[c] = d.Attach(c.GetType());
            foreach (Transform child in s.transform.children.ToArray()) CopyTree(child.gameObject, d.transform, map);
            return d;
        }

        // Copies what Unity serializes: public and [SerializeField] fields of serializable types, declared below `stop`.
        static void CopyFields(object s, object d, Type stop, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = s.GetType(); t != stop && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
                        f.SetValue(d, Map(f.GetValue(s), map, depth));
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            // Nested collections pass this check because it recurses into element types: a List of
            // Lists or an array of arrays is counted as serializable and copied, unlike Unity,
            // which does not serialize nested collections.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        // References into the copied tree point at the copies; arrays, lists and serializable classes are copied.
        static object Map(object v, Dictionary<Object, Object> map, int depth)
        {
            Object o = v as Object;
            if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (depth > 7) return null;
            var a = v as Array;
            if (a != null)
            {
                Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Map(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            var l = v as IList;
            if (l != null)
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) r.Add(Map(x, map, depth + 1));
                return r;
            }
            object c = v.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(v.GetType(), true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
            CopyFields(v, c, typeof(object), map, depth + 1);
            return c;
        }
    }

    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
