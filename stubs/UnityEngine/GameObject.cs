// Stand-in for UnityEngine (Unity 4): GameObject, its components, activity, look-ups by name and tag, and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, template, keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform));
            Engine.objects.Add(this);
        }

        internal bool IsTemplate { get { return transform.root.gameObject.template; } }
        internal bool InScene { get { return !destroyed && !IsTemplate; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.RefreshTree(this);
        }

        internal Component Attach(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour) Engine.behaviours.Add((Behaviour)c);
            return c;
        }
        public Component AddComponent(Type t)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null && !r.type.IsAbstract) AddComponent(r.type);
            Component c = Attach(t);
            if (c is Behaviour) Engine.Refresh((Behaviour)c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className)
        {
            Type t = Engine.FindType(className);
            if (t != null) return AddComponent(t);
            Debug.LogError("AddComponent: can't add component because class '" + className + "' doesn't exist!");
            return null;
        }

        public Component GetComponent(Type t) { return components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.Message(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        static IEnumerable<GameObject> Live { get { return Engine.objects.Where(g => g.InScene && g.activeInHierarchy); } }
        public static GameObject Find(string name)
        {
            if (name.IndexOf('/') < 0) return Live.FirstOrDefault(g => g.name == name);
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject r in Live.Where(g => g.transform.parent == null && g.name == parts[0]))
            {
                Transform t = parts.Length > 1 ? r.transform.Find(parts[1]) : r.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined just finds nothing in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Live.FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Live.Where(g => g.tag == tag).ToArray(); }
    }

    /// <summary>
    /// Only RequireReceiver exists in this stub, unlike Unity, which also has DontRequireReceiver,
    /// so every missed SendMessage logs an error.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver }
}
