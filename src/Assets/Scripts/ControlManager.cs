/*
 * Keeps the scene's ControlManager in a static, set in Awake, and uses it for pausing and
 * tutorials. PauseGame hides the left move joystick and stops time. ResumeGame brings the joystick
 * back through PlayerLogicManager and sets the time scale to 1. Each boss tutorial helper asks
 * ShopData whether its named tutorial is still first-time, and shows its panel only then.
 */
using UnityEngine;

public class ControlManager : MonoBehaviour {

    public WhenFirstBossFound firstBossFound;
    public WhenFirstBossShield firstBossShield;
    private static ControlManager _instance;

    public static ControlManager Instance() {
        return _instance;
    }

    void Awake() {
        _instance = this;
    }

    public void PauseGame() {
        PlayerLogicManager.Instance().moveJoyLeft.SetActive(false);
        Time.timeScale = 0;
    }

    public void ResumeGame() {
        PlayerLogicManager.Instance().ResumeJoy();
        Time.timeScale = 1f;
    }

    public bool IsShouldTutorial(string tutorialName) {
        return ShopData.Instance.IsFirst(tutorialName);
    }

    public void SetEndTutorial(string tutorialName) {
        ShopData.Instance.IsFirstOpen(tutorialName);
    }

    public bool FirstGateTutorial() {
        // True only for chapter 1, floor 1, as ControllerChallege last saved them in the
        // PlayerPrefs keys Scene and Gate.
        return PlayerPrefs.GetInt("Scene") == 1 && PlayerPrefs.GetInt("Gate") == 1;
    }

    public void WhenFirstBossFound() {
        if (IsShouldTutorial(TutorialName.WhenFirstBossFound)) {
            firstBossFound.Show();
        }
    }

    public void WhenFirstBossShield() {
        if (IsShouldTutorial(TutorialName.WhenFirstBossShield)) {
            firstBossShield.Show();
        }
    }

    public void WhenGate3BossShield() {
        if (IsShouldTutorial(TutorialName.WhenGate3BossShield)) {
            firstBossShield.Gate3BossShow();
        }
    }
}
