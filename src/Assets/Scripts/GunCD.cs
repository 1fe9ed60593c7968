/*
 * Manages a weapon heat meter drawn as a mask that is truncated from the top, where currentNumMask
 * runs from 0 (cool) to 1 (overheated). Other code sets IsShooting and reads IsCanShoot. Update
 * raises heat while shooting, and starts a lockout with a visible countdown once heat reaches 1.
 * Otherwise it lowers heat in steps, about once per elapsed second. _changeNumTimer is shared by
 * the countdown and the recovery steps to notice when the rounded-up second count changes.
 */
using UnityEngine;

public class GunCD : MonoBehaviour {

    public UIButton cdMask;
    public SpriteText cdTimerText;

    private float tooHotTimer;
    private bool isShooting;
    private bool tooHot;
    private float cdTimer;
    private float currentNumMask;
    private int _numTimer;
    private int _changeNumTimer;
    public float consumeSpeed = 0.1f;
    public float recoverSpeed = 0.05f;
    public float tooHotTime = 20;
    private bool isCanShoot = true;
    private bool isFull = true;

    /// <summary>
    /// Setting either value wakes the meter: if the object is hidden, as Start leaves it, the mask
    /// is cleared before showing it, because Update does not run while the object is inactive.
    /// </summary>
    public bool IsShooting {
        get { return isShooting; }
        set {
            isShooting = value;
            if (!gameObject.activeSelf) {
                cdMask.TruncateTop(0);
                gameObject.SetActive(true);
            }
        }
    }

    public bool IsCanShoot {
        get { return isCanShoot; }
    }

    // Use this for initialization
    void Start() {
        gameObject.collider.enabled = false;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        // During lockout only the countdown runs and shooting input is ignored; when tooHotTimer
        // reaches zero, heat restarts from 0.
        if (tooHot) {
            tooHotTimer -= Time.deltaTime;
            if (tooHotTimer <= 0) {
                tooHot = false;
                cdTimerText.gameObject.SetActive(false);
                currentNumMask = 0;
                cdMask.TruncateTop(currentNumMask);
                isFull = true;
                isCanShoot = true;
                return;
            }
            // The label is rewritten only when the rounded-up seconds change, e.g. 19.4 and 19.01
            // both show 20.
            _numTimer = Mathf.CeilToInt(tooHotTimer);
            if (_changeNumTimer != _numTimer) {
                _changeNumTimer = _numTimer;
                cdTimerText.Text = _numTimer.ToString();
            }
            return;
        }
        if (isShooting && isCanShoot) {
            // With consumeSpeed 0.1, heat rises 0.1 per second, so about ten seconds of continuous
            // fire overheats the meter from cold.
            currentNumMask += consumeSpeed * Time.deltaTime;
            // Overheating clears isShooting, so the caller must set IsShooting again after the
            // lockout to resume heating.
            if (currentNumMask >= 1) {
                isCanShoot = false;
                isShooting = false;
                tooHot = true;
                tooHotTimer = tooHotTime;
                cdTimerText.gameObject.SetActive(true);
                cdTimer = 0;
                return;
            }
            cdMask.TruncateTop(currentNumMask);
            isFull = false;
        } else {
            // isFull means fully cooled, so idle frames do nothing until shooting has added heat.
            if (isFull) {
                return;
            }
            // cdTimer keeps counting across idle periods until an overheat or ResetGunCd zeroes
            // it. Each change of its rounded-up value removes recoverSpeed, e.g. 0.05 per step, so
            // 0.5 heat needs ten steps.
            cdTimer += Time.deltaTime;
            _numTimer = Mathf.CeilToInt(cdTimer);
            if (_changeNumTimer != _numTimer) {
                _changeNumTimer = _numTimer;
                currentNumMask -= recoverSpeed;
                if (currentNumMask <= 0) {
                    isFull = true;
                    currentNumMask = 0;
                    cdMask.TruncateTop(currentNumMask);
                    return;
                }
                cdMask.TruncateTop(currentNumMask);
            }
            // Shooting is re-enabled whenever recovery runs with heat above 0.1.
            if (currentNumMask > 0.1f) {
                isCanShoot = true;
            }
        }
    }

    /// <summary>
    /// Returns the meter to cool without touching tooHot or isCanShoot, so a running overheat
    /// countdown continues.
    /// </summary>
    public void ResetGunCd() {
        currentNumMask = 0;
        isFull = true;
        cdTimer = 0;
        _numTimer = 0;
        cdMask.TruncateTop(currentNumMask);
    }
}
