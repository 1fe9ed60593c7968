using UnityEngine;

public class StartupGameCenter : MonoBehaviour {

    // Use this for initialization
    void Start() {
    }

    public void AchievementAccesorryExpert() {
    }

    public void ReportProgress(string achievementId, double progress) {
    }

    public void ShowAchievements() {
    }
}
