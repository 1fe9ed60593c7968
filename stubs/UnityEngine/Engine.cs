// Stand-in for UnityEngine (Unity 4): the engine loop behind the scripts (life cycle, frames, destroys, scene loads).
// Internal; the host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();   // creation order
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static int deferring;     // > 0 while a scene builder or Instantiate runs: no Awake yet
        internal static bool inFrame;
        internal static double time, levelTime, realTime;
        internal static string scene = "", pendingLoad;

        internal class Invocation { public MonoBehaviour target; public string method; public double at; }

        // ---- life cycle ----
        internal static void Refresh(Behaviour b)
        {
            // While deferring is above zero, Awake and OnEnable wait until the outermost EndDefer,
            // whereas in Unity they run inside AddComponent or Instantiate.
            if (deferring > 0 || b.destroyed || b.gameObject.IsTemplate) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.destroyed) return;
            }
            bool on = b.gameObject.activeInHierarchy && b.enabled;
            if (on != b.live) { b.live = on; Send(b, on ? "OnEnable" : "OnDisable"); }
        }
        internal static void RefreshTree(GameObject go)
        {
            if (deferring > 0) return;
            foreach (Component c in go.components.ToArray()) if (c is Behaviour) Refresh((Behaviour)c);
            foreach (Transform t in go.transform.children.ToArray()) RefreshTree(t.gameObject);
        }
        internal static void EndDefer()
        {
            if (--deferring == 0) foreach (Behaviour b in behaviours.ToArray()) Refresh(b);
        }
        internal static void Deferred(Action build)
        {
            deferring++;
            try { build(); } finally { EndDefer(); }
        }

        // ---- reflection: the most-derived method of that name, any visibility, 0 or 1 parameter ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }
        internal static void Send(Behaviour b, string name)
        {
            MethodInfo m = b is MonoBehaviour ? Method(b.GetType(), name) : null;
            if (m != null) Call((MonoBehaviour)b, m, null);
        }
        internal static void Call(MonoBehaviour b, MethodInfo m, object arg)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object r = m.Invoke(b, ps.Length == 0 ? null : new[] { Arg(ps[0].ParameterType, arg) });
                if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }
        static object Arg(Type t, object a)
        {
            var e = a as AnimationEvent;
            if (e != null && t != typeof(AnimationEvent))
                a = t == typeof(string) ? e.stringParameter : t == typeof(float) ? e.floatParameter : t == typeof(int) ? (object)e.intParameter : null;
            return a ?? (t.IsValueType ? Activator.CreateInstance(t) : null);
        }
        // Calls the method on every script of an active object; false when none has it.
        internal static bool Message(GameObject go, string name, object arg)
        {
            bool found = false;
            if (go.destroyed || !go.activeInHierarchy) return false;
            foreach (Component c in go.components.ToArray())
            {
                MethodInfo m = c is MonoBehaviour && !c.destroyed ? Method(c.GetType(), name) : null;
                if (m != null) { found = true; Call((MonoBehaviour)c, m, arg); }
            }
            return found;
        }
        internal static Type FindType(string name)
        {
            Func<Type> find = () => AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            Type found = find();
            if (found != null) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                    try { Assembly.Load(r); } catch (Exception) { }
            return find();
        }

        static IEnumerable<Type> Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        // ---- destroy ----
        internal static void Destroy(Object o, float delay)
        {
            if ((object)o == null || o.destroyed) return;
            // With no delay and outside a frame, the object is destroyed at once in this stub,
            // whereas Unity's Destroy always waits until after the current Update loop.
            if (delay > 0) timedDestroys.Add(new KeyValuePair<Object, double>(o, time + delay));
            else if (!inFrame) DestroyNow(o);
            else if (!pendingDestroys.Contains(o)) pendingDestroys.Add(o);
        }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var go = o as GameObject;
            if (go != null)
            {
                Kill(go);
                go.transform.Detach();
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component) { Kill((Component)o); ((Component)o).gameObject.components.Remove((Component)o); }
            else o.destroyed = true;
        }
        static void Kill(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Kill(c);
            foreach (Transform t in go.transform.children.ToArray()) Kill(t.gameObject);
            go.destroyed = true;
        }
        static void Kill(Component c)
        {
            var b = c as Behaviour;
            if (b != null)
            {
                if (b.live) { b.live = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- frames ----
        static IEnumerable<Behaviour> Live { get { return behaviours.ToArray().Where(b => b.live); } }
        static void Phase(string name) { foreach (Behaviour b in Live) if (b.started && b.live) Send(b, name); }

        internal static void Frame()
        {
            inFrame = true;
            // Every frame lasts a fixed 1/30 s of game time scaled by timeScale in this stub,
            // while Unity's deltaTime is the measured length of the previous frame; realTime
            // likewise grows by exactly 1/30 s.
            float dt = 1f / 30 * Time.timeScale;
            Time.frameCount++;
            Time.deltaTime = dt;
            time += dt;
            levelTime += dt;
            realTime += 1.0 / 30;
            Input.NextFrame();
            StartPending();
            // No FixedUpdate is ever sent, unlike Unity, which calls it at each fixed physics
            // step; contacts come only from EngineHost.Contact and EngineHost.ContactExit.
            Phase("Update");
            foreach (Coroutine c in coroutines.ToArray()) if (c.Ready) c.Advance();
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation i in invokes.Where(i => i.at <= time + 1e-5).ToArray())
            {
                invokes.Remove(i);
                MethodInfo m = i.target.destroyed ? null : Method(i.target.GetType(), i.method);
                if (m != null) Call(i.target, m, null);
            }
            foreach (var d in timedDestroys.Where(d => d.Value <= time + 1e-5).ToArray()) { timedDestroys.Remove(d); Destroy(d.Key, 0); }
            foreach (Behaviour b in Live) if (!(b is MonoBehaviour)) b.Tick();
            Phase("LateUpdate");
            // OnGUI is sent once per frame in this stub, unlike Unity, which calls it several
            // times per frame, once for each GUI event such as layout and repaint.
            Phase("OnGUI");
            inFrame = false;
            EndFrame();
        }

        // Start runs before a behaviour's first Update or physics contact.
        internal static void StartPending()
        {
            for (bool more = true; more; )
            {
                more = false;
                foreach (Behaviour b in Live)
                    if (!b.started && b.live && b is MonoBehaviour) { b.started = more = true; Send(b, "Start"); }
            }
        }

        // End of a frame: deferred destroys, then a pending LoadLevel.
        internal static void EndFrame()
        {
            while (pendingDestroys.Count > 0)
            {
                Object[] all = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object o in all) DestroyNow(o);
            }
            if (pendingLoad != null) { string n = pendingLoad; pendingLoad = null; Load(n); }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            invokes.RemoveAll(i => i.target.destroyed);
        }

        internal static void Load(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject g in objects.ToArray()) if (g.InScene && g.transform.parent == null && !g.keep) DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            scene = name;
            levelTime = 0;
            Deferred(build);
        }
    }
}
