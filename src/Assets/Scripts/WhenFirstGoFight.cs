/*
 * Runs the first-fight tutorial when a level starts and schedules the camera tutorial. On the
 * first gate, if the fight tutorial is still due, the pointer panels and attack buttons are
 * hidden, the game pauses and the popup shows. Closing the popup restores them and resumes play.
 * It then shows pointers until the sword button is pressed, which marks the tutorial finished.
 */
using UnityEngine;
using System.Collections;

public class WhenFirstGoFight : MonoBehaviour {

    public GameObject pic;
    public GameObject point;
    public GameObject leftpoint;
    public UIButton close;
    public UIButton pugong;
    public WhenFirstCamera CameraTutorial;
    private Transform swordbtn;

    // Use this for initialization
    void Start() {
        pic.SetActive(false);
        if (ControlManager.Instance().FirstGateTutorial() && ControlManager.Instance().IsShouldTutorial(TutorialName.WhenFirstGoFight)) {
            leftpoint.transform.parent.gameObject.SetActive(false);
            point.transform.parent.gameObject.SetActive(false);
            // The sword button is found by its clone name under pugong's parent. When it is
            // absent, pugong stays visible and nothing here marks this tutorial finished.
            swordbtn = pugong.transform.parent.Find("rightPad11(Clone)");
            if (swordbtn != null) {
                swordbtn.gameObject.SetActive(false);
                pugong.gameObject.SetActive(false);
            }
            ControlManager.Instance().PauseGame();
            pic.SetActive(true);
            close.AddInputDelegate(CloseEvent);
            pic.GetComponent<UIButton>().AddInputDelegate(CloseEvent);
        }
        // The camera tutorial starts three seconds in, only on saved scene 1 gate 2 and only while
        // it is still due; this check is independent of the fight tutorial.
        if (ControlManager.Instance().IsShouldTutorial(TutorialName.WhenFirstCamera) && PlayerPrefs.GetInt("Scene") == 1 && PlayerPrefs.GetInt("Gate") == 2) {
            StartCoroutine(GoWhenFirstCamera(3f));
        }
    }

    private void HidePointEvent(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            // The first press unhooks this handler, so the tutorial is recorded once.
            ptr.targetObj.RemoveInputDelegate(HidePointEvent);
            ControlManager.Instance().SetEndTutorial(TutorialName.WhenFirstGoFight);
            point.SetActive(false);
        }
    }

    private IEnumerator GoWhenFirstCamera(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        CameraTutorial.Show();
    }

    private void CloseEvent(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            // Restores the pointer panels hidden in Start, then shows both pointers.
            leftpoint.transform.parent.gameObject.SetActive(true);
            point.transform.parent.gameObject.SetActive(true);
            close.transform.parent.gameObject.SetActive(false);
            pugong.gameObject.SetActive(true);
            if (swordbtn != null) {
                swordbtn.gameObject.SetActive(true);
                swordbtn.GetComponent<UIButton>().AddInputDelegate(HidePointEvent);
            }
            point.SetActive(true);
            leftpoint.SetActive(true);
            ControlManager.Instance().ResumeGame();
        }
    }
}
