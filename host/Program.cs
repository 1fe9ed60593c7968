// The start: sets the engine stand-in up (Scenes.Register), loads "Loading", then runs the typed commands
// of standard input, one a line. Nothing runs between commands; `frames N` runs N frames.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Main takes an optional data folder, prepares the host and loads the Loading scene. It then hands
/// each standard-input line to Commands.Run until input ends, a command returns false, or
/// EngineHost.Quit is set.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = "save";
        // The bound i + 1 < args.Length reads --data only when a value follows it, so a trailing
        // --data leaves "save"; {"--data", "run2"} sets data to "run2".
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data") data = args[++i];
        EngineHost.Output = Console.Out;
        Scenes.Register(data);
        EngineHost.LoadScene("Loading");
        // scene starts empty, so the first command is followed by a scene line unless the current
        // scene's name is also empty.
        string line, scene = "";
        while ((line = Console.ReadLine()) != null)
        {
            // The break comes before the scene check, so the command that ends the run gets no
            // scene line.
            if (!Commands.Run(line) || EngineHost.Quit) break;
            if (EngineHost.CurrentScene != scene) EngineHost.Print("scene " + (scene = EngineHost.CurrentScene));   // the scene each command ends in
        }
        return 0;
    }
}

public static class Commands
{
    const string Help = "commands: frames N | tap PATH | send PATH METHOD [ARG] | key NAME | move X Y | contact PATH PATH | leave PATH PATH | show PATH | quit";

    // Runs one command line; false for quit.
    public static bool Run(string line)
    {
        // A null separator array splits on any whitespace and empty entries are dropped, so "
        // frames   5 " gives {"frames", "5"}.
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        try
        {
            switch (w[0])
            {
                case "quit": return false;
                // Without a count one frame runs; a count that is not an integer throws
                // FormatException and the help is printed.
                case "frames": EngineHost.Step(w.Length > 1 ? int.Parse(w[1]) : 1); return true;
                // Key names parse case-insensitively and the press is followed by exactly one
                // frame; move only sets both axes and runs no frame.
                case "key": EngineHost.KeyDown(Enum.Parse<KeyCode>(w[1], true)); EngineHost.Step(1); return true;
                case "move": EngineHost.SetAxis("Horizontal", Num(w[1])); EngineHost.SetAxis("Vertical", Num(w[2])); return true;
                case "tap": Tap(Need(w, 1)); return true;
                // Every word after the method is joined back with single spaces, so "send UI Say
                // big boss" passes "big boss" as one argument.
                case "send": Send(Need(w, 1), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); return true;
                case "contact": EngineHost.Contact(Need(w, 1), Need(w, 2)); return true;
                case "leave": EngineHost.ContactExit(Need(w, 1), Need(w, 2)); return true;
                case "show": Show(Need(w, 1)); return true;
            }
        }
        catch (NotFound e) { EngineHost.Print("no object " + e.Message); return true; }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
        {
            // Missing words (w[1] past the end) and unparsable numbers or names end here with the
            // help; exceptions of other types leave Run.
            EngineHost.Print(Help);
            return true;
        }
        EngineHost.Print(Help);
        return true;
    }

    static float Num(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

    class NotFound : Exception { public NotFound(string m) : base(m) { } }

    static GameObject Need(string[] w, int i)
    {
        GameObject go = Find(w[i]);
        if (go == null) throw new NotFound(w[i]);
        return go;
    }

    // An object by its path in the scene (or a bare name), inactive objects too; among children of the
    // same name (list rows) the first whose subtree has the rest of the path.
    public static GameObject Find(string path)
    {
        // When GameObject.Find returns null, the walk below over EngineHost.Roots is tried.
        GameObject go = GameObject.Find(path);
        if (go != null) return go;
        string[] parts = path.Trim('/').Split('/');
        foreach (GameObject root in EngineHost.Roots)
        {
            // A multi-part path must start with a root's own name: "UI/Battle/pugong" is found,
            // "Battle/pugong" is not. A single name is searched at any depth.
            Transform t = parts.Length == 1 ? Named(root.transform, parts[0]) : Walk(root.transform, parts, 0);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    static Transform Walk(Transform t, string[] parts, int i)
    {
        if (t.name != parts[i]) return null;
        if (i == parts.Length - 1) return t;
        foreach (Transform c in t)
        {
            Transform found = Walk(c, parts, i + 1);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>
    /// Depth-first, parent before children, the start itself included; the first match wins.
    /// </summary>
    static Transform Named(Transform t, string name)
    {
        if (t.name == name) return t;
        foreach (Transform c in t)
        {
            Transform found = Named(c, name);
            if (found != null) return found;
        }
        return null;
    }

    static Component[] Own(GameObject go) { return go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go).ToArray(); }

    // A finger tap on the button; an exception in the game's handler is logged as the engine would.
    public static void Tap(GameObject go)
    {
        UIButton b = go.GetComponent<UIButton>();
        if (b == null) { EngineHost.Print("no UIButton on " + EngineHost.PathOf(go)); return; }
        Guard(b.Tap);
    }

    // SendMessage with the argument converted to the receiving method's parameter type.
    public static void Send(GameObject go, string method, string arg)
    {
        object value = arg;
        if (arg != null)
            foreach (MonoBehaviour m in Own(go).OfType<MonoBehaviour>())
            {
                // The first MonoBehaviour on go with a one-parameter method of that name decides
                // the type, so SetLevel(int) turns "3" into 3; with none, the string goes as is.
                MethodInfo mi = m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1);
                if (mi == null) continue;
                Type pt = mi.GetParameters()[0].ParameterType;
                // A failed conversion throws here, outside Guard, so Run prints the help and
                // nothing is sent.
                value = pt.IsEnum ? Enum.Parse(pt, arg, true) : Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture);
                break;
            }
        Guard(() => go.SendMessage(method, value));
    }

    static void Guard(Action a)
    {
        // TargetInvocationException is unwrapped so the handler's own exception is logged;
        // NotFound passes through to Run.
        try { a(); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        catch (Exception e) when (!(e is NotFound)) { Debug.LogException(e); }
    }

    // The object, then each component and its public fields, one line each.
    public static void Show(GameObject go)
    {
        EngineHost.Print(EngineHost.PathOf(go) + (go.activeSelf ? "" : " (inactive)") + " tag=" + go.tag + " layer=" + go.layer
            + " position=" + go.transform.position + " children=" + go.transform.childCount);
        foreach (Component c in Own(go))
        {
            EngineHost.Print("  " + c.GetType().Name);
            if (c is Transform) continue;
            // Each level from the concrete type up to, but not including, Component lists only its
            // own public instance fields, so no field prints twice.
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    EngineHost.Print("    " + f.Name + " = " + Value(f.GetValue(c)));
        }
    }

    static string Value(object v)
    {
        var o = v as UnityEngine.Object;
        // A destroyed or missing Unity object compares false and prints "null"; a component prints
        // its object's path and its type name.
        if (v is UnityEngine.Object) return !o ? "null" : o is GameObject ? EngineHost.PathOf((GameObject)o)
            : o is Component ? EngineHost.PathOf(((Component)o).gameObject) + " (" + o.GetType().Name + ")" : o.name + " (" + o.GetType().Name + ")";
        if (v == null) return "null";
        if (v is string) return "\"" + v + "\"";
        var a = v as System.Collections.IEnumerable;
        // Strings were handled one line earlier, so only arrays, lists and other sequences reach
        // this, each item going through Value.
        if (a != null) return "[" + string.Join(", ", a.Cast<object>().Select(Value)) + "]";
        return v.ToString();
    }
}
