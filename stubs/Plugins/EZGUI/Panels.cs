// Replacement for the EZ GUI plugin: scroll lists, panels, the slider and the UI manager.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
    private readonly List<GameObject> items = new List<GameObject>();
    private float scrollPosition;

    public float ScrollPosition
    {
        get { return scrollPosition; }
        set { scrollPosition = Mathf.Clamp01(value); }
    }

    public void ScrollListTo(float pos) { ScrollPosition = pos; }

    public void AddItem(GameObject item)
    {
        item.transform.parent = transform;
        items.Add(item);
    }

    public void ClearList(bool destroy)
    {
        foreach (GameObject item in items)
        {
            if (item == null) continue;
            if (destroy) Destroy(item);
            else item.transform.parent = null;
        }
        items.Clear();
    }
}

public class UIListItemContainer : MonoBehaviour
{
}

// Panel transitions are not played here; dismissing needs no work.
public class UIPanelManager : MonoBehaviour
{
    public void Dismiss() { }
}

public class UISlider : MonoBehaviour
{
    public float Value;
}

public class UIManager
{
    public static UIManager instance = new UIManager();
    private static Camera uiCamera;

    // The object of the last tap.
    public GameObject FocusGameObject;

    // The UI camera; the main camera unless the host sets one.
    public static Camera mainCamera
    {
        get { return uiCamera != null ? uiCamera : Camera.main; }
        set { uiCamera = value; }
    }
}
