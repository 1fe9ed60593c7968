// The host's scenes and prefabs, built in code as Unity would load them from the scene and prefab files:
// each a name with its components. Inspector references that the builders do not set are filled by
// Placeholders (blank objects named after their fields); arrays the scripts index are sized here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Scene builders are registered by name and run later through Build. Prefabs are built once at
/// registration. The builders take the prefabs from Prefabs' static fields.
/// </summary>
public static class Scenes
{
    // Sets the engine stand-in up for a run or a test (after EngineHost.Reset): folders, screen, scenes, prefabs.
    public static void Register(string dataFolder)
    {
        // The Resources folder beside the executable also holds the TXTData tables that
        // Prefabs.Column reads, so it must be set before Prefabs.Register runs.
        EngineHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        EngineHost.SetDataFolder(dataFolder);
        // A 960 by 640 screen for every run or test set up here.
        EngineHost.SetScreen(960, 640);
        // Only delegates are registered here; a scene's objects are made when its builder runs.
        EngineHost.RegisterScene("Loading", () => Build(Loading));
        EngineHost.RegisterScene("Shop", () => Build(Shop));
        // The camera's target is the player, made at run time: no Inspector reference (FollowTransform finds the player).
        EngineHost.RegisterScene("HunterSpace", () => { Build(HunterSpace); GameObject.Find("CameraPivot").GetComponent<FollowTransform>().targetTransform = null; });
        // Prefabs.Register comes after ResourcesFolder is set, since its tables come from that
        // folder.
        EngineHost.Build(Prefabs.Register);
    }

    // A scene builder, then the placeholders for what it made.
    static void Build(Action build)
    {
        // A snapshot of the roots before the builder, so only roots it added get placeholders and
        // objects that were already there are not filled again.
        var before = new HashSet<GameObject>(EngineHost.Roots);
        build();
        foreach (GameObject root in EngineHost.Roots)
            if (!before.Contains(root)) Placeholders.FillTree(root);
    }

    // ---- small makers, shared with Prefabs ----
    internal static GameObject Root(string name, string tag = null)
    {
        var go = new GameObject(name);
        // The tag is only touched when one is given; otherwise the new object keeps its default.
        if (tag != null) go.tag = tag;
        return go;
    }
    internal static GameObject Child(GameObject parent, string name, bool active = true)
    {
        // EngineHost.Child makes and parents the object; the active flag is applied after, true
        // unless asked otherwise.
        GameObject go = EngineHost.Child(parent, name);
        go.SetActive(active);
        return go;
    }
    internal static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }
    // A label; with a key it carries the TextHandler that localises it.
    internal static SpriteText Label(GameObject parent, string name, string text = "", string key = null)
    {
        var st = Add<SpriteText>(parent, name);
        st.text = text;
        if (key != null) Texts(st, key);
        return st;
    }
    internal static TextHandler Texts(SpriteText label, string key = "")
    {
        // One label and one key, index for index; with no key given the handler carries the
        // default empty key.
        var th = label.gameObject.AddComponent<TextHandler>();
        th.spriteText = new[] { label };
        th.textIndex = new[] { key };
        return th;
    }
    internal static UIButton Button(GameObject parent, string name, MonoBehaviour target = null, string method = "", bool active = true)
    {
        var b = Add<UIButton>(parent, name, active);
        // target may be null, as for the pop-up frames and the list icons, which are buttons with
        // nothing to invoke.
        b.scriptWithMethodToInvoke = target;
        b.methodToInvoke = method;
        return b;
    }
    /// <summary>
    /// Fills every slot of a pre-sized array with a new child named by index and returns the first,
    /// or null for an empty array; a size of 10 with i =&gt; "Floor" + (i + 1) gives Floor1 to
    /// Floor10.
    /// </summary>
    static T Named<T>(T[] items, Func<int, string> name, GameObject parent, bool active = true) where T : Component
    {
        for (int i = 0; i < items.Length; i++) items[i] = Add<T>(parent, name(i), active);
        return items.Length > 0 ? items[0] : null;
    }

    // ---- Loading: the persistent singletons first, so that their Start runs before Loading.Start ----
    static void Loading()
    {
        // Each singleton gets its own root, named after its component.
        Root("ZCStoreEventHandler").AddComponent<ZCStoreEventHandler>();
        Root("AnalyticsEventHandler").AddComponent<AnalyticsEventHandler>();
        Root("ApplicationManager").AddComponent<ApplicationManager>();
        var social = Root("SocialEvents").AddComponent<SocialEventHandler>();   // the ShareSDK callback object
        social.imageToShare = new Texture2D(1, 1) { name = "shareimg" };

        GameObject ui = Root("Loading");
        // global:: is needed because the method Loading hides the type Loading inside this class.
        var loading = ui.AddComponent<global::Loading>();
        // The logo (with the tap-to-play page) shows only when the game starts without a scene switch.
        loading.LogoLoading = Child(ui, "LogoLoading", false);
        GameObject head = Child(loading.LogoLoading, "HeadLeader");
        var leader = head.AddComponent<HeadLeader>();
        // The tap button sits on the same object as HeadLeader and calls its GoPlay by name.
        UIButton tap = head.AddComponent<UIButton>();
        tap.scriptWithMethodToInvoke = leader;
        tap.methodToInvoke = "GoPlay";
        leader.WordsTap = Label(head, "WordsTap", "Tap to play");
        loading.BackLoading = Child(ui, "BackLoading");
        GameObject back = loading.BackLoading;
        // All the progress steps start hidden under the visible BackLoading.
        loading.Loading20 = Child(back, "Loading20", false);
        loading.Loading30 = Child(back, "Loading30", false);
        loading.Loading40 = Child(back, "Loading40", false);
        loading.Loading50 = Child(back, "Loading50", false);
        loading.Loading60 = Child(back, "Loading60", false);
        loading.Loading70 = Child(back, "Loading70", false);
        loading.Loading90 = Child(back, "Loading90", false);
        // The dots label carries the LOADING key and is also the text LoadingTip drives, so both
        // work on the same SpriteText.
        SpriteText dots = Label(back, "LoadingTip", "", "LOADING");
        dots.gameObject.AddComponent<LoadingTip>().loadingText = dots;
        // Tip keys TIP_1 to TIP_3; the label itself carries no TextHandler.
        Label(back, "TipRandom").gameObject.AddComponent<TipRandom>().tipstext = new[] { "TIP_1", "TIP_2", "TIP_3" };
    }

    // ---- Shop ----
    static void Shop()
    {
        // The camera is a child of the UICamera root, and the MainCamera tag goes on that child.
        var uiCamera = Add<Camera>(Root("UICamera"), "Camera");
        uiCamera.tag = "MainCamera";
        Root("AdEventHandler").AddComponent<AdEventHandler>();
        var languageMgr = Root("LanguageMgr").AddComponent<LanguageMgr>();

        // ShopUI: ShopInit, StartupGameCenter, ScreenFix, the money bar and the level label.
        GameObject shopUI = Root("ShopUI");
        var shop = shopUI.AddComponent<ShopInit>();
        shopUI.AddComponent<StartupGameCenter>();
        GameObject moneyBar = Child(shopUI, "MoneyBar");
        shop.Money = moneyBar.AddComponent<MoneyBar>();
        shop.Money.CoinNum = Label(moneyBar, "CoinNum");
        shop.Money.StoneNum = Label(moneyBar, "StoneNum");
        shop.Money.NumFly = Label(moneyBar, "NumFly");
        shop.Level = Label(shopUI, "Level");
        // An explicit Material, so the field does not get a placeholder.
        shop.Skin = new Material { name = "Skin" };
        shop.UpBoost = Prefabs.UpBoost;
        // Hidden at start; its tap calls ShopInit.TryOn.
        shop.TryTip = Button(shopUI, "TryTip", shop, "TryOn", false);
        Label(shop.TryTip.gameObject, "TipText");

        // The player model shown in the shop, one per weapon type (sword, long blade, two hands).
        GameObject show = Root("PlayerShow", "ShowPlayerMgr");
        // One statement sets both shop.PlayerManager and the local spm.
        var spm = shop.PlayerManager = show.AddComponent<ShowPlayerManage>();
        string[] codes = { "sword", "long", "double" };
        // Parallel to codes: index 1 pairs "long" with the "longblade_idles" clip.
        string[] idles = { "idles", "longblade_idles", "twohands_idle" };
        spm.Weapons = new ChangeWeapon[codes.Length];
        for (int i = 0; i < codes.Length; i++)
        {
            var cw = spm.Weapons[i] = Add<ChangeWeapon>(show, "Model_" + codes[i]);
            cw.Code = codes[i];
            cw.Player = Child(cw.gameObject, "Player");
            // Both idle names end in idle or idles, so Clips makes them 1 second loops;
            // handgun_show plays once for the given 1 second.
            Prefabs.Clips(cw.Player.AddComponent<Animation>(), 1f, idles[i], "handgun_show");
            cw.PlayerHand = Child(cw.Player, "PlayerHand");
            // Only the two-handed model gets a left-hand object here.
            cw.PlayerLeftHand = codes[i] == "double" ? Child(cw.Player, "PlayerLeftHand") : null;
            cw.PlayerGunHand = Child(cw.Player, "PlayerGunHand");
            cw.PlayerGunLeftHand = Child(cw.Player, "PlayerGunLeftHand");
            // The default gun and weapon start hidden under their hands.
            cw.DefaultGun = Child(cw.PlayerGunHand, "DefaultGun", false);
            cw.DefaultWeapon = Child(cw.PlayerHand, "DefaultWeapon", false);
        }
        spm.playerObjs = new[] { Child(show, "Stage") };

        // ClickEvent: ClickOnMe and its Inspector fields.
        GameObject clickEvent = Root("ClickEvent");
        var click = clickEvent.AddComponent<ClickOnMe>();
        // Rows must already hold these keys; the indexer throws KeyNotFoundException otherwise, so
        // this builder relies on Prefabs.Register having run.
        click.BuyWeaponItemPrefab = Prefabs.Rows["BuyWeaponItem"];
        click.BuyItemPrefab = Prefabs.Rows["BuyItem"];
        click.BuyConsumableItemPrefab = Prefabs.Rows["BuyConsumableItem"];
        click.BuyOnceConsumableItemPrefab = Prefabs.Rows["BuyOnceConsumableItem"];
        click.MoenyItemBuyClickPrefab = Prefabs.Rows["MoneyItemBuyClick"];
        click.BuyCrystalItemPrefab = Prefabs.Rows["BuyCrystalItem"];

        // Panel1: the main page and its buttons.
        GameObject main = Root("Panel1");
        // Each main-page button calls the ClickOnMe method of the same name by reflection-free
        // string, through UIButton.
        Button(main, "BtnPlay", click, "GoGame");
        Button(main, "BtnShop", click, "GoShop");
        Button(main, "BtnSkill", click, "GoSkill");
        Button(main, "BtnBank", click, "ShowBank");
        Button(main, "BtnShare", click, "ShareGame");
        Button(main, "BtnLanguage", click, "SetLanguage");
        // The music label and back are children of the button, as are the sound ones below.
        GameObject music = Button(main, "BtnMusic", click, "Music").gameObject;
        click.LblMusic = Label(music, "LblMusic");
        Texts(click.LblMusic);
        click.BackMusic = Child(music, "BackMusic");
        GameObject sound = Button(main, "BtnSound", click, "Sound").gameObject;
        click.LblSound = Label(sound, "LblSound");
        Texts(click.LblSound);
        click.BackSound = Child(sound, "BackSound");

        // TabList: the page tabs; a tap records the page (ClickOnMe.Clicked reads the focused object's name).
        GameObject tabList = Root("TabList");
        foreach (string tab in new[] { "Tab1", "Tab2", "Tab3", "Tab5", "Tab6" })
        {
            // Every tab calls ClickOnMe.Clicked.
            var t = Add<UIPanelTab>(tabList, tab);
            t.scriptWithMethodToInvoke = click;
            t.methodToInvoke = "Clicked";
        }

        // PanelList: the pages. Tab2 shop lists, Tab3 skills and boosts, Tab5 chapters, Tab6 bank.
        GameObject panels = Root("PanelList");
        panels.AddComponent<UIPanelManager>();
        // AddComponent's result could be used directly; GetComponent returns the same component.
        click.UIPanelManager = panels.GetComponent<UIPanelManager>();
        GameObject shopPage = Child(panels, "ShopPanel");
        string[] lists = { "WeaponList", "GunList", "AccessoryList", "PowerUpList", "BankList" };
        // Parallel to lists: index 2 makes AccessoryList and the tab BtnCrystal, whose tap calls
        // "Crystal".
        string[] kinds = { "Weapons", "Guns", "Crystal", "PowerUps", "Bank" };
        // Sized first because Named fills an existing array and does not create one.
        click.Tab = new UIScrollList[lists.Length];
        Named(click.Tab, i => lists[i], shopPage);
        click.ShopTabButtons = new UIPanelTab[lists.Length];
        Named(click.ShopTabButtons, i => "Btn" + kinds[i], shopPage);
        for (int i = 0; i < kinds.Length; i++)
        {
            click.ShopTabButtons[i].scriptWithMethodToInvoke = click;
            click.ShopTabButtons[i].methodToInvoke = kinds[i];
        }
        // The weapon list is the starting Buylist.
        click.Buylist = click.Tab[0];
        GameObject skills = Child(panels, "SkillPanel");
        // Each label is a child of its buy button.
        click.LblHealthBar = Label(Button(skills, "BtnBuyHealthBar", click, "BuyHealthBar").gameObject, "LblHealthBar");
        click.LblEnergyBar = Label(Button(skills, "BtnBuyEnergyBar", click, "BuyEnergyBar").gameObject, "LblEnergyBar");
        click.LblPowerBar = Label(Button(skills, "BtnBuyPowerBar", click, "BuyPowerBar").gameObject, "LblPowerBar");
        click.healthboost = Child(skills, "healthboost", false);
        click.energyboost = Child(skills, "energyboost", false);
        click.powerboost = Child(skills, "powerboost", false);
        GameObject chapters = Child(panels, "ChapterPanel");
        click.Controller = Child(chapters, "Controller");
        var picker = click.Controller.AddComponent<ControllerChallege>();
        // Two chapter and ten floor buttons, made through Add, so they have no target or method.
        picker.Chapters = new UIButton[2];
        Named(picker.Chapters, i => "Chapter" + (i + 1), click.Controller);
        picker.Floors = new UIButton[10];
        Named(picker.Floors, i => "Floor" + (i + 1), click.Controller);
        picker.Highlight = Child(click.Controller, "Highlight", false);
        Child(panels, "BankPanel");

        // Pop-ups and first-visit hints, hidden until the scripts show them.
        click.Tip = Button(clickEvent, "Tip", null, "", false);
        Label(click.Tip.gameObject, "TipText");
        Button(click.Tip.gameObject, "BtnYes", click, "TipBuyYes");
        Button(click.Tip.gameObject, "BtnNo", click, "TipBuyNo");
        click.FreeCoin = Child(clickEvent, "FreeCoin", false);
        Button(click.FreeCoin, "BtnGet", click, "GetFreeCoin");
        Button(click.FreeCoin, "BtnLater", click, "LaterGetFree");
        click.newWeapontTip = Child(clickEvent, "newWeapontTip", false);
        Button(click.newWeapontTip, "BtnOk", click, "NewWeaponTip");
        click.discountPanel = Child(clickEvent, "discountPanel", false);
        Button(click.discountPanel, "BtnBuy", click, "PurchaseDiscountGoods");
        Button(click.discountPanel, "BtnClose", click, "CloseDiscountPanel");
        click.Today = Child(clickEvent, "Today", false);
        Button(click.Today, "BtnGet", click, "HideToday");
        click.powerNotice = Child(clickEvent, "powerNotice", false);
        // Each name must match a public instance field of ClickOnMe exactly; GetField returns null
        // otherwise and SetValue throws.
        foreach (string first in new[] { "FirstShop", "FirstSkill", "FirstGun", "FirstBank", "FirstAccessory" })
        {
            GameObject hint = Child(clickEvent, first, false);
            Button(hint, "BtnClose", click, "HideFirst");
            typeof(ClickOnMe).GetField(first).SetValue(click, hint);
        }

        // The language list (opened by BtnLanguage): one row per language.
        GameObject langList = Child(clickEvent, "LanguageList", false);
        click.LanguageList = langList;
        var ll = langList.AddComponent<LanguageList>();
        ll.languageList = Add<UIScrollList>(langList, "List");
        ll.languageItem = Prefabs.LanguageItem;
        // One label serves both LanguageMgr.defaultText and LanguageList.langText; its button on
        // Panel1 has no target.
        languageMgr.defaultText = ll.langText = Label(Button(main, "LangText").gameObject, "Text");   // one label: the current language
        ll.panelList = panels;

        GameObject info = Root("PlayerInfo");
        var pi = info.AddComponent<PlayerInfo>();
        pi.Hp = Label(info, "Hp");
        pi.Sp = Label(info, "Sp");
        pi.Damage = Label(info, "Damage");

        GameObject slots = Root("CrystalSlots");
        var csm = slots.AddComponent<CrystalSlotMgr>();
        // Three hidden slots, Slot1 to Slot3, each with a Renderer.
        csm.Slots = new GameObject[3];
        for (int i = 0; i < csm.Slots.Length; i++)
        {
            csm.Slots[i] = Child(slots, "Slot" + (i + 1), false);
            csm.Slots[i].AddComponent<Renderer>();
        }

        // Added last so every object it refers to already exists; ShopUI ends up with ShopInit,
        // StartupGameCenter and then ScreenFix.
        var fix = shopUI.AddComponent<ScreenFix>();
        fix.TabList = tabList;
        fix.PanelList = panels;
        fix.MoneyBar = moneyBar;
        fix.LevelList = chapters.transform;
        fix.adjustObjs = new Transform[9];
        // Nine children adjust0 to adjust8 fill the nine slots.
        for (int i = 0; i < 9; i++) fix.adjustObjs[i] = Child(shopUI, "adjust" + i).transform;
        fix.MainCamera = uiCamera;
    }

    // ---- HunterSpace ----
    static void HunterSpace()
    {
        // The label and clip arrays are parallel: label "battle" at index 0 names the 60 second
        // clip at index 0.
        Root("SoundManager").AddComponent<SoundManager>().musicList = new BackgroundMusicList   // before SceneManager: its Awake uses SoundManager.Instance
            { name = "BackgroundMusicList", _backgroundMusicLabel = new[] { "battle" }, _backgroundMusic = new[] { new AudioClip { name = "battle", length = 60f } } };
        Root("AdEventHandler").AddComponent<AdEventHandler>();

        // The camera rig: followed by name (CameraPivot) and by tag (CameraInScene).
        GameObject pivot = Root("CameraPivot", "CameraInScene");
        pivot.AddComponent<FollowTransform>();
        var cm = pivot.AddComponent<CameraManager>();
        GameObject camObj = Child(pivot, "Camera");
        camObj.tag = "MainCamera";
        // With the camera 20 up and 20 back and a 45 degree pitch, it looks straight at the pivot:
        // the tangent of 45 degrees is 20 / 20.
        camObj.transform.localPosition = new Vector3(0, 20, -20);
        camObj.transform.localRotation = Quaternion.Euler(new Vector3(45, 0, 0));
        var cam = camObj.AddComponent<Camera>();
        // The fade quad is a child of the camera and is given a Renderer.
        cm._fifo = Add<FadeInFadeOut>(camObj, "FadeQuad");
        cm._fifo.gameObject.AddComponent<Renderer>();

        // The battle UI: HUD, panels, labels and buttons; the player puts its pads beside "pugong".
        GameObject ui = Root("UI");
        var hud = Child(ui, "HUD").AddComponent<HUD>();
        hud.hpBlocks = new GameObject[11];
        // Eleven health blocks hp1 to hp11 and ten energy blocks sp1 to sp10.
        for (int i = 0; i < 11; i++) hud.hpBlocks[i] = Child(hud.gameObject, "hp" + (i + 1));
        hud.energyBlocks = new GameObject[10];
        for (int i = 0; i < 10; i++) hud.energyBlocks[i] = Child(hud.gameObject, "sp" + (i + 1));
        GameObject battle = Child(ui, "Battle");
        // These battle buttons carry no target; the tutorials below hold them.
        UIButton pugong = Button(battle, "pugong");
        UIButton bigskill = Button(battle, "bigskill");
        UIButton gunskill = Button(battle, "gunskill");
        // The hidden hint arrow of the first-fight tutorial.
        GameObject attackPoint = Child(battle, "point", false);
        GameObject left = Child(ui, "Left");
        GameObject leftPoint = Child(left, "leftpoint", false);

        GameObject smObj = Root("SceneManager");
        var sm = smObj.AddComponent<SceneManager>();
        // The enemy pool is a child transform of the SceneManager object.
        sm.SceneManagerTransform = Child(smObj, "EnemyPool").transform;
        sm.playerattributeTex = hud;
        sm.sceneCamera = cam;
        sm.Skin = new Material { name = "Skin" };
        sm.moneyValue = Label(ui, "moneyValue");
        sm.diamandValue = Label(ui, "diamandValue");
        sm.bloodNum = Label(Button(ui, "BtnBlood", sm, "ClickBloodBar").gameObject, "bloodNum");
        sm.energyNum = Label(Button(ui, "BtnEnergy", sm, "ClickEnergyBar").gameObject, "energyNum");
        sm.attackNum = Label(Button(ui, "BtnAttack", sm, "ClickAttackBar").gameObject, "attackNum");
        Button(ui, "BtnCoin", sm, "ClickGoldjiaBtn");
        Button(ui, "BtnGem", sm, "ClickStonejiaBtn");
        UIButton camera = Button(ui, "BtnCamera", sm, "ClickCamera");
        Button(ui, "BtnPause", sm, "ClickGameSet");
        sm.GameSet = Child(ui, "GameSet");
        // GameSet, TakeCoin and TakeStone stay active but sit at local x 6000; Exit is placed
        // there too and also starts inactive.
        sm.GameSet.transform.localPosition = new Vector3(6000, 0, 0);
        Button(sm.GameSet, "BtnResume", sm, "ClickResume");
        Button(sm.GameSet, "BtnExit", sm, "ClickExit");
        sm.music = Label(Button(sm.GameSet, "BtnMusic", sm, "ClickMusicMa").gameObject, "music");
        sm.sound = Label(Button(sm.GameSet, "BtnSound", sm, "ClickSoundMa").gameObject, "sound");
        sm.Exit = Child(ui, "Exit", false);
        sm.Exit.transform.localPosition = new Vector3(6000, 0, -20);
        Button(sm.Exit, "BtnYes", sm, "ClickYES");
        Button(sm.Exit, "BtnNo", sm, "ClickNO");
        sm.TakeCoin = Child(ui, "TakeCoin");
        sm.TakeCoin.transform.localPosition = new Vector3(6000, 0, -140);
        Button(sm.TakeCoin, "BtnBuy5500", sm, "PurchaseCoins5500");
        Button(sm.TakeCoin, "BtnBuy100000", sm, "PurchaseCoins100000");
        Button(sm.TakeCoin, "BtnCancel", sm, "ClickCoinCancelBtn");
        sm.TakeStone = Child(ui, "TakeStone");
        sm.TakeStone.transform.localPosition = new Vector3(6000, 0, -140);
        Button(sm.TakeStone, "BtnBuy110", sm, "PurchaseGems110");
        Button(sm.TakeStone, "BtnBuy2000", sm, "PurchaseGems2000");
        Button(sm.TakeStone, "BtnCancel", sm, "ClickStoneCancelBtn");
        sm.BuyMoreTip = Child(ui, "BuyMoreTip", false);
        Button(sm.BuyMoreTip, "BtnYes", sm, "ClickYesBuyMore");
        Button(sm.BuyMoreTip, "BtnNo", sm, "ClickNOBuyMore");

        // Managers the enemies and the player look up.
        Root("BloodBarManager").AddComponent<BloodBarManager>().bars = Prefabs.Bars;
        Root("ArrowManager").AddComponent<ArrowManager>().arrowUp = Prefabs.Arrow;
        Root("BloodDropManager").AddComponent<BloodDropManager>().initBDNum = 5;
        GameObject combos = Root("Combos");
        // The combo label is a child of the Combos object.
        combos.AddComponent<Combos>().combosText = Label(combos, "combosText");

        // Tutorials; the first-fight one hides the battle panels (the parents of its arrows) while it shows.
        GameObject tutorials = Child(ui, "Tutorial");
        // Only this tutorial reuses the battle point; the others get a hidden point child of their
        // own.
        var fight = Tutorial<WhenFirstGoFight>(tutorials, "FirstGoFight", attackPoint);
        fight.leftpoint = leftPoint;
        fight.pugong = pugong;
        // One statement sets fight.CameraTutorial and the local firstCamera.
        var firstCamera = fight.CameraTutorial = Tutorial<WhenFirstCamera>(tutorials, "FirstCamera");
        firstCamera.CameraDid = camera;
        var bossFound = Tutorial<WhenFirstBossFound>(tutorials, "FirstBossFound");
        bossFound.bigskill = bigskill;
        var bossShield = Tutorial<WhenFirstBossShield>(tutorials, "FirstBossShield");
        bossShield.gunskill = gunskill;
        // ControlManager holds the boss-found and boss-shield tutorials.
        var control = Root("ControlManager").AddComponent<ControlManager>();
        control.firstBossFound = bossFound;
        control.firstBossShield = bossShield;
    }

    // A tutorial: its picture is a button with the close button as its child; point is the hint arrow.
    static T Tutorial<T>(GameObject parent, string name, GameObject point = null) where T : MonoBehaviour
    {
        // T must have public instance fields pic, close and point of matching types; GetField
        // returns null otherwise and SetValue throws. pic is set to the picture button's
        // GameObject, close to the close UIButton, and point to the given arrow or a hidden new
        // child.
        GameObject go = Child(parent, name);
        T t = go.AddComponent<T>();
        UIButton pic = Button(go, "pic");
        Type type = typeof(T);
        type.GetField("pic").SetValue(t, pic.gameObject);
        type.GetField("close").SetValue(t, Button(pic.gameObject, "close"));
        type.GetField("point").SetValue(t, point ?? Child(go, "point", false));
        return t;
    }
}

// The prefabs Resources.Load asks for and the Inspector-only prefabs of the scenes.
public static class Prefabs
{
    /// <summary>
    /// Set by Register and read by the scene builders, which run after it.
    /// </summary>
    internal static GameObject UpBoost, LanguageItem, Arrow, Coins;
    internal static GameObject[] Bars;
    internal static readonly Dictionary<string, GameObject> Rows = new Dictionary<string, GameObject>();
    /// <summary>
    /// A cache by name, so the three players share the same pad prefabs.
    /// </summary>
    static readonly Dictionary<string, GameObject> pads = new Dictionary<string, GameObject>();

    // The player's clips (AnimationController), the enemies' clips (EnemyController and the AIs).
    const string PlayerClips = "idle run die revive xuanyun attack1 attack2 attack3 attack4 attack5 attack6 attack_1_back attack_2_back attack_3_back attack_4_back attack_5_back attack_6_back "
        + "twohands_idle twohands_run twohands_die twohands_revive twohands_attack1 twohands_attack2 twohands_attack3 twohands_attack4 twohands_attack5 twohands_attack6 "
        + "twohands_attack_back1 twohands_attack_back2 twohands_attack_back3 twohands_attack_back4 twohands_attack_back5 twohands_shield twohands_shield_back twohands_throw twohands_throw_back "
        + "twohands_elecball twohands_elecball_back missile_attack missile_attack_back "
        + "longblade_idle longblade_run longblade_die longblade_revive longblade_attack1 longblade_attack2 longblade_attack3 longblade_attack4 longblade_attack5 "
        + "longblade_attack_1_back longblade_attack_2_back longblade_attack_3_back longblade_attack_4_back longblade_attack_5_back "
        + "longblade_charge_prepare1 longblade_charge_prepare1s longblade_charge_prepare2 longblade_charge_prepare2s longblade_charge_attack1 longblade_charge_attack1over "
        + "longblade_charge_attack2 longblade_charge_attack2over longblade_dash1 longblade_dash2 longblade_dash3 longblade_dash_back longblade_chargepower longblade_chargepower_back "
        + "longblade_blast1 longblade_blast2 longblade_blastS longblade_blast_back "
        + "sword_windcharge1 sword_windcharge1S sword_windcharge2 sword_windcharge2S sword_windattack11 sword_windattack12 sword_windattack13 sword_windattack2 sword_windover1 sword_windover2 "
        + "zhaohuan zhaohuan_back sword_devil_attack1 sword_devil_attack2 sword_devil_attack3 sword_devil_attackover sword_finalattack1 sword_finalattack2 sword_finalattackS sword_finalattackover "
        + "shoot_prepare shoot_start shoot_over leftwalk_shoot rightwardwalk_shoot forwardwalk_shoot backwalk_shoot "
        + "long_gun_prepare long_gun_shoot long_gun_over long_gun_walkshootleft long_gun_walkshootright long_gun_walkshootforward long_gun_walkshootback";
    /// <summary>
    /// Split on spaces by Enemy; each enemy model gets every clip in this list.
    /// </summary>
    const string EnemyClips = "idle run hurt die knock_back throw_back birth attack attackk laugh hitground bark zhuizongqiu yujing skill "
        + "skill1_01 skill1_02 skill1_03 skill2_01 skill2_02 skill2_03 skill3_01 skill3_02 skill4_01 skill4_02 skill4_03 skill4_04 skill5_01 skill5_02";

    // The door children of the maps, each with DoorInScene (SceneManager.resetNumbers).
    static readonly string[] Doors = { "S1G3W56", "S1G4W34", "S1G5W67", "S1G5W23", "S1G6W23", "S1G7W23", "S1G7W78", "S1G8W23", "S1G8W67", "S1G8W78",
        "S1G9W67", "S1G10W45", "S2G2W34", "S2G3W34", "S2G4W56", "S2G4W34", "S2G5W45", "S2G5W34", "S2G6W12", "S2G6W23", "S2G7W45", "S2G9W34" };

    internal static void Register()
    {
        // Both dictionaries are cleared so a second Register starts from nothing.
        Rows.Clear();
        pads.Clear();
        // Each shop row with the BuyItemEvent method its BtnBuy calls; MoneyItemBuyClick gets an
        // empty method name.
        Row("BuyWeaponItem", "ClickBUY");
        Row("BuyItem", "ClickBUY");
        Row("BuyConsumableItem", "ClickConsumeBUY");
        Row("BuyOnceConsumableItem", "ClickOnceConsumeBUY");
        Row("MoneyItemBuyClick", "");
        Row("BuyCrystalItem", "ClickBUY");
        Bars = new[] { BloodBar("Normal"), BloodBar("Junior"), BloodBar("Boss") };
        // Coins must exist before any Map, because Prop stores it in each prop's jinbi field.
        Coins = Template("Coins");
        Coins.AddComponent<DropObject>();
        Coins.AddComponent<BoxCollider>().isTrigger = true;
        UpBoost = Template("UpBoost");
        UpBoost.AddComponent<SpriteText>();
        UpBoost.AddComponent<AutoHp>();
        LanguageItem = Template("LanguageItem");
        LanguageItem.AddComponent<UIListButton>();
        Scenes.Label(LanguageItem, "Text");
        Arrow = Template("ArrowUp");
        Arrow.AddComponent<UIButton>();
        Arrow.AddComponent<Arrow>();

        // Every name in the Name column gets a right and a _left blank prefab with a Renderer; a
        // missing table yields no names.
        foreach (string n in Column("Weapon", "Name")) { Blank("Weapon/" + n); Blank("Weapon/" + n + "_left"); }
        foreach (string n in Column("Gun", "Name")) { Blank("Gun/" + n); Blank("Gun/" + n + "_left"); }
        GameObject share = Prefab("ShareTip");
        share.AddComponent<ShareCompleteTip>().btnYes = Scenes.Button(share, "btnYes");
        // The purchase wait (ApplicationManager.ShowLoadingTip): "Loading . . .", gone after its dots.
        GameObject wait = Prefab("LoadingTip");
        wait.AddComponent<LoadingTip>().loadingText = Scenes.Label(wait, "Text", "", "LOADING");
        // The exit prompt (ApplicationManager, Back key).
        GameObject exit = Prefab("ExitGame");
        var prompt = exit.AddComponent<ExitGame>();
        Scenes.Label(exit, "Text", "Exit the game?");
        Scenes.Button(exit, "BtnYes", prompt, "ClickYes");
        Scenes.Button(exit, "BtnNo", prompt, "ClickNo");

        // Battle pop-ups and effects.
        GameObject victory = Prefab("Others/Victory");
        // The continue button and VictoryUI sit on the same object; a tap calls ClickContinue.
        UIButton next = victory.AddComponent<UIButton>();
        next.scriptWithMethodToInvoke = victory.AddComponent<VictoryUI>();
        next.methodToInvoke = "ClickContinue";
        Scenes.Label(victory, "Text", "Victory");
        GameObject drop = Prefab("Others/BloodDrop");
        drop.AddComponent<SpriteText>();
        drop.AddComponent<AutoUp>();
        GameObject money = Prefab("DropMoney");
        money.AddComponent<DropObject>();
        money.AddComponent<BoxCollider>().isTrigger = true;
        foreach (string n in new[] { "huixueyaoUI", "huilanyaoUI", "gongjiyaoUI", "baoshiUI", "chaoxuedandan_bomb_fx" }) Blank(n);

        // Distinct, so a map listed on several spawn rows is built once.
        foreach (string map in Column("PlayerSpawnPosition", "Map").Distinct()) Map(map);
        Player("Player_Sword");
        Player("Player_Double");
        Player("Player_Long");
        // duyeshou first: huangyuanjushou summons it.
        var kinds = Column("Scene1Monster", "Name").Concat(Column("Scene2Monster", "Name")).Select(n => n.ToLower()).Distinct()
            .OrderBy(n => n == "duyeshou" ? 0 : 1).ToList();
        // Built in the order above, so duyeshou exists before any AI field that loads
        // Enemy/duyeshou.
        foreach (string kind in kinds) Enemy(kind);
    }

    // ---- makers ----
    static GameObject Prefab(string path) { return EngineHost.Prefab(path); }
    static GameObject Template(string name) { return EngineHost.Prefab("host/" + name); }   // not asked by any script
    /// <summary>
    /// A prefab whose only added part is a Renderer.
    /// </summary>
    static GameObject Blank(string path)
    {
        GameObject go = Prefab(path);
        go.AddComponent<Renderer>();
        return go;
    }
    // A prefab's own components get their placeholders once it is complete.
    static GameObject Done(GameObject go) { Placeholders.FillTree(go); return go; }

    // One column of a TXTData table (`*`-separated, header first).
    static IEnumerable<string> Column(string table, string column)
    {
        string file = Path.Combine(EngineHost.ResourcesFolder, "TXTData", table + ".txt");
        // An iterator: nothing is read until the caller enumerates, and a missing file yields
        // nothing.
        if (!File.Exists(file)) yield break;
        string[] lines = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).ToArray();
        // c is -1 when the header lacks the column, and then no row yields. Header "Id*Name*Price"
        // with column "Name" gives c = 1, so row "3*Sword*100" yields "Sword".
        int c = Array.IndexOf(lines[0].Trim().Split('*'), column);
        foreach (string line in lines.Skip(1))
        {
            string[] cells = line.Trim().Split('*');
            // Rows with fewer cells than c + 1 are skipped.
            if (c >= 0 && c < cells.Length) yield return cells[c];
        }
    }

    internal static void Clips(Animation anim, float length, params string[] names)
    {
        foreach (string n in names)
        {
            // Names ending in idle, idles or run, or containing walk, loop for 1 second; names
            // ending in die play once for 1.5 seconds; every other clip plays once for length.
            // "twohands_die" gives 1.5 once, "leftwalk_shoot" a 1 second loop.
            bool loop = n.EndsWith("idle") || n.EndsWith("idles") || n.EndsWith("run") || n.Contains("walk");
            var clip = new AnimationClip { name = n, length = loop ? 1f : n.EndsWith("die") ? 1.5f : length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };
            anim.AddClip(clip, n);
        }
    }

    // An Inspector TextAsset (AnimationEventSetting._eventData).
    static TextAsset Text(string name, string text)
    {
        var asset = new TextAsset { name = name };
        // The text goes in as UTF-8 bytes, set on the bytes property through reflection.
        typeof(TextAsset).GetProperty("bytes").SetValue(asset, Encoding.UTF8.GetBytes(text));
        return asset;
    }

    // A shop list row (BuyItemEvent): Row/Item(UIListItem)/BtnBuy/LblBuy, ImgEqu, ImgOwned, ItemPic, labels.
    static void Row(string name, string buyMethod)
    {
        // Rows are templates under host/Row/ that no Resources.Load asks for.
        GameObject row = Template("Row/" + name);
        var e = row.AddComponent<BuyItemEvent>();
        GameObject item = Scenes.Child(row, "Item");
        item.AddComponent<UIListItem>();
        // The buy button calls buyMethod on this row's BuyItemEvent; its label and handler are the
        // button's children.
        e.btnBuy = Scenes.Button(item, "BtnBuy", e, buyMethod);
        e.LblBuy = Scenes.Label(e.btnBuy.gameObject, "LblBuy");
        e.btnTextHandler = Scenes.Texts(e.LblBuy);
        // The equipped and owned marks start hidden and invoke nothing.
        e.eq = Scenes.Button(item, "ImgEqu", null, "", false);
        e.own = Scenes.Button(item, "ImgOwned", null, "", false);
        e.ItemPic = Scenes.Button(item, "ItemPic");
        e.ItemPic.gameObject.AddComponent<Renderer>();
        e.ItemName = Scenes.Label(item, "ItemName");
        e.textHandler = Scenes.Texts(e.ItemName);
        foreach (string l in new[] { "ItemDes", "ItemPrice", "LblTitle", "LblCount", "LblMaxCount", "LblDamage", "LblDamageNum", "LblCountLv" })
            typeof(BuyItemEvent).GetField(l).SetValue(e, Scenes.Label(item, l));
        // The coin icon shows by default; the list shows the gem icon for gem prices (BuyProcess pays in gems while it is active).
        foreach (string b in new[] { "ImgMoney", "ImgStone", "ImgNew", "ImgLock", "bonusPic", "btnSkillMax" })
            typeof(BuyItemEvent).GetField(b).SetValue(e, Scenes.Button(item, b, null, "", b == "ImgMoney" || b == "bonusPic"));
        e.UpgradeShine = Scenes.Child(item, "UpgradeShine", false);
        e.notice = Scenes.Child(item, "notice", false);
        // Done fills placeholders before the row is stored, so every shop list clones a complete
        // row.
        Rows[name] = Done(row);
    }

    static GameObject BloodBar(string kind)
    {
        GameObject bar = Template("BloodBar" + kind);
        var ez = bar.AddComponent<EZBloodBar>();
        // The fill transform is a child with its own Renderer.
        ez.fill = Scenes.Child(bar, "fill").transform;
        ez.fill.gameObject.AddComponent<Renderer>();
        return Done(bar);
    }

    // A level map: the door children, a crate (BoxBroke) and a chest (Baoxiangopen) under a prop holder with a SoundEffect.
    static void Map(string path)
    {
        GameObject map = Prefab(path);
        // gate is the last path segment, and the "W" after it keeps gate S1G1 from matching
        // S1G10W45; gate S1G8 gets S1G8W23, S1G8W67 and S1G8W78.
        string gate = path.Substring(path.LastIndexOf('/') + 1);
        foreach (string door in Doors.Where(d => d.StartsWith(gate + "W")))
            Scenes.Child(map, door).AddComponent<DoorInScene>();
        GameObject props = Scenes.Child(map, "Props");
        props.AddComponent<SoundEffect>();   // the crate's grandparent
        // The crate and chest body each get a trigger BoxCollider, at (4, 0, 4) and (-4, 0, 4)
        // under Props.
        Prop<BoxBroke>(props, "xiangzi", new Vector3(4, 0, 4)).gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Prop<Baoxiangopen>(props, "baoxiang", new Vector3(-4, 0, 4)).gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // A tower (TowerManager): a solid body that the player's sword charges; its third charge releases towerSkill3.
        GameObject tower = Scenes.Child(props, "Tower");
        tower.transform.localPosition = new Vector3(0, 0, 8);
        // A CharacterController and a solid, non-trigger BoxCollider on the tower.
        tower.AddComponent<CharacterController>();
        tower.AddComponent<BoxCollider>();
        var tm = tower.AddComponent<TowerManager>();
        // The three charge clips play once for 1 second each.
        Clips(tm.animationTarget = tower.AddComponent<Animation>(), 1f, "Charge1_attack", "Charge2_attack", "Charge3_attack");
        // towerSkill3 is a template named under the map's path, made once per map.
        GameObject skill3 = Template(path + "/towerSkill3");
        // A solid hit volume, as the player's sword; a released skill (tag SkillBullt) hurts outside the attack window.
        GameObject skillSword = Scenes.Child(skill3, "Sword");
        // Tagged SkillBullt, the tag the existing comment above refers to.
        skillSword.tag = "SkillBullt";
        skillSword.AddComponent<Sword>();
        skillSword.AddComponent<BoxCollider>();
        tm.towerSkill3 = Done(skill3);
        // A camera zone (CameraController): leaving it turns the camera.
        GameObject zone = Scenes.Child(map, "CameraZone");
        zone.AddComponent<BoxCollider>().isTrigger = true;
        // Leaving this trigger zone uses an angle of 90.
        zone.AddComponent<CameraController>()._angle = 90;
        // Done runs last so the door, prop, tower and zone components get their placeholders too.
        Done(map);
    }
    static T Prop<T>(GameObject props, string name, Vector3 at) where T : MonoBehaviour
    {
        GameObject holder = Scenes.Child(props, name);
        // The holder takes the position and the body child holds the component and its animation.
        holder.transform.localPosition = at;
        GameObject body = Scenes.Child(holder, name + "_body");
        T prop = body.AddComponent<T>();
        var anim = body.AddComponent<Animation>();
        // One clip named "Take 001", played once for 1.88 seconds.
        Clips(anim, 1.88f, "Take 001");
        // T must declare public instance fields named ttarggt and jinbi; GetField returns null
        // otherwise and SetValue throws.
        typeof(T).GetField("ttarggt").SetValue(prop, anim);
        typeof(T).GetField("jinbi").SetValue(prop, Coins);
        return prop;
    }

    // A player: PlayerLogicManager, AnimationController, CharacterController; a model child with the clips and
    // their events; a renderer tagged OnHurt; the weapon hit volume; the battle pads and the bullet.
    static void Player(string path)
    {
        GameObject p = Prefab(path);
        p.tag = "Player";
        p.AddComponent<CharacterController>();
        var plm = p.AddComponent<PlayerLogicManager>();
        var ac = p.AddComponent<AnimationController>();
        GameObject model = Scenes.Child(p, "model");
        var anim = ac.animationTarget = model.AddComponent<Animation>();
        string[] clips = PlayerClips.Split(' ');
        // Attack clips play once for 0.6 seconds; idles, runs and walking shots loop for 1 second
        // and deaths last 1.5.
        Clips(anim, 0.6f, clips);
        var events = new StringBuilder();
        // Only attack clips that are not back or over clips get events: "attack1" and
        // "longblade_charge_attack1" qualify, "attack_1_back" and "sword_devil_attackover" do not.
        foreach (string c in clips.Where(c => c.Contains("attack") && !c.Contains("back") && !c.Contains("over")))
            events.Append(c + " 3 StartAttack 0\n" + c + " 14 StopAttack 0\n");
        model.AddComponent<AnimationEventSetting>()._eventData = Text(path + "_events", events.ToString());
        // The body renderer's object is tagged OnHurt.
        Scenes.Child(model, "body").AddComponent<Renderer>().gameObject.tag = "OnHurt";
        GameObject sword = Scenes.Child(p, "Sword");
        sword.AddComponent<Sword>();
        sword.AddComponent<BoxCollider>();   // a solid hit volume: the enemies take it in OnCollisionEnter
        // The sword is on EnemyStatic.NONE_ATTACK_LAYER, as the enemies' blades are.
        sword.layer = EnemyStatic.NONE_ATTACK_LAYER;
        plm.moveJoyLeft = Scenes.Child(p, "moveJoyLeft");
        plm.moveJoystick = plm.moveJoyLeft.AddComponent<MoveJoystick>();

        // Through the pad cache the three players get the same pads: the attack pad without a
        // cooldown, the shoot pad with GunCD and four skill pads with SkillCD.
        plm.attackPad = Pad("rightPad11", null);
        plm.shootPad = Pad("skillpad31", typeof(GunCD));
        plm.skillPads = new[] { Pad("skillpad11", typeof(SkillCD)), Pad("skillpad21", typeof(SkillCD)), Pad("skillpad41", typeof(SkillCD)), Pad("skillpad51", typeof(SkillCD)) };
        GameObject bullet = Template(path + "/bullet");
        bullet.AddComponent<Bullt>();
        GameObject hit = Scenes.Child(bullet, "Sword");
        hit.tag = "Bullt";
        hit.AddComponent<Sword>();
        hit.AddComponent<BoxCollider>();
        // Each player has its own bullet template with a Sword child tagged Bullt.
        plm.bulletPrefab = Done(bullet);
        // Done runs after the pads and bullet are set, so their fields are not filled with
        // placeholders.
        Done(p);
    }
    static GameObject Pad(string name, Type cd)
    {
        GameObject pad;
        // The first call for a name decides its cooldown type; later calls get the cached pad
        // whatever type they pass.
        if (pads.TryGetValue(name, out pad)) return pad;
        // The pad is cached before Done runs on it.
        pads[name] = pad = Template("Pad/" + name);
        pad.AddComponent<UIButton>();
        if (cd != null)
        {
            GameObject mask = Scenes.Child(pad, "cd");
            mask.AddComponent<BoxCollider>();
            mask.AddComponent(cd);
        }
        return Done(pad);
    }

    // An enemy Enemy/<kind>: its AI, NavMeshAgent, CharacterController, the model with the clips and their
    // events, an OnHurt renderer, bloodBarPos, blade and bladeleft (WeaponBase), _offset, the coin drop, and
    // each skill prefab of its AI (a Sword child, plus the hazard component the AI relies on).
    static void Enemy(string kind)
    {
        Type ai = kind == "skeleton" ? typeof(EnemySkeleton)
            : typeof(EnemyController).Assembly.GetType(char.ToUpper(kind[0]) + kind.Substring(1) + "Action", false, true);
        // With no matching type the enemy is logged and skipped, so it has no prefab.
        if (ai == null) { Debug.LogError("host: no AI class for enemy " + kind); return; }
        GameObject e = Prefab("Enemy/" + kind);
        e.tag = "Enemy";
        e.layer = EnemyStatic.ENEMY_LAYER;
        e.AddComponent<NavMeshAgent>();
        e.AddComponent<CharacterController>();
        // The cast requires the AI type to derive from EnemyController.
        var ec = (EnemyController)e.AddComponent(ai);
        e.AddComponent<SoundEffect>();
        GameObject model = Scenes.Child(e, "model");
        var anim = ec._animationTarget = model.AddComponent<Animation>();
        // Every enemy gets every EnemyClips name: loops for idle and run, 1.5 seconds for die and
        // 1 second once for the rest.
        Clips(anim, 1f, EnemyClips.Split(' '));
        model.AddComponent<AnimationEventSetting>()._eventData = Text(kind + "_events",
            "attack 9 StartAttack 0\nattack 21 StopAttack 0\nattackk 9 StartAttack 0\nattackk 21 StopAttack 0\nskill3_01 15 StartSkill binglongshouskill3_01\n");
        Scenes.Child(model, "body").AddComponent<Renderer>().gameObject.tag = "OnHurt";
        if (kind == "bingyichong")
        {
            Scenes.Child(e, "bingyichong");
            // The bomb leaves the hand and flies forward and down to the ground.
            Transform hand = ((BingyichongAction)ec).spwanBomb = Scenes.Child(e, "spwanBomb").transform;
            // The bomb hand is 1.5 up.
            hand.localPosition = new Vector3(0, 1.5f, 0);
        }
        // The blood bar anchor is 2.5 up.
        Scenes.Child(e, "bloodBarPos").transform.localPosition = new Vector3(0, 2.5f, 0);
        foreach (string blade in new[] { "blade", "bladeleft" })
        {
            GameObject b = Scenes.Child(e, blade);
            b.AddComponent<WeaponBase>();
            // Each blade is a trigger WeaponBase on EnemyStatic.NONE_ATTACK_LAYER.
            b.AddComponent<BoxCollider>().isTrigger = true;
            b.layer = EnemyStatic.NONE_ATTACK_LAYER;
        }
        ec._offset = Scenes.Child(e, "offset").transform;
        // _offset is 1 ahead along z.
        ec._offset.localPosition = new Vector3(0, 0, 1);
        GameObject coin = Template("Enemy/" + kind + "/drop");
        coin.AddComponent<BoxCollider>().isTrigger = true;   // picked up as DropMoney is; first, as the collider that contacts find
        // The drop is a template per kind, with a trigger collider, a CharacterController, and an
        // AutoDrop pointing at its DropObject.
        coin.AddComponent<CharacterController>();
        coin.AddComponent<AutoDrop>().tt = coin.AddComponent<DropObject>();
        ec._dropPrefab = coin;

        // DeclaredOnly: only GameObject fields declared on the AI type itself get skills, not
        // those inherited from EnemyController.
        foreach (FieldInfo f in ai.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(f => f.FieldType == typeof(GameObject)))
            f.SetValue(ec, f.Name == "duyeshou" ? Resources.Load("Enemy/duyeshou") : Skill(kind, f.Name, e));
        // Done runs after the skills are set, so their fields are not replaced by blanks.
        Done(e);
    }

    static GameObject Skill(string kind, string field, GameObject owner)
    {
        // The binglongshou shows and hides its skill effects itself: they are its own children, not shared prefabs.
        GameObject s = kind == "binglongshou" ? Scenes.Child(owner, field) : Template("Enemy/" + kind + "/" + field);
        // Every skill hit volume is a Sword child with a trigger BoxCollider.
        GameObject hit = Scenes.Child(s, "Sword");
        hit.AddComponent<Sword>();
        hit.AddComponent<BoxCollider>().isTrigger = true;
        // Only these field names get an extra hazard component; any other skill is just its Sword
        // child.
        switch (field)
        {
            case "zadi": s.AddComponent<HuangyuanjusheZaDi>(); break;
            case "zhuizongqiu": s.AddComponent<Heisezhuizongqiu>(); break;
            case "bingdongshouhujushouZADI": s.AddComponent<Bingdongshouhujushouzadi>(); break;
            case "huoyanpenquan": s.AddComponent<duyeshouhuoyanpenquan>(); break;
            case "bomb":
            case "bombBoss":
                s.AddComponent<CharacterController>();
                GameObject luodi = Template("Enemy/" + kind + "/" + field + "Luodi");
                luodi.AddComponent<BingyichongBombLuodi>();
                // The landing template is made per kind and field, named with a Luodi suffix, and
                // stored in the bomb's bombLuodi.
                s.AddComponent<BingyichongBomb>().bombLuodi = luodi;
                break;
        }
        return Done(s);
    }
}
