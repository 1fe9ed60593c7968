/*
 * Binds the chapter and floor buttons to ShopData's unlock lists. Each button's Data holds its
 * 1-based number, and the tap delegates read it back. A chapter counts as unlocked when its list
 * holds any floor. Choosing a floor saves Scene and Gate to PlayerPrefs and then calls
 * GameGlobal.GoFight.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 章节与关卡选择（Tab5）：Chapters[i] 为第 i+1 章 (PlayerPrefs Scene)，Floors[i] 为第 i+1 关 (PlayerPrefs Gate)。
/// Chapter and floor picker: a tap on a chapter shows its floors, a tap on an unlocked floor starts it.
/// </summary>
public class ControllerChallege : MonoBehaviour
{
    public UIButton[] Chapters = new UIButton[0];
    public UIButton[] Floors = new UIButton[0];
    public GameObject Highlight; //上次选择的高光

    /// <summary>
    /// The chapter whose floors are bound right now; ChooseFloor checks the gate against this
    /// chapter and saves it.
    /// </summary>
    private int _scene = 1;

    void Start()
    {
        FloorBind(true);
    }

    /// <summary>
    /// 绑定可供选择的地图；highlight 为真时高光显示上次的选择
    /// </summary>
    public void FloorBind(bool highlight)
    {
        for (int i = 0; i < Chapters.Length; i++)
        {
            if (Chapters[i] == null) continue;
            Chapters[i].Data = i + 1;
            Chapters[i].Hide(!IsChapterUnlocked(i + 1));
            // Removing before adding means a repeated FloorBind does not stack a second delegate,
            // which would run ChapterTap twice per tap.
            Chapters[i].RemoveInputDelegate(ChapterTap);
            Chapters[i].AddInputDelegate(ChapterTap);
        }
        // Reopens the chapter saved last, or 1 when none is saved. BindChapter does not check
        // unlocks, so this chapter is bound even if it is locked.
        BindChapter(PlayerPrefs.GetInt("Scene", 1), highlight);
    }

    /// <summary>
    /// 显示一章的关卡；未解锁的章节不响应
    /// </summary>
    public void ChooseChapter(int scene)
    {
        if (IsChapterUnlocked(scene)) BindChapter(scene, true);
    }

    /// <summary>
    /// 进入当前章节的一关；未解锁的关卡不响应
    /// </summary>
    public void ChooseFloor(int gate)
    {
        // The gate must appear in the current chapter's unlock list, so a direct call for a locked
        // floor is ignored just like a tap on it.
        if (!ShopData.Instance.GetUnlockFloorByGateID(_scene).Contains(gate)) return;
        PlayerPrefs.SetInt("Scene", _scene);
        PlayerPrefs.SetInt("Gate", gate);
        GameGlobal.GoFight();
    }

    private bool IsChapterUnlocked(int scene)
    {
        return ShopData.Instance.GetUnlockFloorByGateID(scene).Count > 0;
    }

    private void BindChapter(int scene, bool highlight)
    {
        _scene = scene;
        List<int> unlockFloors = ShopData.Instance.GetUnlockFloorByGateID(scene);
        for (int i = 0; i < Floors.Length; i++)
        {
            if (Floors[i] == null) continue;
            Floors[i].Data = i + 1;
            Floors[i].Hide(!unlockFloors.Contains(i + 1));
            Floors[i].RemoveInputDelegate(FloorTap);
            Floors[i].AddInputDelegate(FloorTap);
        }
        int gate = PlayerPrefs.GetInt("Gate", 1);
        // The highlight marks the saved gate only while the saved chapter is shown. For example,
        // with Scene 2 and Gate 3 it sits on Floors[2] in chapter 2 and is hidden in chapter 1,
        // and a saved gate beyond Floors.Length hides it as well.
        bool show = highlight && Highlight != null && scene == PlayerPrefs.GetInt("Scene", 1) && gate >= 1 && gate <= Floors.Length && Floors[gate - 1] != null;
        if (Highlight != null) Highlight.SetActive(show);
        if (show) Highlight.transform.position = Floors[gate - 1].transform.position;
    }

    private void ChapterTap(ref POINTER_INFO ptr)
    {
        // Data was set to an int, so this cast unboxes the button's chapter number.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) ChooseChapter((int)ptr.targetObj.Data);
    }

    private void FloorTap(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) ChooseFloor((int)ptr.targetObj.Data);
    }
}
