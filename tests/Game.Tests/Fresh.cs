using Xunit;
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Each test starts from a clean engine, an empty data folder and the game's statics at their start values.
static class Fresh
{
    public static string Engine()
    {
        EngineHost.Reset();
        // Game output is thrown away; EngineHost.Logged still records lines for NoErrors and the
        // label checks.
        EngineHost.Output = TextWriter.Null;
        Soomla.Store.StoreTestBilling.Reset();
        // Every static field of the game's assembly goes back to its first-seen value. Constants
        // and readonly fields cannot be written through SetValue, and an open generic type has no
        // fields to set, so those are left out.
        foreach (Type t in typeof(GameGlobal).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition && !t.Name.Contains("<"))
                    f.SetValue(null, StartValue(f));
        // This is set after the reset loop, which would otherwise put it back to its start value.
        GameGlobal.IsSwitchSence = true;
        // A new GUID folder per call keeps each test's save files apart. The path is returned so a
        // later Play.Start can reopen the same save.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        EngineHost.SetDataFolder(dir);
        return dir;
    }

    // A static field's value as its type's initializer set it (ZCStoreAssets' items), taken before any test changes it.
    static readonly System.Collections.Generic.Dictionary<FieldInfo, object> starts = new System.Collections.Generic.Dictionary<FieldInfo, object>();
    static object StartValue(FieldInfo f)
    {
        object v;
        if (!starts.TryGetValue(f, out v))
        {
            // This makes sure the type's static initializer has run before the value is read. A
            // class constructor runs at most once, so repeat calls do nothing.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(f.DeclaringType.TypeHandle);
            starts[f] = v = f.GetValue(null);
        }
        return v;
    }

    public static T Add<T>(string name) where T : Component
    {
        T c = null;
        // c is assigned inside the callback and read after Build returns, so Build must run the
        // callback before returning.
        EngineHost.Build(() => c = new GameObject(name).AddComponent<T>());
        return c;
    }
}

// The game as the host starts it: its scenes registered, then `Loading`.
static class Play
{
    public static string Start(string dir = null)
    {
        string fresh = Fresh.Engine();
        // If dir is given, the game is registered on that earlier data folder instead of the fresh
        // one, so it starts from that save.
        Scenes.Register(dir ?? fresh);
        EngineHost.LoadScene("Loading");
        return dir ?? fresh;
    }

    // Frames until the named scene is loaded (at most `frames`).
    public static void Until(string scene, int frames = 300)
    {
        // Each loop step runs one frame. The default of 300 frames is 10 s, and stepping stops as
        // soon as the scene is current.
        for (int i = 0; i < frames && EngineHost.CurrentScene != scene; i++) EngineHost.Step();
        // This fails with both scene names if the limit runs out first.
        Assert.Equal(scene, EngineHost.CurrentScene);
    }

    public static void NoErrors()
    {
        // Log lines prefixed EXCEPTION or ERROR count as failures, even if the test's own asserts
        // passed.
        Assert.DoesNotContain(EngineHost.Logged, l => l.StartsWith("EXCEPTION") || l.StartsWith("ERROR"));
    }
}
