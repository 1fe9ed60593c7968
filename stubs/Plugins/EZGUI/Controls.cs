// Replacement for the EZ GUI plugin: the controls the scripts use (AutoSpriteControlBase, UIButton and
// its list and tab kinds), the pointer event (POINTER_INFO) and the input delegate. There is no touch
// screen: a tap is made by calling UIButton.Tap() (the host's "tap PATH" command, or a test).
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public struct POINTER_INFO
{
    public enum INPUT_EVENT { PRESS, TAP }

    public INPUT_EVENT evt;
    public AutoSpriteControlBase targetObj;
}

public class AutoSpriteControlBase : MonoBehaviour
{
    public object data;
    private EZInputDelegate inputDelegates;
    private bool hidden;

    public object Data
    {
        get { return data; }
        set { data = value; }
    }

    // Nothing is drawn here, so hiding only records the state.
    public void Hide(bool tf) { hidden = tf; }

    public void AddInputDelegate(EZInputDelegate del) { inputDelegates += del; }

    public void RemoveInputDelegate(EZInputDelegate del) { inputDelegates -= del; }

    protected void RaiseInput(POINTER_INFO.INPUT_EVENT evt)
    {
        POINTER_INFO ptr = new POINTER_INFO();
        ptr.evt = evt;
        ptr.targetObj = this;
        if (inputDelegates != null) inputDelegates(ref ptr);
    }
}

public class UIButton : AutoSpriteControlBase
{
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public float width;
    public float height;
    private float truncatedTop;

    // The share of the sprite cut away from the top (0..1), as the cooldown masks set it.
    public void TruncateTop(float pct) { truncatedTop = Mathf.Clamp01(pct); }

    // A finger down and up on this button: the input delegates get PRESS, then TAP, then
    // methodToInvoke (a method without arguments) is called on scriptWithMethodToInvoke.
    public void Tap()
    {
        if (!gameObject.activeInHierarchy)
        {
            EngineHost.Print("tap " + EngineHost.PathOf(gameObject) + ": not active, nothing happens");
            return;
        }
        UIManager.instance.FocusGameObject = gameObject;
        RaiseInput(POINTER_INFO.INPUT_EVENT.PRESS);
        RaiseInput(POINTER_INFO.INPUT_EVENT.TAP);
        if (string.IsNullOrEmpty(methodToInvoke) || scriptWithMethodToInvoke == null) return;
        MethodInfo method = null;
        for (System.Type t = scriptWithMethodToInvoke.GetType(); method == null && t != null; t = t.BaseType)
            method = t.GetMethod(methodToInvoke, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
        if (method == null)
            Debug.LogError("UIButton " + EngineHost.PathOf(gameObject) + ": no method " + methodToInvoke + " on " + scriptWithMethodToInvoke.GetType().Name);
        else
        {
            try { method.Invoke(scriptWithMethodToInvoke, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}

public class UIListButton : UIButton
{
}

public class UIListItem : UIListButton
{
}

// A tab button; Value is true while its panel is the one shown, SetState is the drawn state (0 on, 1 off).
public class UIPanelTab : UIButton
{
    public bool Value;
    public int State;

    public void Start() { }

    public void SetState(int s) { State = s; }
}
