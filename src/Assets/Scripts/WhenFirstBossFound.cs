/*
 * Runs the first-boss tutorial popup. Show pauses the game and shows the picture. Pressing the
 * close button or the picture closes the popup, restores energy, marks the tutorial done, shows a
 * pointer and resumes play. The pointer hides on the first press of the big-skill button, which is
 * found by name next to bigskill.
 */
using UnityEngine;

public class WhenFirstBossFound : MonoBehaviour {

    public GameObject pic;
    public GameObject point;
    public UIButton close;
    public UIButton bigskill;

    // Use this for initialization
    void Start() {
        pic.SetActive(false);
    }

    public void Show() {
        ControlManager.Instance().PauseGame();
        pic.SetActive(true);
        // Both the close button and the picture dismiss the popup.
        close.AddInputDelegate(CloseEvent);
        pic.GetComponent<UIButton>().AddInputDelegate(CloseEvent);
    }

    private void HidePointEvent(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            point.SetActive(false);
            // Unhooks itself so later skill presses leave the pointer alone.
            ptr.targetObj.RemoveInputDelegate(HidePointEvent);
        }
    }

    private void CloseEvent(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            close.transform.parent.gameObject.SetActive(false);
            point.SetActive(true);
            PlayerLogicManager.Instance().RestEngery();
            ControlManager.Instance().SetEndTutorial(TutorialName.WhenFirstBossFound);
            bigskill.transform.parent.Find("skillpad51(Clone)").GetComponent<UIButton>().AddInputDelegate(HidePointEvent);
            ControlManager.Instance().ResumeGame();
        }
    }
}
