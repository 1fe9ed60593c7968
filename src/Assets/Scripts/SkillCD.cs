/*
 * Displays a skill cooldown as a shrinking mask and a whole-second countdown. SetSkillCDTime shows
 * the object and starts the count, and Update runs it down and hides the object at zero.
 * ResetSkillCd cancels the cooldown early.
 */
using UnityEngine;

public class SkillCD : MonoBehaviour {

    public UIButton cdMask;
    public SpriteText numTimer;

    private float cdTimer;
    private int _numTimer;
    private int _changeNumTimer;
    private float skillCdTime = 5;
    private bool isClick = true;

    // Use this for initialization
    void Start() {
        gameObject.collider.enabled = false;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        if (isClick) {
            if (cdTimer > 0) {
                cdTimer -= Time.deltaTime;
                // The label changes only when the rounded-up seconds change.
                _numTimer = Mathf.CeilToInt(cdTimer);
                if (_changeNumTimer != _numTimer) {
                    _changeNumTimer = _numTimer;
                    numTimer.Text = _numTimer.ToString();
                }
                // The mask keeps the remaining fraction, e.g. 2 of 5 seconds left gives 0.4.
                cdMask.TruncateTop(1.0f / (skillCdTime) * cdTimer);
            } else {
                isClick = false;
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A time of zero or less hides the object again on the next frame.
    /// </summary>
    public void SetSkillCDTime(float cd_time) {
        gameObject.SetActive(true);
        skillCdTime = cd_time;
        cdTimer = cd_time;
        numTimer.text = cd_time.ToString();
        isClick = true;
    }

    public void ResetSkillCd() {
        cdTimer = 0;
        _numTimer = 0;
        isClick = false;
        gameObject.SetActive(false);
    }
}
