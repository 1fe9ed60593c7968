// The one generic helper of the host: what the Unity Inspector would hold for a scene or prefab made
// without art. Every null Inspector reference (public or [SerializeField] field of the game's scripts)
// of type GameObject, Transform or a component gets a blank placeholder object named after the field,
// a child of the component's object; materials and textures get blank ones; null arrays and lists
// become empty (and null elements of sized arrays are filled), null strings "" - as Unity serializes them.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public static class Placeholders
{
    static readonly Assembly Game = typeof(SceneManager).Assembly;

    // Fills every game component of the object and its children (inactive ones too).
    public static void FillTree(GameObject root)
    {
        foreach (Component c in root.GetComponentsInChildren<Component>(true)) Fill(c);
    }

    public static void Fill(Component c) { Fill(c, 2); }

    static void Fill(Component c, int depth)
    {
        if (c == null || c.GetType().Assembly != Game) return;
        for (Type t = c.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                Type ft = f.FieldType;
                object v = f.GetValue(c);
                if (ft == typeof(string)) { if (v == null) f.SetValue(c, ""); }
                else if (ft.IsArray)
                {
                    Type et = ft.GetElementType();
                    var a = v as Array;
                    if (a == null) f.SetValue(c, Array.CreateInstance(et, 0));
                    else if (Fillable(et))
                        for (int i = 0; i < a.Length; i++)
                            if (Dead(a.GetValue(i))) a.SetValue(Make(c, f.Name + i, et, depth), i);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                {
                    if (v == null) f.SetValue(c, Activator.CreateInstance(ft));
                }
                else if (Fillable(ft) && Dead(v)) f.SetValue(c, Make(c, f.Name, ft, depth));
            }
    }

    static bool Dead(object v) { return v == null || (v is UnityEngine.Object && !(UnityEngine.Object)v); }

    // Actors (player, enemies, weapons: IObjectEW) are run-time references, never Inspector placeholders;
    // the base classes say nothing about what to add.
    static bool Fillable(Type t)
    {
        if (t == typeof(Material) || t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(GameObject)) return true;
        return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !typeof(IObjectEW).IsAssignableFrom(t)
            && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
    }

    static object Make(Component owner, string name, Type t, int depth)
    {
        if (t == typeof(Material)) return new Material { name = name };
        if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
        GameObject go = EngineHost.Child(owner.gameObject, name);
        if (t == typeof(GameObject)) return go;
        if (t == typeof(Transform)) return go.transform;
        Component made = go.AddComponent(t);
        if (depth > 0) Fill(made, depth - 1);
        return made;
    }
}
