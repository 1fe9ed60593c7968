/*
 * Signs the local user into the platform's social service at startup and reports achievement
 * progress, using each achievement's Name as its id. ShowAchievements first reports every entry
 * from GetAchievementListReport as complete, then opens the achievements screen.
 */
using UnityEngine;

public class StartupGameCenter : MonoBehaviour {

    // Use this for initialization
    void Start() {
        Social.localUser.Authenticate(success => Debug.Log("GameCenter: authenticated " + success));
    }

    public void AchievementAccesorryExpert() {
        AchievementData a = ShopData.Instance.GetAchievementList().Find(x => x.ID == 10);
        // Unfinished progress is a percentage, e.g. 3 of 12 gives 25.0; Max(1, …) prevents
        // dividing by zero.
        if (a != null) ReportProgress(a.Name, a.IsGotIt == 1 ? 100.0 : 100.0 * a.NowCount / Mathf.Max(1, a.TargetCount));
    }

    public void ReportProgress(string achievementId, double progress) {
        Social.ReportProgress(achievementId, progress, success => Debug.Log("GameCenter: report " + achievementId + " " + success));
    }

    public void ShowAchievements() {
        foreach (AchievementData a in ShopData.Instance.GetAchievementListReport()) ReportProgress(a.Name, 100.0);
        Social.ShowAchievementsUI();
    }
}
