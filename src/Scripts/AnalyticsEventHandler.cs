/*
 * A singleton kept across scene loads that turns each game event into one log line, "Analytics: "
 * plus the event name and an optional value.
 */
using UnityEngine;

/*
 * 事件统计：没有统计服务，每个事件写入日志
 * Event logging: there is no analytics service here, each event is written to the log.
 */
public class AnalyticsEventHandler : MonoBehaviour
{
    private static AnalyticsEventHandler _instance;
    public static AnalyticsEventHandler Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // A second copy destroys itself, so the first one stays as Instance.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        // Only the live instance clears the static field; a destroyed duplicate leaves it
        // untouched.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    private void Log(string evt, string value = null)
    {
        // A null or empty value logs the event name alone.
        Debug.Log(string.IsNullOrEmpty(value) ? "Analytics: " + evt : "Analytics: " + evt + " " + value);
    }

    public void StartLevel()
    {
        // The value is scene and gate from PlayerPrefs, e.g. "2-5"; missing keys read as 0.
        Log("StartLevel", PlayerPrefs.GetInt("Scene") + "-" + PlayerPrefs.GetInt("Gate"));
    }

    public void Language(string code)
    {
        Log("Language", code);
    }

    public void Evaluate()
    {
        Log("Evaluate");
    }

    public void DailyBonus()
    {
        Log("DailyBonus");
    }

    public void Share()
    {
        Log("Share");
    }

    public void PurchaseStart(string itemId)
    {
        Log("PurchaseStart", itemId);
    }

    public void PurchaseComplete(string itemId)
    {
        Log("PurchaseComplete", itemId);
    }

    public void Refund(string itemId)
    {
        Log("Refund", itemId);
    }

    public void DataDirty(int type)
    {
        // Type 0 logs "coin"; any other number logs "gem".
        Log("DataDirty", type == 0 ? "coin" : "gem");
    }
}
