// Stand-in for UnityEngine (Unity 4): EngineHost, the host's and the tests' handle on the engine stand-in.
// It is not Unity API (no script calls it; plugins may print through Print). Typical use:
//   EngineHost.Reset();                                   // forget everything (tests start with it)
//   EngineHost.SetDataFolder("save");                     // persistentDataPath; PlayerPrefs reloaded from it
//   var p = EngineHost.Prefab("Enemy/x");                 // a template for Resources.Load("Enemy/x")
//   EngineHost.Child(p, "blade").AddComponent<BoxCollider>();
//   EngineHost.RegisterScene("Shop", () => { var go = new GameObject("ShopUI"); go.AddComponent<ShopInit>(); });
//   EngineHost.LoadScene("Shop");                         // builder runs, then Awake/OnEnable of what it made
//   EngineHost.Step(30);                                  // one second of 1/30 s frames
//   EngineHost.Contact(a, b);                             // OnTriggerEnter / OnCollisionEnter, as physics would
// Inside a scene builder or Build(action), AddComponent defers Awake/OnEnable until the action returns,
// so Inspector fields can be filled first. Prefabs (and their children) never run the life cycle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static TextWriter Output { get; set; } = Console.Out;
        public static List<string> Logged { get; } = new List<string>();
        public static void Print(string line)
        {
            Output.WriteLine(line);
            Logged.Add(line);
        }

        public static void SetDataFolder(string dir)
        {
            Directory.CreateDirectory(dir);
            Application.persistentDataPath = Path.GetFullPath(dir);
            PlayerPrefs.Reload();
        }

        public static void Reset()
        {
            foreach (GameObject g in Engine.objects.ToArray()) if (g.transform.parent == null) Engine.DestroyNow(g);
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.timedDestroys.Clear();
            Engine.pendingDestroys.Clear();
            Engine.scenes.Clear();
            Resources.prefabs.Clear();
            Resources.loaded.Clear();
            Input.next.Clear();
            Input.down.Clear();
            Input.axes.Clear();
            Engine.deferring = 0;
            Engine.inFrame = false;
            Engine.time = Engine.levelTime = Engine.realTime = 0;
            Engine.scene = "";
            Engine.pendingLoad = null;
            Quit = false;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            SetScreen(960, 640);
            Seed(0);
            PlayerPrefs.Clear();
            Logged.Clear();
        }

        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
        public static string CurrentScene { get { return Engine.scene; } }
        public static void LoadScene(string name) { Engine.Load(name); }
        public static void Build(Action action) { Engine.Deferred(action); }

        public static GameObject Prefab(string resourcePath)
        {
            var go = new GameObject(resourcePath.Substring(resourcePath.LastIndexOf('/') + 1)) { template = true };
            Resources.prefabs[resourcePath] = go;
            return go;
        }
        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // Set by Application.Quit: no more frames run, and the host ends.
        public static bool Quit { get; internal set; }
        public static void Step(int frames = 1) { for (int i = 0; i < frames && !Quit; i++) Engine.Frame(); }
        public static void SetScreen(int w, int h) { Screen.width = w; Screen.height = h; }
        public static void KeyDown(KeyCode key) { Input.next.Add(key); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void Seed(int seed) { Random.Seed(seed); }

        public static void Contact(GameObject a, GameObject b) { Deliver(a, b, "Enter"); }
        public static void ContactExit(GameObject a, GameObject b) { Deliver(a, b, "Exit"); }
        // Physics runs inside a frame: a Destroy called by a handler happens when the contact is delivered.
        static void Deliver(GameObject a, GameObject b, string phase)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (ca == null || cb == null || !ca.enabled || !cb.enabled)
            {
                Print("Contact: no enabled collider on " + PathOf(ca == null || !ca.enabled ? a : b));
                return;
            }
            Engine.StartPending();
            bool trigger = ca.isTrigger || cb.isTrigger;
            bool was = Engine.inFrame;
            Engine.inFrame = true;
            foreach (var pair in new[] { new[] { ca, cb }, new[] { cb, ca } })
            {
                object arg = trigger ? (object)pair[1] : new Collision(pair[1]);
                string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
                Engine.Message(pair[0].gameObject, message, arg);
                Rigidbody rb = pair[0].attachedRigidbody;
                if (rb != null && rb.gameObject != pair[0].gameObject) Engine.Message(rb.gameObject, message, arg);
            }
            Engine.inFrame = was;
            if (!was) Engine.EndFrame();
        }

        public static string PathOf(GameObject go)
        {
            Transform p = go.transform.parent;
            return p == null ? go.name : PathOf(p.gameObject) + "/" + go.name;
        }
        public static IEnumerable<GameObject> Roots { get { return Engine.objects.Where(g => g.InScene && g.transform.parent == null).ToList(); } }
    }
}
