// Stand-in for UnityEngine (Unity 4): Component, Behaviour and MonoBehaviour (coroutines, Invoke, print).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) { return gameObject.tag == t; }

        public Component GetComponent(System.Type t) { return gameObject.GetComponent(t); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }


        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        internal virtual void Tick() { }                  // per-frame work of engine components
        internal virtual void Cloned(Component source) { } // after Instantiate copied the fields
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool awoken, live, started;  // live: OnEnable called and not yet OnDisable
        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled != value) { m_Enabled = value; Engine.Refresh(this); } }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, at = Engine.time + time }); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int frame;        // frame of the last yield: resumes in a later frame
        internal double wakeAt;    // WaitForSeconds, in scaled time
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Ready
        {
            get
            {
                if (done) return false;
                if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return false; }
                return frame < Time.frameCount && Engine.time + 1e-5 >= wakeAt && (waitFor == null || waitFor.done);
            }
        }

        // Runs until the next yield; a nested enumerator runs to completion first.
        internal void Advance()
        {
            waitFor = null;
            while (stack.Count > 0 && !done)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (System.Exception ex) { Debug.LogException(ex); break; }
                if (!more) { stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) wakeAt = Engine.time + ((WaitForSeconds)y).seconds;
                waitFor = y as Coroutine;
                frame = Time.frameCount;
                return;
            }
            done = true;
        }
    }
}
