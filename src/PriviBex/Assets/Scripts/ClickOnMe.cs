/*
 * Drives the shop scene's menus. On start it restores the music and sound toggles and fills the
 * consumable counters, then opens the shop tab and may jump to the skill or chapter tab according
 * to the "GoShop" preference, then may show the free-stone, new-weapon and daily-reward popups.
 * Tab switches go through GoPanel, which remembers the open panel in SelectedTab. SetItemList
 * builds item pages and hands power-ups and accessories to their own builders; each builder lays
 * items out two per row and flags its page in LoadedCart so later visits reuse it.
 * currentPurchaseItem carries the chosen pack from TipShow to TipBuyYes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ClickOnMe : MonoBehaviour
{
    public GameObject FloorList;
    public GameObject Panel1;
    /// <summary>
    /// The list currently on screen; SetItemList repoints it to Tab[itemtype] on each call, and
    /// ShareGame and ShareCompleteHandler act on whichever list it holds at that moment.
    /// </summary>
    public UIScrollList Buylist;
    public GameObject BuyWeaponItemPrefab; //购买武器预设体
    public GameObject BuyItemPrefab; //购买武器预设体
    public GameObject BuyConsumableItemPrefab; //购买消耗性武器预设体 0
    public GameObject BuyOnceConsumableItemPrefab; //购买消耗性武器预设体 1
    public GameObject MoenyItemBuyClickPrefab; //购买黄金，钻石
    public GameObject BuyCrystalItemPrefab; //购买锁魂水晶 2

    public GameObject LanguageList;
    /// <summary>
    /// One scroll list per ShopItem value, indexed by the enum; SetItemList treats the last entry
    /// as the bank list and leaves it out when hiding pages.
    /// </summary>
    public UIScrollList[] Tab;
    /// <summary>
    /// Buttons matching Tab by index; SetItemList puts the active page's button in state 0 and the
    /// others in state 1.
    /// </summary>
    public UIPanelTab[] ShopTabButtons; // shop tab按钮

    public UISlider EnergySlider;
   
    public SpriteText LblMusic;
    public SpriteText LblSound;
    public GameObject BackMusic;
    public GameObject BackSound;

    public SpriteText LblHealthBar;
    public SpriteText LblPowerBar;
    public SpriteText LblEnergyBar;

    public UIPanelManager UIPanelManager;

    public UIButton Tip; //购买钻石tip界面

    public GameObject FreeCoin; //免费送石头界面

    public GameObject healthboost;
    public GameObject energyboost;
    public GameObject powerboost;

    public GameObject Controller;

    public GameObject powerNotice; //能量系统提示

    public GameObject newWeapontTip; //新武器提示

    public GameObject discountPanel; //折扣界面

    /// <summary>
    /// True when the scene was entered with "GoShop" set to 3; Start reads it before that
    /// preference is reset to 0.
    /// </summary>
    private bool IsGameGateList;
	/// <summary>
	/// Pack id picked by GenerateTipText and bought by TipBuyYes, so a prompt must be generated
	/// before its yes button is pressed.
	/// </summary>
	private string currentPurchaseItem;  

    public GameObject FirstShop;
    public GameObject FirstSkill;
    public GameObject FirstGun;
    public GameObject FirstBank;
    public GameObject FirstAccessory;

    /// <summary>
    /// Name of the open tab object, such as "Tab2"; GoPanel does nothing when asked for this same
    /// name, and it starts null so the first GoPanel call always runs.
    /// </summary>
    private string SelectedTab;

    public GameObject Today; //每日奖励界面

    public int SelectW;

    /// <summary>
    /// Raised by ShowFloor when the chapter tab opens and cleared after the next click that has a
    /// focused object, so Clicked reacts to a "Tab1" click only once after the chapter view.
    /// </summary>
    private bool SelectedTab5;

    /// <summary>
    /// Per-ShopItem flag where 1 means that page's list is built; SetItemList returns early on 1,
    /// and buying a bar writes 0 into the power-up slot so its counts are rebuilt on the next
    /// visit.
    /// </summary>
    public int[] LoadedCart = new int[5];
    /// <summary>
    /// Indexed by ShopItem; in SetItemList's shared builder only the bank reaches a 1 here, because
    /// power-ups are handed to SetPowerupList earlier, so bank rows get MoenyItemBuyClickPrefab.
    /// </summary>
    public int[] IsConsumableItem = new int[] { 0, 0, 0, 1, 1 };

#region 单列
    private static ClickOnMe clickevent;

    /// <summary>
    /// Looks up the ClickOnMe component on the scene object named "ClickEvent" on first access and
    /// caches it; the second null check inside the lock stops two first callers from both
    /// searching. If no such object exists, calling GetComponent on the null result throws a
    /// NullReferenceException.
    /// </summary>
    public static ClickOnMe Instance
    {
        get
        {
            if (clickevent == null)
            {
                lock (typeof(ClickOnMe))
                {
                    if (clickevent == null)
                    {
                        clickevent = GameObject.Find("ClickEvent").GetComponent<ClickOnMe>();
                    }
                }
            }

            return clickevent;
        }
    }

    /// <summary>
    /// Clearing the cached instance makes the next access after a scene reload find the new
    /// component instead of returning the destroyed one.
    /// </summary>
    void OnDestroy()
    {
        clickevent = null;
    }

#endregion

    // Use this for initialization
    void Start()
    {

        GameGlobal.currentSceneName = "Shop";
        //如果是第一次商店
        if (GameGlobal.IsFirstOpen())
        {
            PlayerPrefs.SetInt("FirstOpen", 1);
        }

        // The chapter flag has to be read here because Start resets the "GoShop" preference to 0
        // further down.
        if (PlayerPrefs.GetInt("GoShop") == 3)
        {
            IsGameGateList = true;
        }
        else
        {
            IsGameGateList = false;
        }

        // Panel1 and the panel manager are looked up by scene object name, replacing any inspector
        // value, so both objects must exist under those names when Start runs.
        Panel1 = GameObject.Find("Panel1");

        UIPanelManager = GameObject.Find("PanelList").GetComponent<UIPanelManager>();

        //能量提示
        if (!PlayerPrefs.HasKey("PowerNotice"))
        {
            // The energy notice stays visible on each entry until something stores the
            // "PowerNotice" key; Start only checks whether the key exists.
            powerNotice.SetActive(true);
        }

        // bind音乐和音效事件       
        if (!ShopData.Instance.IsMusicOn())
        {
            // BackMusic's active state doubles as the toggle value that Music() reads later, so it
            // is set here from the saved setting; the label gets both its text and its TextHandler
            // key so a language change keeps the right wording.
            BackMusic.gameObject.SetActive(false);
            LblMusic.Text = Language.Get("SET_MUSIC_OFF");
            LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_OFF");
        }
        else
        {
            BackMusic.gameObject.SetActive(true);
            LblMusic.Text = Language.Get("SET_MUSIC_ON");
            LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_ON");
        }

        if (!ShopData.Instance.IsSoundOn())
        {
            // Same pattern for sound: Sound() reads BackSound's active state to decide which way
            // to flip.
            BackSound.gameObject.SetActive(false);
            LblSound.Text = Language.Get("SET_SOUND_OFF");
            LblSound.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_SOUND_OFF");
        }
        else
        {
            BackSound.gameObject.SetActive(true);
            LblSound.Text = Language.Get("SET_SOUND_ON");
            LblSound.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_SOUND_ON");
        }

        // Fills the health, energy and power counters from the saved counts before any page is
        // shown.
        ReShowBar();

        // bind商店初始进入哪个页面
        GoShop();

        // GoShop has just run, so SelectedTab is "Tab2" here; a stored 2 switches to skills, 3 to
        // the chapter list, and any other stored value keeps the shop and may show its first-visit
        // guide.
        if (PlayerPrefs.HasKey("GoShop"))
        {
            if (PlayerPrefs.GetInt("GoShop") == 2) //进入技能
            {
                GoSkill();   //进入技能界面
                // GoSkill set SelectedTab to "Tab3" through GoPanel, so the skill guide shows
                // whenever this is still the first skill visit.
                if (SelectedTab == "Tab3" && ShopData.Instance.IsFirstOpen(TutorialName.FirstSkill))
                {
                    FirstSkill.gameObject.SetActive(true);
                }
            }
            else if (PlayerPrefs.GetInt("GoShop") == 3) //进入章节
            {
                GoGate();
            }
            else if (SelectedTab == "Tab2" && !IsGameGateList && ShopData.Instance.IsFirstOpen(TutorialName.FirstShop))
            {
                FirstShop.gameObject.SetActive(true);
            }
        }
        // Resetting to 0 makes the redirect one-shot, so entering this scene again without a new
        // request opens on the shop tab.
        PlayerPrefs.SetInt("GoShop", 0); //设为0是状态复位

        // A "FreeCoin" value of 3 shows the free-stone offer; GetFreeCoin stores 1 and
        // LaterGetFree stores 2, and Start shows the offer for neither.
        if (PlayerPrefs.GetInt("FreeCoin") == 3)
        {
            FreeCoin.SetActive(true);
        }
        else
        {
            if (GameGlobal.isVictory) //如果胜利，判断是否有新武器出现
            {
                int maxgate = ShopData.Instance.GetMaxGate();
                // The new-weapon tip needs the gate just won to be one below the maximum, and the
                // maximum to be odd and above 3; e.g. maxgate 5 with currentGate 4 shows it, while
                // maxgate 4, or maxgate 3 with currentGate 2, does not.
                if (GameGlobal.currentGate == (maxgate - 1) && maxgate % 2 != 0 && maxgate > 3)
                {
                    newWeapontTip.SetActive(true);
                }
            }
        }

        // The daily reward check runs last, after the other popups have been set up.
        ShowToday();
    }

    /// <summary>
    /// 每天第一次进入商店显示每日奖励
    /// </summary>
    private void ShowToday()
    {
        // Compares the stored date text with today's short date string, which follows the device
        // culture; any difference, including no stored value, counts as a new day.
        string lastDayDate = PlayerPrefs.GetString("Today");
        if (lastDayDate != System.DateTime.Today.ToShortDateString())
        {
            PlayerPrefs.SetString("Today", System.DateTime.Today.ToShortDateString());
            // daycount counts the days on which the shop was opened, not consecutive days;
            // HideToday uses it to pick the reward.
            PlayerPrefs.SetInt("daycount", PlayerPrefs.GetInt("daycount") + 1);
            // Hides the player model while the reward panel is open; HideToday makes it visible
            // again.
            GameObject.FindWithTag("ShowPlayerMgr").GetComponent<ShowPlayerManage>().SetPlayerVisible(false);
            Today.SetActive(true);
        }
    }

    /// <summary>
    /// 前往进入章节
    /// </summary>
    private void GoGate()
    {

        // First-time defaults so that later reads of the Scene and Gate preferences find scene 1,
        // gate 1.
        if (!PlayerPrefs.HasKey("Scene"))
        {
            PlayerPrefs.SetInt("Scene", 1);
            PlayerPrefs.SetInt("Gate", 1);
        }
        // GoPanel switches to the chapter tab, and ShowFloor marks it selected and raises
        // SelectedTab5 before the floor list is bound.
        GoPanel("Tab5");
        ShowFloor();
        ControllerChallege controllerChallege = Controller.GetComponent<ControllerChallege>();
        // 绑定可供选择的地图,并高光显示上次的选择
		controllerChallege.FloorBind(true);
    }

    /// <summary>
    /// 免费获取石头（稍后）
    /// </summary>
    public void LaterGetFree()
    {
        // Value 2 records the deferral; Start only shows the offer when the value is 3.
        PlayerPrefs.SetInt("FreeCoin", 2);

        FreeCoin.SetActive(false);
    }

    /// <summary>
    /// 免费获取10个石头
    /// </summary>
    public void GetFreeCoin()
    {
        // The value 1 check makes the ten-stone grant happen only once for as long as the
        // preference holds 1, even if the button is pressed again.
        if (PlayerPrefs.GetInt("FreeCoin") != 1)
        {
            PlayerPrefs.SetInt("FreeCoin", 1);
            // Stones are granted and the panel closed before the analytics call and before the
            // external link opens.
            ShopInit.Instance.BuyStone(10);

            FreeCoin.SetActive(false);
            AnalyticsEventHandler.Instance.Evaluate();
            Application.OpenURL(@"https://play.google.com/store/apps/details?id=com.ralvinia.angelsrevenge");
        }
    }

    #region 初始购买折扣
    /// <summary>
    /// 显示折扣界面
    /// </summary>
    private void ShowDiscountPanel()
    {
        discountPanel.SetActive(true);

    }

    /// <summary>
    /// 关闭折扣界面
    /// </summary>
    private void CloseDiscountPanel()
    {
        discountPanel.SetActive(false);
    }

    private void PurchaseDiscountGoods()
    {
        Debug.Log("Purchase Discount Goods........");
        string itemid = "discount_goods1";
        // Sends a fixed discount product id straight to the money purchase flow; the discount
        // panel is not closed here.
        ShopData.Instance.MoneyPurchase(itemid);

    }

    #endregion

    /// <summary>
    /// Res the show bar.
    /// </summary>
    private void ReShowBar()
    {
        // Refreshes the three counter labels from ShopData; the Buy*Bar methods update their own
        // single label after each purchase.
        LblHealthBar.Text = ShopData.Instance.GetHealthBarNum().ToString();
        LblEnergyBar.Text = ShopData.Instance.GetEnergyBarNum().ToString();
        LblPowerBar.Text = ShopData.Instance.GetPowerBarNum().ToString();
    }



    #region Tip
	/// <summary>
	/// Opens the top-up prompt and fills its text; GenerateTipText also picks the pack that
	/// TipBuyYes will buy, so the shown offer and the purchase match.
	/// </summary>
	public void TipShow(string type,int pricedif)
	{
		Tip.gameObject.SetActive(true);

        // The text is found under a child named "TipText", so the prompt object must keep that
        // child name.
        SpriteText tiptext = Tip.transform.Find("TipText").GetComponentInChildren <SpriteText>();
        tiptext.Text = GenerateTipText(type, pricedif);
	}

    /// <summary>
    /// 生成tip文本
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="pricedif">Pricedif.这个参数是差价</param>
    private string GenerateTipText(string type,int pricedif)
    {
        string StringBuy=string.Empty;
        float money = 0;
        int coinnum = 0;
        int gemnum = 0;
        // Any type other than "COIN" uses the gem table. Each table picks the smallest pack whose
        // amount is strictly greater than the shortfall: a coin shortfall of 2500 gives 3000 coins
        // for 0.99 more than the first pack, i.e. 1.99 as "packcoin_one", and a shortfall of
        // exactly 1000 also skips the 1000 pack and gives 3000.
        if (string.Equals(type, "COIN"))
        {
            if (pricedif < 1000)
            {
                coinnum = 1000;
                money = 0.99f;
                currentPurchaseItem = "packcoin_zero";
            }
            else if (pricedif < 3000)
            {
                coinnum = 3000;
                money = 1.99f;
                currentPurchaseItem = "packcoin_one";
            }
            else if (pricedif < 8000)
            {
                coinnum = 8000;
                money = 2.99f;
                currentPurchaseItem = "packcoin_six";
            }
            else if ( pricedif < 20000)
            {
                coinnum = 20000;
                money = 4.99f;
                currentPurchaseItem = "packcoin_two";
            }
            else if ( pricedif < 48000)
            {
                coinnum = 48000;
                money = 9.99f;
                currentPurchaseItem = "packcoin_three";
            }         
            else if (pricedif < 120000)
            {
                coinnum = 120000;
                money = 19.99f;
                currentPurchaseItem = "packcoin_four";
            }
           
            // The localized template receives the price as argument 0 and the coin amount as
            // argument 1.
            StringBuy = string.Format(Language.Get("PURCHASE_COIN_TIP"), money, coinnum);
        }
        else
        {
            // Gem bands mirror the coin bands at one hundredth the size: a gem shortfall of 25
            // gives 30 gems for 1.99 as "packgem_one".
            if (pricedif < 10 )
            {
                gemnum = 10;
                money = 0.99f;
                currentPurchaseItem = "packgem_zero";
            }
            else if (pricedif < 30 )
            {
                gemnum = 30;
                money = 1.99f;
                currentPurchaseItem = "packgem_one";
            }
            else if (pricedif < 80 )
            {
                gemnum = 80;
                money = 2.99f;
                currentPurchaseItem = "packgem_six";
            }
            else if (pricedif < 200 )
            {
                gemnum = 200;
                money = 4.99f;
                currentPurchaseItem = "packgem_two";
            }
            else if (pricedif < 480)
            {
                gemnum = 480;
                money = 9.99f;
                currentPurchaseItem = "packgem_three";
            }
            else if ( pricedif < 1200)
            {
                gemnum = 1200;
                money = 19.99f;
                currentPurchaseItem = "packgem_four";
            }

            StringBuy = string.Format(Language.Get("PURCHASE_GEM_TIP"), money, gemnum);

                
           
        }
        return StringBuy;
	}

	/// <summary>
	/// Hides the prompt and buys whatever pack the last GenerateTipText call picked.
	/// </summary>
	public void TipBuyYes()
	{
		Tip.gameObject.SetActive(false);

		Debug.Log("CurrentPurchaseItem: "+currentPurchaseItem);
		ShopData.Instance.MoneyPurchase(currentPurchaseItem);

	}

	public void TipBuyNo()
	{
		Tip.gameObject.SetActive(false);
	}

    #endregion

    #region NewWeaponTip

    public void NewWeaponTip()
    {
        // Closing the tip sends the player to the weapons page, where new weapons are listed.
        newWeapontTip.SetActive(false);
        GoShop();
    }

    #endregion

    #region 商店界面跳转
    public void GoShop()
    {
        GoPanel("Tab2");
        // Stores page index 0 so the weapons page is the remembered selection, using the same
        // numbering as the other page methods.
        PlayerPrefs.SetInt("SelectedTab", 0);
        SetItemList(ShopItem.Weapons);
    }

    /// <summary>
    /// 前往技能界面
    /// </summary>
    public void GoSkill()
    {
        GoPanel("Tab3");
    }

    /// <summary>
    /// 前往游戏界面
    /// </summary>
    public void GoGame()
    {
        GoPanel("Tab1");
    }
    

    public void GoBank()
    {
        // Only builds or reuses the bank list without switching panels; ShowBank also opens
        // "Tab6".
        SetItemList(ShopItem.Bank);
    }

    /// <summary>
    /// 前往对应的panel，TAB1为主界面，Tab2,3为：商店，技能
    /// </summary>
    /// <param name="pname">Pname.</param>
    private void GoPanel(string pname)
    {
        // Asking for the open panel again returns at once, so a repeated call does not dismiss and
        // reset the current tab.
        if (SelectedTab == pname)
        {
            return;
        }

        // Closes the current panel before the new tab button is started, marked selected and put
        // in state 0.
        UIPanelManager.Dismiss();

        UIPanelTab item = GetTab(pname);
        item.Start();

        item.Value = true;
        item.SetState(0);
        SetTab(pname);
    }

    private UIPanelTab GetTab(string pname)
    {
        // Finds the tab under "TabList" by child name, so the tab objects must carry the names
        // this class passes in; a missing child makes GetComponent throw.
        return GameObject.Find("TabList").transform.FindChild(pname).GetComponent<UIPanelTab>();
    }

    private UIPanelTab GetBuyTab(string pname)
    {
        return GameObject.Find("BuyTypeList").transform.FindChild(pname).GetComponent<UIPanelTab>();
    }


    #endregion

    #region 音效关闭与开启
    /// <summary>
    /// 音乐开关，关闭或者开启背景音乐
    /// </summary>
    public void Music()
    {
        // BackMusic being active means music is on, so a press while it is active turns music off
        // and shows the off label, and the reverse.
        if (BackMusic.gameObject.activeSelf)
        {
            BackMusic.gameObject.SetActive(false);
            ShopData.Instance.CloseMusic();
            LblMusic.Text = Language.Get("SET_MUSIC_OFF");
            LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_OFF");
        }
        else
        {
            BackMusic.gameObject.SetActive(true);
            ShopData.Instance.OpenMusic();
            LblMusic.Text = Language.Get("SET_MUSIC_ON");
            LblMusic.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_MUSIC_ON");
        }

    }
    /// <summary>
    /// 音效开关，开启或者关闭音效
    /// </summary>
    public void Sound()
    {
        if (BackSound.gameObject.activeSelf)
        {
            BackSound.gameObject.SetActive(false);
            ShopData.Instance.CloseSound();
            LblSound.Text = Language.Get("SET_SOUND_OFF");
            LblSound.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_SOUND_OFF");
        }
        else
        {
            BackSound.gameObject.SetActive(true);
            // The tap sound plays only when sound is being switched on, after BackSound is shown
            // and before ShopData records the setting.
            ShopInit.Instance.SoundShopTap.Play();
            ShopData.Instance.OpenSound();
            LblSound.Text = Language.Get("SET_SOUND_ON");
            LblSound.gameObject.GetComponent<TextHandler>().SetOneTextIndex("SET_SOUND_ON");
        }

    }
    #endregion

    #region 卷轴界面

    public void SetLanguage()
    {
        LanguageList.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Shows the bank.
    /// </summary>
    public void ShowBank()
    {
        // Opens the bank panel, then builds or reuses its list; if the bank is already open
        // GoPanel returns early but the list is still selected.
        this.GoPanel("Tab6");
        this.SetItemList(ShopItem.Bank);
    }

    public void HideFirst ()//隐藏第一次显示
    {
        FirstAccessory.SetActive(false);
        FirstGun.SetActive(false);
        FirstShop.SetActive(false);
        FirstSkill.SetActive(false);

        FirstBank.SetActive(false);
    }
    public void ShareGame()
    {
        HideFirst();
        // Hides the tutorial overlays, then moves the current list to scroll position 0.7.
        Instance.Buylist.ScrollPosition = 0.7f;
    }

    #region 设置当前选中的panel名称
    private void SetTab(string pname)
    {
        SelectedTab = pname;
    }

    private void Clicked()
    {
        // Each click first hides the tutorial overlays and the try tip, then reshows the guide
        // belonging to the newly selected tab while it is still a first visit.
        HideFirst();
        ShopInit.Instance.HideTryTip();
        // 若当前有GameObject对象被点击，则记录其名称
        if (UIManager.instance.FocusGameObject != null)
        {
            // The focused object's name becomes the selected tab, so tab buttons must be named
            // like the panel names used elsewhere, such as "Tab3" or "Tab6".
            SelectedTab = UIManager.instance.FocusGameObject.name;
            SetTab(SelectedTab);

            // Only the first focused click after ShowFloor can take this branch, because
            // SelectedTab5 is cleared right after it.
            if (SelectedTab5 && SelectedTab == "Tab1")
            {
                GoGame();
            }

            SelectedTab5 = false;
        }

        if (SelectedTab == "Tab3" && ShopData.Instance.IsFirstOpen(TutorialName.FirstSkill))
        {
            FirstSkill.gameObject.SetActive(true);
        }
        if (SelectedTab == "Tab2" && ShopData.Instance.IsFirstOpen(TutorialName.FirstShop))
        {
            FirstShop.gameObject.SetActive(true);
        }
        // Entering the bank tab builds or reuses the bank list and shows the bank guide on a first
        // visit.
        if (SelectedTab == "Tab6")//银行界面
        {
            GoBank();
            if (ShopData.Instance.IsFirstOpen(TutorialName.FirstBank))
            {
                FirstBank.gameObject.SetActive(true);
            }
        }
    }

    #endregion
    
    //每日奖励
    public void HideToday()
    {
        Today.SetActive(false);
        int daycount = PlayerPrefs.GetInt("daycount");
        // Rewards follow the day count: days 1 to 7 give fixed coins, health, energy, power or
        // stones, every count above 7 gives 30 stones, and a count of 0 or below gives nothing.
        switch (daycount)
        {
            case 1:
                ShopInit.Instance.BuyCoin(500);
                break;
            case 2:
                ShopData.Instance.AddOnceHealthBar(5);
                break;
            case 3:
                ShopInit.Instance.BuyCoin(1000);
                break;
            case 4:
                ShopData.Instance.AddOnceEnergyBar(10);
                break;
            case 5:
                ShopInit.Instance.BuyStone(20);
                break;
            case 6:
                ShopData.Instance.AddOncePowerBar(15);
                break;
            case 7:
                ShopInit.Instance.BuyCoin(5000);
                break;             
        }

        if (daycount > 7)
        {
            ShopInit.Instance.BuyStone(30);
        }

        // Shows again the player model that ShowToday hid, then reports the bonus to analytics.
        GameObject.FindWithTag("ShowPlayerMgr").GetComponent<ShowPlayerManage>().SetPlayerVisible(true);
        AnalyticsEventHandler.Instance.DailyBonus();
    }


    #region 选择tab
    public void ShowFloor()
    {
        // Marks the chapter tab selected and resets the main tab's state, then raises SelectedTab5
        // so Clicked can react to the next "Tab1" click.
        GetTab("Tab5").Value = true;
        GetTab("Tab1").SetState(0);
        SelectedTab5 = true;
    }

    #endregion

    #region 显示物品列表
    public void Weapons()
    {
        // The stored index follows SetItemList's order: 0 weapons, 1 guns, 2 accessories, 3
        // power-ups, 4 bank.
        PlayerPrefs.SetInt("SelectedTab", 0);
        SetItemList(ShopItem.Weapons);
    }

    public void Guns()
    {
        HideFirst();
        // The guide is shown before the list is built, so it appears on a first visit even when
        // the gun list is already cached.
        if (ShopData.Instance.IsFirstOpen(TutorialName.FirstGun))
        {
            this.FirstGun.gameObject.SetActive(true);
        }

        PlayerPrefs.SetInt("SelectedTab", 1);
        SetItemList(ShopItem.Guns);
    }

    public void PowerUps()
    {
        HideFirst();
        PlayerPrefs.SetInt("SelectedTab", 3);
        SetItemList(ShopItem.PowerUps);
    }

    public void Crystal()
    {
        HideFirst();
        if (ShopData.Instance.IsFirstOpen(TutorialName.FirstAccessory))
        {
            this.FirstAccessory.gameObject.SetActive(true);
        }

        PlayerPrefs.SetInt("SelectedTab", 2);
        SetItemList(ShopItem.Accessory);
    }

    public void Bank()
    {
        HideFirst();
        PlayerPrefs.SetInt("SelectedTab", 4);
        SetItemList(ShopItem.Bank);
    }




    #endregion

    #region Buy Bar
    private void BuyPowerBar()
    {
        // Counts stop at 99; a power bar costs stones and is added only when ConsumeStone reports
        // success.
        if (ShopData.Instance.GetPowerBarNum() < 99)
        {
            if (ShopInit.Instance.ConsumeStone(ShopData.Instance.GetPowerBarPrice()))
            {
                // After a successful charge the counter and its label are updated and the power-up
                // page is flagged for rebuilding so its "Own" counts change.
                ShopData.Instance.AddOncePowerBar(1);
                LblPowerBar.Text = ShopData.Instance.GetPowerBarNum().ToString();
                //添加消耗性品仓内
                LoadedCart[(int)ShopItem.PowerUps] = 0;
            }

        }
    }

    private void BuyEnergyBar()
    {
        if (ShopData.Instance.GetEnergyBarNum() < 99)
        {
            // Same flow as BuyPowerBar for energy bars, also paid in stones.
            if (ShopInit.Instance.ConsumeStone(ShopData.Instance.GetEnergyBarPrice()))
            {
                ShopData.Instance.AddOnceEnergyBar(1);
                LblEnergyBar.Text = ShopData.Instance.GetEnergyBarNum().ToString();
                //添加消耗性品仓内

                LoadedCart[(int)ShopItem.PowerUps] = 0;
            }

        }
    }

    private void BuyHealthBar()
    {
        if (ShopData.Instance.GetHealthBarNum() < 99)
        {
            // Health bars follow the same flow but are paid in coins instead of stones.
            if (ShopInit.Instance.ConsumeCoin(ShopData.Instance.GetHealthBarPrice()))
            {
                ShopData.Instance.AddOnceHealthBar(1);
                LblHealthBar.Text = ShopData.Instance.GetHealthBarNum().ToString();
                //添加消耗性品仓内

                LoadedCart[(int)ShopItem.PowerUps] = 0;
            }

        }
    }

    #endregion

    /// <summary>
    /// 协程：延迟后将列表滚回首项显示
    /// </summary>
    /// <param name="waitTime">Wait time.</param>
    private IEnumerator WaitBuyList (float waitTime)
    {
        // Waits the given seconds before scrolling, so a reused list is moved near its top only
        // after it has been reactivated.
        yield return new WaitForSeconds(waitTime);
        Buylist.ScrollListTo(0.005f); 
    }
    private void SetItemList(ShopItem itemtype)
    {

        // Hides any try-on tip before the page changes.
        ShopInit.Instance.HideTryTip();
                
        //0:Weapon; 1:Guns; 2:Accessory; 3:PowerUps; 4:Bank
        if (itemtype !=  ShopItem.Bank)
        {
            // Stops at Tab.Length - 1 so the last list, the bank, is left alone; with five lists
            // this hides indices 0 to 3 and puts their buttons in state 1, then shows the
            // requested page.
            for (int i = 0; i < Tab.Length - 1; i++)
            //也就是除银行界面外，N个面板都要隐藏
            {
                Tab[i].gameObject.SetActive(false);
                ShopTabButtons[i].SetState(1);
            }
            ShopTabButtons[(int)itemtype].SetState(0);
            Buylist = Tab[(int)itemtype];
            Buylist.gameObject.SetActive(true);
        }
        else
        {
            // The bank list is only selected here; ShowBank opens its panel.
            Buylist = Tab[(int)itemtype];   
        }



        //如果列表已经载入了，则返回不重新加载
        if (LoadedCart[(int)itemtype] == 1)
        {
            // A built page is reused as is; weapons and guns only reshow the held item, and the
            // list is scrolled after a 0.1 second delay.
            if (itemtype == ShopItem.Weapons)
            {
                ShopInit.Instance.ShowWeaponInHand(); //显示武器
            }

            if (itemtype == ShopItem.Guns)
            {
                ShopInit.Instance.ShowGunInHand(); //显示枪械
            }
            //调用协程小小小小小Delay
            StartCoroutine(WaitBuyList(.1f));

            return;
        }

        //初始化参数
        string[] itemlist = new string[] { };
        // Fields that the chosen source does not fill stay empty, e.g. the gold and stone prices
        // on the bank page.
        string[] itemdes = new string[] { };
        string[] itemstoneprice = new string[] { };
        string[] itemgoldprice = new string[] { };

        string[] itemdamage = new string[] { };

        string[] itembuymax = new string[] { };
        string[] itemprefabname = new string[] { };

        string[] itemgatenumber = new string[] { };

        string[] itemmoney = new string[] { };
        string[] itemprice = new string[] { };
        string[] itemprompt = new string[] { };

        string[] itemownernum = new string[] { };

        string currentInHandItemName = string.Empty;
        ArrayList myWeaponList = new ArrayList();
        ArrayList myWeaponOwnNum = new ArrayList();
        List<CrystalData> myCrystalList =  new List<CrystalData>();


        //基于枚举类型将列表数据赋值
        switch (itemtype)
        {
            // Weapons and guns also load the owned list and the held item's name, which later mark
            // rows as owned or held.
            case ShopItem.Weapons:
                {
                    //获取数据
                    itemlist = ShopData.Instance.WeaponNameList(out itemdes, out itemgoldprice, out itemstoneprice, out itemdamage, out itembuymax, out itemprefabname, out itemgatenumber);
                    ShopData.Instance.GetMyWeaponList(out myWeaponList, out myWeaponOwnNum);

                    currentInHandItemName = ShopInit.Instance.GetWeaponInHand().ToString();
                } break;
            case ShopItem.Guns:
                {
                    itemlist = ShopData.Instance.GunNameList(out itemdes, out itemgoldprice, out itemstoneprice, out itemdamage, out itembuymax, out itemprefabname, out itemgatenumber);
                    ShopData.Instance.GetMyGunList(out myWeaponList, out myWeaponOwnNum);

                    currentInHandItemName = ShopInit.Instance.GetGunInHand().ToString();
                } break;
            case ShopItem.PowerUps://通过强化道具界面，获取相关数据
                {
                    // Power-ups and accessories have their own builders, which set LoadedCart
                    // themselves, so this method stops here.
                    SetPowerupList(Buylist, (int)itemtype);
                    return;
                }
            case ShopItem.Accessory://通过饰品界面，获取相关数据
                {
                    SetAccessoryList(Buylist, (int)itemtype);
                    return;
                }

            case ShopItem.Bank:
                {
                    itemlist=ShopData.Instance.BankNameList(out itemdes,out itemmoney ,out itemprice, out itemprompt);
                } break;

            default: //主要就是用在武器界面上，也是第一个显示出来的对象
                {
                    // This fallback loads weapon data but leaves the held item name empty, so no
                    // row is matched as held.
                    itemlist = ShopData.Instance.WeaponNameList(out itemdes, out itemgoldprice, out itemstoneprice, out itemdamage, out itembuymax, out itemprefabname, out itemgatenumber);
                    ShopData.Instance.GetMyWeaponList(out myWeaponList, out myWeaponOwnNum);
                } break;
        }

        // The page is marked loaded before its rows are built.
        LoadedCart[(int)itemtype] = 1;

        //清除列表
        Buylist.ClearList(true);

        // Each row container holds two buttons placed at y 107 and -107; the outer loop stops once
        // every item is placed, so 5 items give 3 rows, the last with one button.
        float btnx = 107f; //按钮地址
        int nowitemlist = 0; //用来判断是否结束列表添加

        bool isOwn = false; //当前武器



        int itemgatenum = 0;
        int daycount=0;
        int energymax=0;

        for (int i = 0; i < itemlist.Length; i++)
        {
            if (nowitemlist == itemlist.Length)
            {
                break;
            }

            //列表载入循环
            GameObject BtnContainer = new GameObject("BtnContainer");
            BtnContainer.AddComponent("UIListItemContainer");

            //2个列表
            for (int two = 0; two < 2; two++)
            {
                if (nowitemlist == itemlist.Length)
                {
                    break;
                }
                if (two == 1)
                {
                    btnx = -107f;
                }
                else
                {
                    btnx = 107f;
                }
                //类型为消耗性按钮，只有购买栏（铜钱和钻石的处理方式一种很特殊），银行使用的类型为MoenyItemBuyClickPrefab
                //其他都初始化为BuyItemPrefab预设体，或者0，1对应的消耗性武器
                GameObject BtnBuyingItem;

                // Within this builder only the bank passes this check; weapons and guns use the
                // weapon prefab and any other page the general item prefab.
                if (IsConsumableItem[(int)itemtype] == 1 )
                {
                    if (itemtype == ShopItem.Bank)
                    {
                        BtnBuyingItem = (GameObject)Instantiate(MoenyItemBuyClickPrefab, new Vector3(0f, btnx, 0f), Quaternion.identity);
                    }
                    else
                    {
                        BtnBuyingItem = (GameObject)Instantiate(BuyConsumableItemPrefab, new Vector3(0f, btnx, 0f), Quaternion.identity);
                    }
                }
                else if(itemtype == ShopItem.Weapons ||itemtype == ShopItem.Guns )
                {
                    BtnBuyingItem = (GameObject)Instantiate(BuyWeaponItemPrefab, new Vector3(0f, btnx, 0f), Quaternion.identity);
                }
                else
                {
                    BtnBuyingItem = (GameObject)Instantiate(BuyItemPrefab, new Vector3(0f, btnx, 0f), Quaternion.identity);
                }

                // Parenting to the row container makes the pair move as one list entry.
                BtnBuyingItem.transform.parent = BtnContainer.transform;

                BuyItemEvent beivTemp = BtnBuyingItem.GetComponent<BuyItemEvent>();

                if (itemtype != ShopItem.Bank)//非银行类型特别处理：简化代码的写法
                {
                    if (itemtype == ShopItem.Weapons)//武器界面下：从Resourece文件夹中加载相关武器图片
                    {
                        // Weapon and gun icons load from Resources by item name, so each listed
                        // name needs a texture of the same name.
                        beivTemp.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Weapons/" + itemlist[nowitemlist]) as Texture;
                    }
                    else if(itemtype == ShopItem.Guns)//枪械界面下：从Resourece文件夹中加载相关枪械图片
                    {
                        beivTemp.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Guns/" + itemlist[nowitemlist]) as Texture;
                    }
                    //公共属性区
                    beivTemp.Switch(0);//显示item图标等信息，图标，名称，价格等等信息
                }
                else//银行界面：从Resourece文件夹中加载相关银行图片
                {
                    // Bank icons load by 1-based position, e.g. the first bank row loads
                    // "Others/Texture/Bank/1".
                    beivTemp.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Bank/" + (nowitemlist + 1)) as Texture;
                }
                                
                //取出当前索引的名称信息
                beivTemp.IndexName = itemlist[nowitemlist];
                // The text handler keeps the language key so the name can be re-localized later.
                beivTemp.textHandler.SetOneTextIndex(beivTemp.IndexName);
                beivTemp.ItemName.Text = Language.Get(itemlist[nowitemlist]);

                //获取描述信息
                if (itemdes.Length > 0)
                {
                    beivTemp.ItemDes.Text = itemdes[nowitemlist];
                }

                //详细配置信息区：只用于武器和枪械类型页面（银行没有这些属性）
                if (itemtype == ShopItem.Weapons  || itemtype == ShopItem.Guns)
                {

                    beivTemp.LblMaxCount.Text = itemtype == ShopItem.Weapons ? "1" : "1";

                    //获取商品解锁的关卡数
                    beivTemp.unlockLevel = StringToInt(itemgatenumber[nowitemlist]);

                    //将当前对象解锁数与最大可解锁关卡进行判断
                    if (beivTemp.unlockLevel > ShopInit.Instance.MaxGate)
                    {
                        //表示未解锁
                        beivTemp.ImgLock.gameObject.SetActive(true);     
                    }
                    else
                    {
                        // Unlocked items not in the owned list get the New badge; locked items
                        // show the lock and leave the badge as the prefab has it.
                        beivTemp.ImgLock.gameObject.SetActive(false);
                        //当前章节上解锁的对象,需要有红色的new图标表示;若保存武器的列表中找到对应的元素，就表示已购买(可用)
                        if (!myWeaponList.Contains(itemprefabname[nowitemlist]))
                        {
                            beivTemp.ImgNew.gameObject.SetActive(true);
                        }
                        else
                        {
                            beivTemp.ImgNew.gameObject.SetActive(false);
                        }
                    }

                    // btnBuy.Data carries the buy limit for weapons and guns, while the bank
                    // stores its product id there, which BuyPriceUsingMoney reads back.
                    beivTemp.btnBuy.Data = StringToInt(itembuymax[nowitemlist]);//最大持有量
                    // Naming the row after the prefab lets the held-item comparison below and
                    // ShareCompleteHandler find it by that name.
                    beivTemp.gameObject.name = itemprefabname[nowitemlist];//预设体GameObject名称

                    //购买界面下，处理是否有持有
                    isOwn = false;
                    // An owned item shows the own marker and an Equip button, and MaxHide runs for
                    // it further down.
                    if (myWeaponList.Contains(itemprefabname[nowitemlist]))
                    {
                        isOwn = true;
                        beivTemp.eq.gameObject.SetActive(false);
                        beivTemp.own.gameObject.SetActive(true);
                        beivTemp.SetBtnText("BTN_EQUIP");

                        //便是正在使用的武器的预设体名称是否和当前预设体名称相等否则不需要调用
                        if (currentInHandItemName == itemprefabname[nowitemlist])
                        {
                            if (itemtype == ShopItem.Weapons)
                            {
                                ShopInit.Instance.ShowWeaponInHand();//显示武器
                            }

                            if (itemtype == ShopItem.Guns)
                            {
                                ShopInit.Instance.ShowGunInHand();//显示枪械
                            }
                        }
                    } 

                    beivTemp.LblDamageNum.Text = itemdamage[nowitemlist];

                    //当前item数量信息:因为武器类型下构造函数一开始就设定了一个数量1，后面不是最大持有量，就需要“显示出来”，否则就要“隐藏起来”
                    if (beivTemp.LblCount.text.Replace("Own:", "") == "1")
                    {
                        // The count label is hidden when it reads 1 once any "Own:" prefix is
                        // removed.
                        beivTemp.LblCount.gameObject.SetActive(false);
                    }
                    else
                    {
                        beivTemp.LblCount.gameObject.SetActive(true);
                    }

                    //如果满了就隐藏
                    if (isOwn)
                    {
                        beivTemp.MaxHide();
                    }
                }
                //下面的都是银行类型的处理方式
                //美元价格的处理方式：分和元角分的转换
                //特殊处理方式，故非银行类型不能使用此回调函数，无法获取相关type参数
                if (itemtype == ShopItem.Bank)
                {
                    // Bank prices are stored in cents: "199" becomes 1.99 and is shown as "$
                    // 1.99"; int.Parse throws on a non-numeric price.
                    float bankPrice = int.Parse(itemprice[nowitemlist]) * 0.01f;

                    beivTemp.LblDamageNum.Text = "$ " + bankPrice.ToString("f2"); //保留小数点后两位
                    beivTemp.btnBuy.Data = itemmoney[nowitemlist];
                    // The input delegate handles bank taps, passing the product id held in Data to
                    // MoneyPurchase.
                    beivTemp.btnBuy.AddInputDelegate(BuyPriceUsingMoney);//因为使用的是1美元、6美元等，以人民币购买方式购买所以需要使用这个回调函数
                }
                else if (beivTemp.LblCount.text != "Max")//非银行类型下且当前item非最大值
                {
                    //特别处理：某个item的铜钱价格为0
                    if (itemgoldprice.Length == 0 || itemgoldprice[nowitemlist] == string.Empty || itemgoldprice[nowitemlist] == "0")
                    {
                        // With no gold price the stone price is shown instead and the coin icon
                        // hidden; if the stone price is also empty or "0" both price and stone
                        // icon are hidden, and owned items do not get the stone icon.
                        beivTemp.ItemPrice.Text = itemstoneprice[nowitemlist];
                        beivTemp.ImgMoney.gameObject.SetActive(false);
                        if (itemstoneprice[nowitemlist] == string.Empty || itemstoneprice[nowitemlist] == "0")
                        {
                            beivTemp.ItemPrice.gameObject.SetActive(false);
                            beivTemp.ImgStone.gameObject.SetActive(false);
                        }
                            else if (!isOwn)
                            {
                                beivTemp.ImgStone.gameObject.SetActive(true);
                            }
                    }
                    else
                    {
                        beivTemp.ItemPrice.Text = itemgoldprice[nowitemlist];
                    }
                }
                else//最大数值
                {
                    beivTemp.MaxHide();
                }

                // The held item's row shows the equipped marker, hides its buy button and shows an
                // Upgrade label with its language key.
                if (currentInHandItemName == BtnBuyingItem.name)
                {
                    beivTemp.MaxHide();
                    beivTemp.eq.gameObject.SetActive(true);
                    beivTemp.own.gameObject.SetActive(false);
                    beivTemp.btnBuy.gameObject.SetActive(false);
                    beivTemp.LblBuy.Text = "Upgrade";
                    beivTemp.LblBuy.textId = "BTN_UPGRADE";
                }
                {
                    // A visible count that reads 0 once "Own:" is removed is hidden.
                    if (beivTemp.LblCount != null && beivTemp.LblCount.gameObject.activeSelf == true && beivTemp.LblCount.text.Replace("Own:", "").Replace("Own:", "") == "0")
                    {
                        beivTemp.LblCount.gameObject.SetActive(false);
                    }
                }

                
                //利用计数器进行判断
                nowitemlist = nowitemlist + 1;
            }
            
            //每次循环添加item项添加到列表
            Buylist.AddItem(BtnContainer);

        }
    }

    /// <summary>
    /// 设置强化道具
    /// </summary>
    private void SetPowerupList(UIScrollList Buylist,int itemtype)
    {
        //做法：存储强化道具类型，强化道具列表，强化道具子类型，强化详细信息类型即可
        List<PowerupData> itemList = ShopData.Instance.PowerupList();
        // Marks the page loaded; a bar purchase resets this flag so the next visit rebuilds with
        // new counts.
        LoadedCart[itemtype] = 1;

        Buylist.ClearList(true);

        float btnx = 107f; //按钮地址
        int nowitemlist = 0; //用来判断是否结束列表添加

        int accessoryslot = ShopData.Instance.GetAccessorySlotCount();//显示当前最大数量的装备数量
        // The worn skin's ID, compared with each type 2 item to show it as equipped.
        int skinOnBody = ShopInit.Instance.GetSkinOnBody();//获取是否穿戴了礼服
        List<SkinData> skinlist = ShopData.Instance.GetMySkinList();
        ArrayList myreallist;
        // Bought boosts, looked up by ID to decide whether a type 1 item is sold out.
        List<BoostData> boostlist = ShopData.Instance.GetMyBoostList();//获取强化道具

        for (int i = 0; i < itemList.Count; i++)
        {

            //列表载入循环
            GameObject BtnContainer = new GameObject("BtnContainer");
            BtnContainer.AddComponent("UIListItemContainer");

            //2个列表
            for (int two = 0; two < 2; two++)
            {
                if (nowitemlist == itemList.Count)
                {
                    break;
                }
                PowerupData itemdata = itemList[nowitemlist];
                
                if (two == 1)
                {
                    btnx = -107f;
                }
                else
                {
                    btnx = 107f;
                }
                GameObject BtnBuyingItem;

                // PowerupType picks the prefab: 0 and unknown types get the consumable prefab, 1
                // the one-time consumable and 2 the general item prefab.
                switch (itemList[nowitemlist].PowerupType)
                {
                    case 0:
                        {
                            BtnBuyingItem = (GameObject)Instantiate(BuyConsumableItemPrefab, new Vector3(0f, btnx, 0f), Quaternion.identity);
                            // Rows are named by item ID, which the "hasused" preference key and
                            // ShareCompleteHandler rely on.
                            BtnBuyingItem.name = itemList[nowitemlist].ID.ToString();

                            break;
                        }
                    case 1:
                        {
                            BtnBuyingItem = (GameObject)Instantiate(BuyOnceConsumableItemPrefab, new Vector3(0f, btnx, 0f), Quaternion.identity);
                            BtnBuyingItem.name = itemList[nowitemlist].ID.ToString();
                            break;
                        }
                    case 2:
                        {
                            BtnBuyingItem = (GameObject)Instantiate(BuyItemPrefab, new Vector3(0f, btnx, 0f), Quaternion.identity);
                            BtnBuyingItem.name = itemList[nowitemlist].ID.ToString();
                            break;
                        }
                    default:
                        {
                            BtnBuyingItem = (GameObject)Instantiate(BuyConsumableItemPrefab, new Vector3(0f, btnx, 0f), Quaternion.identity);
                            BtnBuyingItem.name = itemList[nowitemlist].ID.ToString();
                            break;

                        }
                }

                

                BtnBuyingItem.transform.parent = BtnContainer.transform;

                BuyItemEvent beivTemp = BtnBuyingItem.GetComponent<BuyItemEvent>();//获取BuyItemEvent封装类
                
                beivTemp.powerupType = itemdata.PowerupType;
                	
                // Icons load from Resources by item ID, so each power-up needs a texture named by
                // its ID.
                beivTemp.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Powerups/" + itemdata.ID) as Texture; //图标绑定

                beivTemp.Switch(0);//公共属性分配
                beivTemp.ItemName.Text = Language.Get(itemdata.Name);//名称绑定
                beivTemp.textHandler.SetOneTextIndex(itemdata.Name);//获取语言参照值
                // For power-ups btnBuy.Data holds the power-up type.
                beivTemp.btnBuy.Data = itemdata.PowerupType;

                if (itemdata.PowerupType == 0)
                {
                    //表示是品仓中的，那些消耗性道具，要显示限制数量

                    int itemnumber = 0;
                    // Owned counts come from fixed IDs: 1 health, 2 energy, 3 power and 7
                    // accessory slots; any other ID shows 0.
                    switch (itemdata.ID)
                    {
                        case 1:
                            {
                                itemnumber = ShopInit.Instance.GetHealthBarNum();
                                break;
                            }
                        case 2:
                            {
                                itemnumber = ShopData.Instance.GetEnergyBarNum();
                                break;
                            }
                        case 3:
                            {
                                itemnumber = ShopData.Instance.GetPowerBarNum();
                                break;
                            }
                        case 7:
                            {
                                itemnumber = ShopData.Instance.GetAccessorySlotCount();
                                break;
                            }
                    }

                    beivTemp.LblCount.Text = "Own:" + itemnumber;

                    // Reaching the limit shows Sold Out, e.g. 99 health bars with a limit of 99.
                    if (itemnumber >= itemdata.BuyLimit)
                    {
                        //特殊判断是否出现这样的情况
                        beivTemp.SetBtnText("BTN_SOLD_OUT");

                    }

                    beivTemp.LblDamage.Text = itemdata.DesRow1;
                    beivTemp.LblDamageNum.Text = itemdata.DesRow2;
                }
                else if (itemdata.PowerupType == 1)
                {
                    //表示是品仓中的限时buff效果，要显示限制数量
                    BoostData itemboost = boostlist.Where(boost => boost.ID == itemdata.ID).FirstOrDefault();

                    

                    // A stored "no" under "hasused" plus the row's ID marks a boost that is bought
                    // but not used, so the row offers Use and the own marker.
                    if (PlayerPrefs.GetString("hasused" + BtnBuyingItem.name) == "no")
                    {
                        
                        beivTemp.SetBtnText("BTN_USE");
                        beivTemp.own.gameObject.SetActive(true);
                    }

                    // A boost is sold out one purchase before its limit: with BuyLimit 3, a
                    // BuyCount of 2 already shows Sold Out; no stored boost means it is not sold
                    // out.
                    if (itemboost != null && itemboost.BuyCount >= (itemdata.BuyLimit - 1))
                    {
                        beivTemp.SetBtnText("BTN_SOLD_OUT");
                    }

                    beivTemp.LblDamage.Text = itemdata.DesRow1;
                    beivTemp.LblDamageNum.Text = itemdata.DesRow2;
                }
                else if (itemdata.PowerupType == 2)
                {
                    beivTemp.LblDamage.Text = itemdata.DesRow1;
                    beivTemp.LblDamageNum.Text = itemdata.DesRow2;
                    beivTemp.unlockLevel = itemdata.UnlockLevel;

                    // The worn skin shows as equipped with no buy button; its stone price is set
                    // to 0 so the price step below hides the price text.
                    if (skinOnBody == itemdata.ID)
                    {
                        beivTemp.btnBuy.gameObject.SetActive(false);
                        beivTemp.eq.gameObject.SetActive(true);
                        beivTemp.own.gameObject.SetActive(false);

                        
                            beivTemp.ItemPrice.gameObject.SetActive(false );
                            beivTemp.ImgStone.gameObject.SetActive(false);

                        beivTemp.ImgMoney.gameObject.SetActive(false);
                        itemdata.StonePrice = 0;

                    }
                    else if (skinlist.Count(k => k.SkinID == itemdata.ID) == 1)
                    {
                        // A skin found exactly once in the owned list offers Equip and clears its
                        // price in the same way.
                        beivTemp.SetBtnText("BTN_EQUIP");

                        beivTemp.eq.gameObject.SetActive(false);
                        beivTemp.own.gameObject.SetActive(true);

                        
                            beivTemp.ItemPrice.gameObject.SetActive( false);
                            beivTemp.ImgStone.gameObject.SetActive(false);

                        beivTemp.ImgMoney.gameObject.SetActive(false);
                        itemdata.StonePrice = 0;

                    }
                    else if (beivTemp.unlockLevel > ShopInit.Instance.MaxGate)
                    {
                        //表示未解锁
                        beivTemp.ImgLock.gameObject.SetActive(true);     
                            beivTemp.ImgNew.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Skins not owned show a lock above the max gate and the New badge
                        // otherwise.
                        beivTemp.ImgLock.gameObject.SetActive(false);
                            beivTemp.ImgNew.gameObject.SetActive(true);
                    }
                }

                //如果不满
                if (beivTemp.LblCount.text != "Max")
                {
                    // A zero coin price means stone pricing, and a zero stone price as well hides
                    // the price text.
                    if (itemdata.CoinPrice == 0)
                    {
                        beivTemp.ItemPrice.Text = itemdata.StonePrice.ToString();
                        beivTemp.ImgMoney.gameObject.SetActive(false);
                        if (itemdata.StonePrice != 0)
                        {
                            beivTemp.ImgStone.gameObject.SetActive(true);
                        }
                        else
                        {
                            beivTemp.ItemPrice.gameObject.SetActive(false);
                        }


                    }
                    else
                    {
                        beivTemp.ItemPrice.Text = itemdata.CoinPrice.ToString();
                    }
                }
                else
                {
                    beivTemp.MaxHide();
                }
                nowitemlist = nowitemlist + 1;
            }

            Buylist.AddItem(BtnContainer);


            
        }

        // Moves the rebuilt list near its top.
        Buylist.ScrollPosition = 0.005f;
    }

    /// <summary>
    /// 获取饰品请单
    /// </summary>
    /// <param name="Buylist"></param>
    /// <param name="itemtype"></param>
    private void SetAccessoryList(UIScrollList Buylist, int itemtype)
    {
        List<AccessoryData> itemList = ShopData.Instance.AccessoryList();
        List<CrystalData> myCrystalList = ShopData.Instance.GetMyCrystalList();

        // Marks the accessory page loaded so later visits reuse it.
        LoadedCart[itemtype] = 1;

        Buylist.ClearList(true);

        float btnx = 107f; //按钮地址

        int nowitemlist = 0; //用来判断是否结束列表添加

        int skinOnBody = ShopInit.Instance.GetSkinOnBody();//获取是否穿戴了礼服
        for (int i = 0; i < itemList.Count; i++)
        {
            //列表载入循环
            GameObject BtnContainer = new GameObject("BtnContainer");
            BtnContainer.AddComponent("UIListItemContainer");

            //2个列表
            for (int two = 0; two < 2; two++)
            {
                if (nowitemlist == itemList.Count)
                {
                    break;
                }
                AccessoryData itemdata = itemList[nowitemlist];
                
                if (two == 1)
                {
                    btnx = -107f;
                }
                else
                {
                    btnx = 107f;
                }
                GameObject BtnBuyingItem;
                // Every accessory uses the crystal prefab and is named by its ID for later
                // lookups.
                BtnBuyingItem = (GameObject)Instantiate(BuyCrystalItemPrefab, new Vector3(0f, btnx, 0f), Quaternion.identity);

                BtnBuyingItem.name = itemList[nowitemlist].ID.ToString();//名称绑定

                BtnBuyingItem.transform.parent = BtnContainer.transform;

                BuyItemEvent beivTemp = BtnBuyingItem.GetComponent<BuyItemEvent>();//获取BuyItemEvent封装类

                // Type 1 accessories send their buy button to "ClickConsumeBUY"; types 0 and 2
                // keep the prefab's method.
                switch (itemdata.AccessoryType)
                {
                    case 0:
                        break;
                    case 2:
                        break;
                    case 1:

                        beivTemp.btnBuy.methodToInvoke = "ClickConsumeBUY";
                        break;
                }
                // The accessory type is stored on the row so its button handler can tell the kinds
                // apart.
                beivTemp.accessoryType = itemdata.AccessoryType;

                beivTemp.ItemPic.renderer.material.mainTexture = Resources.Load("Others/Texture/Accessory/" + itemdata.ID) as Texture; //图标绑定

                beivTemp.Switch(0);//公共属性分配
                beivTemp.ItemName.Text = Language.Get(itemdata.Name);//名称绑定
                beivTemp.textHandler.SetOneTextIndex(itemdata.Name);
                beivTemp.ItemDes.Text = itemdata.Description; //描述绑定

                if (itemdata.AccessoryType == 0)
                {
                    //晶石界面
                    CrystalData crystal = myCrystalList.Where(c => c.CrystalID == itemdata.ID).FirstOrDefault();
                    // An owned crystal shows equipped when Equipped is 1, or an Equip button when
                    // 0; crystals not owned keep the prefab's buy state.
                    if (crystal != null)
                    {
                        beivTemp.ImgNew.gameObject.SetActive(false);
                        if (crystal.Equipped == 1)
                        {
                            beivTemp.ImgNew.gameObject.SetActive(false);
                            beivTemp.btnBuy.gameObject.SetActive(false);
                            beivTemp.eq.gameObject.SetActive(true);
                            beivTemp.own.gameObject.SetActive(false);
                        }
                        else if (crystal.Equipped == 0)
                        {
                            beivTemp.eq.gameObject.SetActive(false);
                            beivTemp.own.gameObject.SetActive(true);
                            beivTemp.SetBtnText("BTN_EQUIP");
                            beivTemp.ImgNew.gameObject.SetActive(false);
                        }
                    }
                }
                else if (itemdata.AccessoryType == 2)
                {
                    // A type 2 item whose ID matches the worn skin shows as equipped with no buy
                    // button.
                    if (skinOnBody == itemdata.ID)
                    {
                        beivTemp.btnBuy.gameObject.SetActive(false);
                        beivTemp.eq.gameObject.SetActive(true);
                        beivTemp.own.gameObject.SetActive(false);
                    }
                }
                //如果不满
                if (beivTemp.LblCount.text != "Max")
                {
                    // Unlike the power-up page, a zero coin price here shows the stone price and
                    // icon even when that price is 0.
                    if (itemdata.CoinPrice == 0)
                    {
                        beivTemp.ItemPrice.Text = itemdata.StonePrice.ToString();
                        beivTemp.ImgMoney.gameObject.SetActive(false);
                        beivTemp.ImgStone.gameObject.SetActive(true);

                    }
                    else
                    {
                        beivTemp.ItemPrice.Text = itemdata.CoinPrice.ToString();
                    }
                }
                else
                {
                    beivTemp.MaxHide();
                }
                nowitemlist = nowitemlist + 1;
            }

            Buylist.AddItem(BtnContainer);
        }
        // Moves the rebuilt list near its top.
        Buylist.ScrollPosition = 0.005f;
    }

    #region 金钱购买方式

    private void BuyPriceUsingMoney(ref POINTER_INFO ptr)
    {
        // Only taps start a purchase; the tapped button's Data must hold the product id string set
        // while building the bank list, or the cast throws.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            string itemid = (string)ptr.targetObj.Data;

            ShopData.Instance.MoneyPurchase(itemid);
        }
    }

    #endregion

    private int StringToInt(string text)
    {
        // int.Parse throws a FormatException on empty or non-numeric text and an OverflowException
        // outside the int range.
        return int.Parse(text);
    }

    public void ShareCompleteHandler(string itemID)
    {
        // Searches every row of the current list, inactive ones included, for one named itemID,
        // e.g. an item ID on the power-up page or a prefab name on the weapons page; no match does
        // nothing.
        BuyItemEvent row = Buylist.GetComponentsInChildren<BuyItemEvent>(true).FirstOrDefault(b => b.name == itemID);
        if (row != null) row.ShareCompleteHandler();
    }
}
