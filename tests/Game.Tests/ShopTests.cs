/*
 * Runs each shop job the way a player does. Shop makes a first start, and Enter sets GoShop and
 * moves to the Shop scene. The tests then tap the shop's own buttons by path and read labels, rows
 * and ShopData back. The start values the tests rely on are 2000 coins and 20 gems, and each price
 * check is traced from those. Won calls GameGlobal.Victory and waits for Loading, then Shop. Enter
 * can be called again to reopen the shop and check that earlier choices are kept.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The shop scene: each job run from the host's Shop scene through the shop's own buttons.
public class ShopTests
{
    static GameObject F(string path) { return Commands.Find(path); }
    /// <summary>
    /// Tap asserts that the path exists, so a renamed object fails here instead of as a null
    /// reference later. It then steps one frame so the tapped handler's changes show.
    /// </summary>
    static void Tap(string path) { GameObject go = F(path); Assert.NotNull(go); Commands.Tap(go); EngineHost.Step(); }
    static bool On(string path) { return F(path).activeInHierarchy; }
    static string Text(string path) { return F(path).GetComponent<SpriteText>().text; }
    /// <summary>
    /// A row sits at ShopPanel/&lt;list&gt;/BtnContainer/&lt;id&gt;. Buy taps that row's
    /// Item/BtnBuy, and Shows reads whether one of the Item's marker images is active.
    /// </summary>
    static BuyItemEvent Row(string list, string id) { return F("PanelList/ShopPanel/" + list + "/BtnContainer/" + id).GetComponent<BuyItemEvent>(); }
    static void Buy(string list, string id) { Tap("PanelList/ShopPanel/" + list + "/BtnContainer/" + id + "/Item/BtnBuy"); }
    static bool Shows(BuyItemEvent r, string part) { return r.transform.Find("Item/" + part).gameObject.activeSelf; }
    static int Coins { get { return ShopData.Instance.GetCoin(); } }
    static int Gems { get { return ShopData.Instance.GetStone(); } }

    // A first start (the new player's gift), then the shop as the last scene sends the player there.
    static void Shop(int goShop = 0)
    {
        Play.Start();
        EngineHost.Step();
        Enter(goShop);
    }
    static void Enter(int goShop)
    {
        // Zero leaves GoShop unset, so the shop opens on its default panel. The shop resets the
        // value to 0 after reading it, as the first test checks.
        if (goShop != 0) PlayerPrefs.SetInt("GoShop", goShop);
        GameGlobal.GoSence("Shop");
        EngineHost.Step();
        Play.Until("Shop");
        // Two frames after arriving let the shop fill in its rows and labels before they are read.
        EngineHost.Step(2);
    }

    // The victory popup's button (VictoryUI.ClickContinue): back to the shop's chapters.
    static void Won()
    {
        GameGlobal.Victory();
        // Loading must appear within 3 frames of the victory.
        Play.Until("Loading", 3);
        Play.Until("Shop");
        EngineHost.Step(2);
    }

    [Fact]
    public void TheShopOpensOnThePanelTheLastSceneChoseAndEachFirstVisitHintShowsOnce()
    {
        // GoShop 2 opens the skills tab (Tab3) with its first-visit hint showing.
        Shop(2);   // back from a fight to the skills
        Assert.Equal("English", Text("Panel1/LangText/Text"));   // the language button shows the current language
        Assert.True(F("TabList/Tab3").GetComponent<UIPanelTab>().Value);
        Assert.True(On("ClickEvent/FirstSkill"));
        Assert.Equal(0, PlayerPrefs.GetInt("GoShop"));
        Tap("ClickEvent/FirstSkill/BtnClose");
        Assert.False(On("ClickEvent/FirstSkill"));

        // Each tab or list shows its own first-visit hint when it is first opened.
        Tap("TabList/Tab2");
        Assert.True(On("ClickEvent/FirstShop"));
        Tap("PanelList/ShopPanel/BtnGuns");
        Assert.True(On("ClickEvent/FirstGun"));
        Assert.True(On("PanelList/ShopPanel/GunList"));
        Tap("PanelList/ShopPanel/BtnCrystal");
        Assert.True(On("ClickEvent/FirstAccessory"));
        Tap("TabList/Tab6");
        Assert.True(On("ClickEvent/FirstBank"));

        // Going back to a tab already seen, or reopening the shop, must not show that hint again.
        Tap("TabList/Tab3");
        Assert.False(On("ClickEvent/FirstSkill"));
        Enter(2);
        Assert.False(On("ClickEvent/FirstSkill"));
        Enter(3);   // back from a victory to the chapters: the last gate is highlighted
        Assert.True(F("TabList/Tab5").GetComponent<UIPanelTab>().Value);
        Assert.True(On("PanelList/ChapterPanel/Controller/Highlight"));
        Play.NoErrors();
    }

    [Fact]
    public void EachRowShowsItsPriceInItsCurrencyAndItsLockOwnedEquippedOrSoldOutState()
    {
        Shop();
        // At the start, weapon 1 is equipped, weapon 2 costs 800 coins and is marked new, and
        // weapon 5 costs 60 gems and is locked.
        BuyItemEvent sword = Row("WeaponList", "1"), blade = Row("WeaponList", "2"), storm = Row("WeaponList", "5");
        Assert.True(Shows(sword, "ImgEqu"));
        Assert.Equal("800", blade.ItemPrice.text);
        Assert.True(Shows(blade, "ImgMoney"));
        Assert.True(Shows(blade, "ImgNew"));
        Assert.Equal("60", storm.ItemPrice.text);
        Assert.True(Shows(storm, "ImgStone"));
        Assert.True(Shows(storm, "ImgLock"));

        Tap("PanelList/ShopPanel/BtnGuns");
        Assert.True(Shows(Row("GunList", "2"), "ImgMoney"));
        Tap("PanelList/ShopPanel/BtnCrystal");
        Assert.True(Shows(Row("AccessoryList", "2"), "ImgStone"));

        // Adding 96 power bars must make row 3 show sold out, while row 1 still shows 3 owned. Row
        // 11 is equipped from the start and row 12 is locked.
        ShopData.Instance.AddOncePowerBar(96);
        Tap("PanelList/ShopPanel/BtnPowerUps");
        Assert.Equal("Own:3", Row("PowerUpList", "1").LblCount.text);
        Assert.Equal("BTN_SOLD_OUT", Row("PowerUpList", "3").LblBuy.textId);
        Assert.True(Shows(Row("PowerUpList", "11"), "ImgEqu"));
        Assert.True(Shows(Row("PowerUpList", "12"), "ImgLock"));

        Tap("TabList/Tab6");
        // Inactive rows are included, and the first bank row's price label shows its store price.
        Assert.Equal("$ 0.99", F("PanelList/ShopPanel/BankList").GetComponentsInChildren<BuyItemEvent>(true)[0].LblDamageNum.text);
        Play.NoErrors();
    }

    [Fact]
    public void BuyingEquippingAndTryingOnChangeTheMoneyTheModelAndTheStats()
    {
        Shop();
        Buy("WeaponList", "2");   // 800 coins
        // 2000 - 800 leaves 1200 coins, and the money bar shows the same number.
        Assert.Equal(1200, Coins);
        Assert.Equal("1200", Text("ShopUI/MoneyBar/CoinNum"));
        Assert.Equal("BTN_EQUIP", Row("WeaponList", "2").LblBuy.textId);
        Buy("WeaponList", "2");   // equip: the long blade model holds it, the old sword's row offers Equip again
        ShowPlayerManage show = F("PlayerShow").GetComponent<ShowPlayerManage>();
        Assert.Equal("Model_long", show.CurrentModel.name);
        Assert.Equal("WEAPON_2", show.CurrentModel.Weapon.name);
        Assert.Equal("DP:110", Text("PlayerInfo/Damage"));
        Assert.Equal("Upgrade", Row("WeaponList", "2").LblBuy.text);
        Assert.Equal("BTN_EQUIP", Row("WeaponList", "1").LblBuy.textId);

        Buy("WeaponList", "3");   // locked until gate 3: the try-on tip
        Assert.Equal(1200, Coins);
        Assert.True(On("ShopUI/TryTip"));
        // Tapping the tip puts the locked weapon's model on for a try. Opening the weapons list
        // ends the try and the equipped model returns.
        Tap("ShopUI/TryTip");
        Assert.Equal("Model_double", show.CurrentModel.name);
        Tap("PanelList/ShopPanel/BtnWeapons");
        Assert.False(On("ShopUI/TryTip"));
        Assert.Equal("Model_long", show.CurrentModel.name);

        Tap("PanelList/ShopPanel/BtnCrystal");
        Buy("AccessoryList", "1");   // 1000 coins, then equipped into a slot: HP +200
        Buy("AccessoryList", "1");
        // 1200 - 1000 leaves 200 coins, and the HP stat rises from 1000 to 1200.
        Assert.Equal(200, Coins);
        Assert.Equal("HP:1200", Text("PlayerInfo/Hp"));
        Assert.True(On("CrystalSlots/Slot1"));

        Buy("AccessoryList", "4");   // 1500 coins, 1300 short: the 3000-coin pack
        Assert.Equal(200, Coins);
        // The tip names the coin pack that covers the shortfall.
        Assert.Contains("3000", Text("ClickEvent/Tip/TipText"));
        Play.NoErrors();
    }

    [Fact]
    public void PotionBarsAreBoughtUpTo99AndABoostIsUsedAndCountsTheStatUp()
    {
        Shop(2);
        Tap("PanelList/SkillPanel/BtnBuyHealthBar");   // 100 coins
        Tap("PanelList/SkillPanel/BtnBuyEnergyBar");   // 2 gems
        // Each bar count goes from 3 to 4. Coins go 2000 - 100 = 1900 and gems 20 - 2 = 18.
        Assert.Equal("4", Text("PanelList/SkillPanel/BtnBuyHealthBar/LblHealthBar"));
        Assert.Equal("4", Text("PanelList/SkillPanel/BtnBuyEnergyBar/LblEnergyBar"));
        Assert.Equal(1900, Coins);
        Assert.Equal(18, Gems);

        Tap("PanelList/ShopPanel/BtnPowerUps");
        // 4 + 94 = 98, so one more buy reaches 99 and the row turns sold out. The second buy is
        // refused and coins stay at 1900 - 100 = 1800.
        ShopData.Instance.AddOnceHealthBar(94);
        Buy("PowerUpList", "1");
        Assert.Equal("BTN_SOLD_OUT", Row("PowerUpList", "1").LblBuy.textId);
        Buy("PowerUpList", "1");
        Assert.Equal(99, ShopData.Instance.GetHealthBarNum());
        Assert.Equal(1800, Coins);

        Buy("PowerUpList", "4");   // the HP boost, 800 coins: bought, then used
        Assert.Equal("BTN_USE", Row("PowerUpList", "4").LblBuy.textId);
        Buy("PowerUpList", "4");
        Assert.True(On("PanelList/SkillPanel/healthboost"));
        // The HP stat counts up from 1000: it is partway after 10 frames and at 1050 after 100.
        // Then PlusHP is gone and the row offers Buy again.
        EngineHost.Step(10);
        Assert.InRange(int.Parse(Text("PlayerInfo/Hp").Substring(3)), 1001, 1049);   // counting up
        EngineHost.Step(90);
        Assert.Equal("HP:1050", Text("PlayerInfo/Hp"));
        Assert.Null(GameObject.Find("PlusHP"));
        Assert.Equal("BTN_BUY", Row("PowerUpList", "4").LblBuy.textId);
        Play.NoErrors();
    }

    [Fact]
    public void TheCrystalSlotRowShowsTheSlotsAndIsSoldOutAtTen()
    {
        Shop();
        for (int i = 0; i < 8; i++) ShopData.Instance.BuyOnceAccessorySlot();   // 9 slots
        // 20 + 100 = 120 gems before the slot purchase.
        ShopData.Instance.BuyStone(100);
        Tap("PanelList/ShopPanel/BtnPowerUps");
        Assert.Equal("Own:9", Row("PowerUpList", "7").LblCount.text);
        // 120 - 50 leaves 70 gems, and the tenth slot is the last one.
        Buy("PowerUpList", "7");   // 50 gems
        Assert.Equal("Own:10", Row("PowerUpList", "7").LblCount.text);
        Assert.Equal("BTN_SOLD_OUT", Row("PowerUpList", "7").LblBuy.textId);
        // After the shop is reopened the row is still sold out, and a buy at ten slots charges
        // nothing, so gems stay at 70.
        Enter(0);
        Tap("PanelList/ShopPanel/BtnPowerUps");
        Assert.Equal("BTN_SOLD_OUT", Row("PowerUpList", "7").LblBuy.textId);
        Buy("PowerUpList", "7");
        Assert.Equal(70, Gems);
        Assert.Equal(10, ShopData.Instance.GetAccessorySlotCount());
        Play.NoErrors();
    }

    [Fact]
    public void BankUpsellAndDiscountPacksGoToTheStoreAndUnpaidCreditNothing()
    {
        Shop();
        bool waiting = false;
        // The handler records whether the LoadingTip clone is already showing when the store
        // purchase starts.
        Soomla.Store.StoreEvents.OnMarketPurchaseStarted += item => waiting = GameObject.Find("LoadingTip(Clone)") != null;
        Tap("TabList/Tab6");
        // This taps the buy button of the eighth bank row, counting inactive rows.
        Commands.Tap(F("PanelList/ShopPanel/BankList").GetComponentsInChildren<BuyItemEvent>(true)[7].btnBuy.gameObject);
        Assert.True(waiting);
        Tap("PanelList/ShopPanel/BtnCrystal");
        Buy("AccessoryList", "3");   // 60 gems, 40 short: the 80-gem pack is offered
        // BtnYes on the shortfall tip goes to the offered gem pack. The discount panel is then
        // opened by message and its buy button is tapped.
        Tap("ClickEvent/Tip/BtnYes");
        Commands.Send(F("ClickEvent"), "ShowDiscountPanel", null);
        Tap("ClickEvent/discountPanel/BtnBuy");
        // The test billing cancels each purchase, so the log must show all three product ids
        // cancelled. Coins, gems and the wait indicator are all back as they were.
        foreach (string pack in new[] { "packgem_zero", "packgem_six", "discount_goods1" })
            Assert.Contains(EngineHost.Logged, l => l.StartsWith("store: buy " + pack) && l.EndsWith("cancelled"));
        Assert.Equal(2000, Coins);
        Assert.Equal(20, Gems);
        Assert.Null(GameObject.Find("LoadingTip(Clone)"));
        Play.NoErrors();
    }

    [Fact]
    public void TheDailyRewardTheFreeGemsForRatingAndTheNewWeaponTipAfterAVictory()
    {
        Shop();   // the day's first shop start: day 1's reward
        Assert.True(On("ClickEvent/Today"));
        // 2000 + 500 gives 2500 coins for day 1.
        Tap("ClickEvent/Today/BtnGet");
        Assert.Equal(2500, Coins);
        Assert.False(On("ClickEvent/Today"));
        Enter(0);   // the same day: no reward
        Assert.False(On("ClickEvent/Today"));
        PlayerPrefs.SetString("Today", "");   // a new day
        Enter(0);
        Assert.True(On("ClickEvent/Today"));
        // The day count moves to 2 on the new day.
        Assert.Equal(2, PlayerPrefs.GetInt("daycount"));

        // Gates 1 to 3 are marked won and Gate is set to 4, so the victory counts as gate 4.
        for (int gate = 1; gate < 4; gate++) ShopData.Instance.NextGate(1, gate);
        PlayerPrefs.SetInt("Gate", 4);
        Won();   // gate 4 won: the free gems are offered first
        Assert.True(On("ClickEvent/FreeCoin"));
        Assert.False(On("ClickEvent/newWeapontTip"));
        Tap("ClickEvent/FreeCoin/BtnGet");
        // 20 + 10 gives 30 gems, and the popup closes.
        Assert.Equal(30, Gems);
        Assert.False(On("ClickEvent/FreeCoin"));

        Won();   // won again: gate 5 brings a new weapon
        Assert.False(On("ClickEvent/FreeCoin"));
        Assert.True(On("ClickEvent/newWeapontTip"));
        // OK on the new-weapon tip closes it and opens the weapons list.
        Tap("ClickEvent/newWeapontTip/BtnOk");
        Assert.False(On("ClickEvent/newWeapontTip"));
        Assert.True(On("PanelList/ShopPanel/WeaponList"));
        Play.NoErrors();
    }

    [Fact]
    public void MusicAndSoundTogglesAreKeptAndTheLanguagePickerClosesOnAChoice()
    {
        Shop();
        // Both toggles are turned off. Reopening the shop then shows that both settings were kept.
        Tap("Panel1/BtnMusic");
        Tap("Panel1/BtnSound");
        Assert.Equal("Music: Off", Text("Panel1/BtnMusic/LblMusic"));
        Assert.False(ShopData.Instance.IsSoundOn());
        Enter(0);
        Assert.Equal("Music: Off", Text("Panel1/BtnMusic/LblMusic"));
        Assert.Equal("Sound: Off", Text("Panel1/BtnSound/LblSound"));
        Tap("Panel1/BtnMusic");
        Assert.Equal("Music: On", Text("Panel1/BtnMusic/LblMusic"));
        Assert.True(ShopData.Instance.IsMusicOn());

        Tap("Panel1/BtnLanguage");
        EngineHost.Step();
        // With a single language the picker has one row, and Single fails if there are none or
        // more.
        Commands.Tap(F("ClickEvent/LanguageList").GetComponentsInChildren<UIListButton>(true).Single().gameObject);
        Assert.False(On("ClickEvent/LanguageList"));
        Assert.Equal("English", Text("Panel1/LangText/Text"));
        Play.NoErrors();
    }

    [Fact]
    public void ASharedSuitIsGivenAndCanBeWorn()
    {
        Shop();
        Tap("PanelList/ShopPanel/BtnPowerUps");
        BuyItemEvent suit = Row("PowerUpList", "12");
        Commands.Send(suit.gameObject, "ShareProcess", null);   // the row's share button (BTN_SHARE)
        EngineHost.Step();
        // Sharing gives skin 12 free: gems stay at 20 and the row offers Equip.
        Assert.Contains(ShopData.Instance.GetMySkinList(), s => s.SkinID == 12);
        Assert.Equal("BTN_EQUIP", suit.LblBuy.textId);
        Assert.Equal(20, Gems);
        Tap("ShareTip(Clone)/btnYes");
        Assert.Null(GameObject.Find("ShareTip(Clone)"));
        // Wearing the suit sets HP 1400 and SP 300. The suit in row 11 is freed and offers Equip
        // again.
        Buy("PowerUpList", "12");
        Assert.Equal("HP:1400", Text("PlayerInfo/Hp"));
        Assert.Equal("SP:300", Text("PlayerInfo/Sp"));
        Assert.Equal("BTN_EQUIP", Row("PowerUpList", "11").LblBuy.textId);
        Play.NoErrors();
    }

    [Fact]
    public void AnUnlockedFloorOfTheChapterStartsTheFightLockedOnesDoNothing()
    {
        Play.Start();
        EngineHost.Step();
        // Winning gate 1 of scene 1 makes floor 2 playable. Floor 3 stays locked, so tapping it
        // leaves the player in the Shop scene.
        ShopData.Instance.NextGate(1, 1);
        Enter(3);
        Tap("PanelList/ChapterPanel/Controller/Chapter2");
        Tap("PanelList/ChapterPanel/Controller/Floor3");
        Assert.Equal("Shop", EngineHost.CurrentScene);
        Tap("PanelList/ChapterPanel/Controller/Floor2");
        Play.Until("HunterSpace");
        // The fight starts with Scene 1 and Gate 2 saved.
        Assert.Equal(1, PlayerPrefs.GetInt("Scene"));
        Assert.Equal(2, PlayerPrefs.GetInt("Gate"));
        Play.NoErrors();
    }

    [Fact]
    public void AchievementsAreReportedToGameCenterAndTheAdFailsToLoad()
    {
        Shop();
        // With no ad network the interstitial's failure message is logged. Each GameCenter call
        // logs its report with False.
        Assert.Contains("HandleInterstitialFailedToLoad event received with message: No ad network here", EngineHost.Logged);
        ShopInit.GameCenter.ShowAchievements();
        ShopInit.GameCenter.AchievementAccesorryExpert();
        Assert.Contains("GameCenter: report NewHunter False", EngineHost.Logged);
        Assert.Contains("GameCenter: report AccessoryExpert False", EngineHost.Logged);
        Play.NoErrors();
    }
}
