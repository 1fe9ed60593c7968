/*
 * Runs the boss-shield tutorial popup, which points at the gun skill button skillpad31(Clone)
 * found next to gunskill. Show pauses the game and shows the picture. Pressing close or the
 * picture hides it, shows the pointer, records tutorialName as finished and resumes play.
 */
using UnityEngine;

public class WhenFirstBossShield : MonoBehaviour {

    public GameObject pic;
    public GameObject point;
    public UIButton close;
    public UIButton gunskill;
    /// <summary>
    /// This name is recorded on close. Gate3BossShow switches it, and nothing switches it back.
    /// </summary>
    private string tutorialName = TutorialName.WhenFirstBossShield;

    // Use this for initialization
    void Start() {
        pic.SetActive(false);
    }

    public void Gate3BossShow() {
        tutorialName = TutorialName.WhenGate3BossShield;
        Show();
    }

    public void Show() {
        ControlManager.Instance().PauseGame();
        pic.SetActive(true);
        close.AddInputDelegate(CloseEvent);
        pic.GetComponent<UIButton>().AddInputDelegate(CloseEvent);
    }

    private void HidePointEvent(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            point.SetActive(false);
            ptr.targetObj.RemoveInputDelegate(HidePointEvent);
        }
    }

    private void CloseEvent(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            close.transform.parent.gameObject.SetActive(false);
            point.SetActive(true);
            // The pointer hides, and this handler unhooks, on the first press of that skill
            // button.
            gunskill.transform.parent.Find("skillpad31(Clone)").GetComponent<UIButton>().AddInputDelegate(HidePointEvent);
            ControlManager.Instance().SetEndTutorial(tutorialName);
            ControlManager.Instance().ResumeGame();
        }
    }
}
