/*
 * Holds static cross-scene state and routes scene changes through a "Loading" scene. The Set and
 * Go methods record the destination in loadName, GoSence loads "Loading", and the Loading script
 * then reads GetLoadName to load the real target. Progress lives in the PlayerPrefs keys
 * FirstOpen, GoShop, Scene, Gate, FreeCoin and FirstVictory. Victory calls SetNextGate to update
 * free-coin and gate state before heading back to the shop.
 */
using UnityEngine;
//场景全局状态
public static class GameGlobal
{
    //关联场景
    public const string SHOP = "Shop";
    public const string FIGHT = "HunterSpace";

    //切换场景的名称
    private static string loadName;
    //当前副本
    public static int currentGate;
    //副本胜利
    public static bool isVictory;
    //场景管理器移除用的
    public static string currentSceneName;
    //主角复活次数
    public static int REVIVE_NUM;
    //主角是否死亡
    public static bool isPlayerDied;
    //主角上次使用的时哪把武器
    public static int LastUsePlayerType;

    //used on the first logo_sence
    public static bool IsSwitchSence = true;

    //get and set
    public static string GetLoadName()
    {
        return loadName;
    }
    //if first load than go to fight scene
    public static void FirstGo(GameObject logoLoading)
    {
        // Picks a destination only when none is set yet, which is the case on the first Loading
        // scene of a run; later loads come through GoSence, which has already set loadName.
        if (string.IsNullOrEmpty(loadName))
        {
            // A first open grants the starter currency, starts progress at Scene 1, Gate 1 and
            // goes straight to the fight. FirstOpen itself is only written by ReturnGate.
            if (IsFirstOpen())
            {
                ZCStoreEventHandler.Instance.NewPlayerGive();

                AnalyticsEventHandler.Instance.Language(Language.CurrentLanguage().ToString());

                PlayerPrefs.SetInt("Scene",1);
                PlayerPrefs.SetInt("Gate", 1);
                SetFIGHT();
            }
            else
            {
                SetSHOP();
            }

            if (!IsSwitchSence && logoLoading != null && !logoLoading.activeSelf)
            {
                logoLoading.SetActive(true);
            }
        }

        // While switching scenes the logo is hidden, so the Loading script can start loading at
        // once.
        if (IsSwitchSence && logoLoading != null && logoLoading.activeSelf)
        { 
            logoLoading.SetActive(false);
        }
    }
    //点击商店进入商店
    public static void SetSHOP()
    {
        loadName = SHOP;
    }

    //点击开始进入战斗
    public static void SetFIGHT()
    {
        loadName = FIGHT;
    }

    //切换场景
    public static void GoSence(string sname)
    {
        loadName = sname;
        IsSwitchSence = true;
        GameGlobal.currentSceneName = "Loading";
        Application.LoadLevel("Loading");
    }

    //返回技能商店
    public static void ReturnSkill() 
    {
        PlayerPrefs.SetInt("GoShop", 2);
        GoSence(SHOP);
    }

    //返回商店
    public static void ReturnShop() 
    {
        GoSence(SHOP);
    }
    /// <summary>
    /// 前往战斗场景，副本开始
    /// </summary>
    public static void GoFight() 
    {
        GoSence(FIGHT);
    }

    /// <summary>
    /// 返回副本，副本复活继续
    /// </summary>
    public static void ReturnGate() 
    {
        // Marking FirstOpen here is what makes later launches and HeadLeader route to the shop
        // instead of the fight.
        if (IsFirstOpen())
        {
            PlayerPrefs.SetInt("FirstOpen", 1);
        }
        else 
        {
            PlayerPrefs.SetInt("GoShop", 3);
        }
        GoSence(SHOP);
    }

    //是否第一次进游戏
    public static bool IsFirstOpen() 
    {
        // A missing key counts the same as 0, so a fresh install is a first open.
        if (!PlayerPrefs.HasKey("FirstOpen") || PlayerPrefs.GetInt("FirstOpen") == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 副本胜利处理逻辑
    /// </summary>
    public static void Victory() 
    {
        PlayerPrefs.SetInt("GoShop", 3);

        SetNextGate();

        GoSence(SHOP);
    }

    /// <summary>
    /// 副本胜利设置下一个副本
    /// </summary>
    public static void SetNextGate() 
    {
        // Applies only past the first gate: Scene 1 Gate 1 skips this, while Scene 1 Gate 2 or
        // Scene 2 Gate 1 enters.
        if ((PlayerPrefs.GetInt("Scene") == 1 && PlayerPrefs.GetInt("Gate") > 1) || PlayerPrefs.GetInt("Scene") > 1)
        {
            if (!PlayerPrefs.HasKey("FreeCoin") || IsFirstVictory())
            {
                PlayerPrefs.SetInt("FreeCoin", 3);
            }
        }

        // currentGate takes the stored Gate before ShopData.NextGate is called with the same Scene
        // and Gate.
        currentGate = PlayerPrefs.GetInt("Gate");
        isVictory = true;        //副本胜利，打开减目标得钱图例 

        //保存当前累计杀怪数量
        ShopData.Instance.SaveKilledEmeny(SceneManager.EnemyKillCount);

        //保存下个副本状态
        ShopData.Instance.NextGate(PlayerPrefs.GetInt("Scene"), PlayerPrefs.GetInt("Gate"));
    }

    /// <summary>
    /// 胜利后的赠送分享是否已经执行
    /// </summary>
    private static bool IsFirstVictory() 
    {
        // Has a side effect: when FreeCoin is 2 and the stored day differs from today, it writes
        // today's date, so a second call on the same day returns false.
        if (PlayerPrefs.GetInt("FreeCoin") == 2) 
        {
            string lastDayDate = PlayerPrefs.GetString("FirstVictory");
            if (lastDayDate != System.DateTime.Today.ToShortDateString())
            {
                PlayerPrefs.SetString("FirstVictory", System.DateTime.Today.ToShortDateString());
                return true;
            }
        }
        return false;
    }
}
