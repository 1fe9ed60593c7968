/*
 * Runs the camera tutorial popup. Show pauses the game, shows the picture and hooks closing to
 * both the close button and the picture. Closing resumes play and shows a pointer, which hides
 * when CameraDid is pressed.
 */
using UnityEngine;

public class WhenFirstCamera : MonoBehaviour {

    public GameObject pic;
    public GameObject point;
    public UIButton close;
    public UIButton CameraDid;
    public SpriteText text;
    public SpriteText text2;

    // Use this for initialization
    void Start() {
        pic.SetActive(false);
    }

    public void Show() {
        // The tutorial is marked finished as soon as it is shown, before the player closes it.
        ControlManager.Instance().SetEndTutorial(TutorialName.WhenFirstCamera);
        ControlManager.Instance().PauseGame();
        pic.SetActive(true);
        close.AddInputDelegate(CloseEvent);
        CameraDid.AddInputDelegate(HidePointEvent);
        pic.GetComponent<UIButton>().AddInputDelegate(CloseEvent);
    }

    private void HidePointEvent(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            point.SetActive(false);
            // Only close's handler is removed; the picture keeps its CloseEvent.
            close.RemoveInputDelegate(CloseEvent);
            CameraDid.RemoveInputDelegate(HidePointEvent);
        }
    }

    private void CloseEvent(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            ControlManager.Instance().ResumeGame();
            close.transform.parent.gameObject.SetActive(false);
            point.SetActive(true);
        }
    }
}
