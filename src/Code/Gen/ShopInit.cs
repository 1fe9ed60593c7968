/*
 * Drives the shop screen. It passes purchases, currency and equip choices to ShopData, shows the
 * resulting balances on MoneyBar, and updates the preview player so it shows the chosen weapon,
 * gun or skin. Other code reaches the single instance through the static Instance accessor, which
 * finds the scene object named "ShopUI". A selection is saved through ShopData first; then
 * ReSetPlayerModel or ReSetPlayerGunModel hides everything and shows the chosen item, loading it
 * from Resources if it is not already a child of the hand. Try-on goes TryShowTip, then TryOn,
 * then HideTryTip; the PlayerPrefs value "SelectedTab" chooses weapon (0), gun (1) or suit (3).
 */
using UnityEngine;

public class ShopInit : MonoBehaviour {
   
    public MoneyBar Money;
    public SpriteText Level;
    /// <summary>
    /// Cached instance shared by the static accessors; OnDestroy clears it so the next access
    /// searches the scene again.
    /// </summary>
    static ShopInit shop;
    public ShowPlayerManage PlayerManager;
    public Material Skin;
    public AudioSource SoundWeapnOn;
    public AudioSource SoundGunOn;
    public AudioSource SoundAccessoryOn;
    public AudioSource SoundBank;
    public AudioSource SoundBuy;
    public AudioSource SoundTap;
    public AudioSource SoundShopTap;
    public AudioSource SoundBoost;
    public AudioSource SoundCrystalOn;
    /// <summary>
    /// A value of 0 means "not loaded yet", so the UserLevel and MaxGate getters query ShopData
    /// again while the stored value is 0.
    /// </summary>
    int _userLevel;
    int _maxGate;
    /// <summary>
    /// SetNewWeaponInHand and SetNewGunInHand set these to the type and name of the item they last
    /// showed; GetWeaponInResource sets _leftHandW when it loads a left-hand model.
    /// </summary>
    int _beforeWeaponType;
    string _handW;
    string _leftHandW;
    string _handG;
    string _leftHandG;
    int _beforeGunType;
    public GameObject UpBoost;
    public UIButton TryTip;
    /// <summary>
    /// True while a try-on texture is on the shared Skin material; SuitOff uses it to put the owned
    /// skin back.
    /// </summary>
    bool IsTrySuit;
    /// <summary>
    /// Item whose tip TryShowTip showed last; TryOn previews this item.
    /// </summary>
    BuyItemEvent TryItem;
   
   
    /// <summary>
    /// Resolves the instance lazily. If no object named "ShopUI" exists, GameObject.Find returns
    /// null and the GetComponent call throws.
    /// </summary>
    public static ShopInit Instance {
		get {
            GetShopObject();
            return shop;
		}
	}

    /// <summary>
    /// StartupGameCenter component on the same GameObject as the shop.
    /// </summary>
    public static StartupGameCenter GameCenter
    {
        get
        {
            GetShopObject();
            return shop.GetComponent<StartupGameCenter>();
        }
    }

    /// <summary>
    /// Double-checked lookup: the outer test skips the lock once the instance is cached, and the
    /// inner test stops a second lookup if another caller got there first.
    /// </summary>
    static void GetShopObject() {
        if (shop == null)
        {
            lock (typeof(ShopInit))
            {
                if (shop == null)
                {
                    shop = ShopInit.GetShopUI();
                }
            }
        }
    }
    /// <summary>
    /// Example: if ShopData reports level 0, the getter queries ShopData on every read, because 0
    /// looks the same as "not loaded".
    /// </summary>
    public int UserLevel {
        get {
            if (_userLevel == 0)
            {  _userLevel = ShopData.Instance.GetLevel();        }
            return _userLevel;
        }
        set {
            _userLevel = value;
        }
    }

    public int MaxGate
    {
        get {
            if (_maxGate == 0)
            { _maxGate = ShopData.Instance.GetMaxGate(); }
            return _maxGate ;
        }
        set {
            _maxGate = value;
        }
    }


    /// <summary>
    /// Clearing the static reference stops Instance from returning a destroyed component after the
    /// scene reloads. UnloadUnusedAssets frees Resources loads that nothing references any more,
    /// such as skin textures that were replaced.
    /// </summary>
    void OnDestroy()
    {
        shop = null;
        Resources.UnloadUnusedAssets();
    }
	// Use this for initialization
	void Start () {
        // Unpauses time in case the game was paused when this scene opened.
        if (Time.timeScale == 0)
            {Time.timeScale = 1;}
        MaxGate = ShopData.Instance.GetMaxGate();
        UserLevel = ShopData.Instance.GetLevel();
        // Pads the level to three digits: 7 becomes "007", 42 becomes "042", and 150 or more is
        // shown unchanged.
        if (UserLevel < 10)
            { Level.Text = "00" + UserLevel; }
        else if (UserLevel < 100)
            { Level.Text = "0" + UserLevel; }
        else{ Level.Text = UserLevel.ToString(); }
        DefaultSuit();
        // Asks for an interstitial ad now so it is loaded before it is needed.
        AdEventHandler.Instance.RequestInterstitial();
	}
	
    /// <summary>
    /// Loads "Skin/&lt;n&gt;", where n is the skin number ShopData has equipped. The texture goes
    /// onto the shared material, so every renderer that uses Skin changes at once.
    /// </summary>
    void DefaultSuit()
    {
        Skin.mainTexture = Resources.Load("Skin/" + GetSkinOnBody()) as Texture ;
    }
   

    public static ShopInit GetShopUI()
    {
        return (GameObject.Find("ShopUI") ).GetComponent<ShopInit>();
    }

    public void SuitOff(){
        if (IsTrySuit)
        {
            DefaultSuit();
            IsTrySuit = false;
        }
    }

	/// <summary>
	/// ShopData sets s through the out parameter. On success s is shown as the new gem balance. On
	/// failure the tip gets unitprice - s; for example, price 30 with s of 12 shows 18.
	/// </summary>
	public bool ConsumeStone(int unitprice){
        int s =0;

        if (ShopData.Instance.ConsumeStone(unitprice, out s, false))
        {
            Money.SetStoneNum(s.ToString());
            return true;
        }
        else
        {
            ClickOnMe.Instance.TipShow("GEM", unitprice - s);
            return false;
        }
	}

	/// <summary>
	/// Works like ConsumeStone, but for coins and the coin display.
	/// </summary>
	public bool ConsumeCoin(int unitprice){
        int s = 0;
        if (ShopData.Instance.ConsumeCoin(unitprice, out s, false))
        {
            Money.SetCoinNum(s.ToString());
            return true;
        }
        else
        {
            ClickOnMe.Instance.TipShow("COIN", unitprice - s);
            return false; 
        }
	}

	/// <summary>
	/// ShopData returns the new gem total, and the bar shows that total rather than the amount
	/// bought.
	/// </summary>
	public void BuyStone(int unitprice){
        Money.SetStoneNum(ShopData.Instance.BuyStone(unitprice, false).ToString());
	}

	public void BuyCoin(int unitprice){
        Money.SetCoinNum(ShopData.Instance.BuyCoin(unitprice, false).ToString());
    }

    /// <summary>
    /// Records the purchase first, then checks the matching achievement so the new item counts
    /// toward it.
    /// </summary>
    internal void BuyCrystal(string wid)
    {
        ShopData.Instance.BuyCrystal(wid);
        ShopData.Instance.AchievementAccesorryExpert();
    }

    internal void BuySkin(string wid)
    {
        ShopData.Instance.BuySkin(wid);
    }
    internal void BuyGun(string wid)
    {
        ShopData.Instance.BuyGun(wid);
        ShopData.Instance.AchievementGunExpert();
    }

    internal void BuyWeapon(string wid)
    {
        ShopData.Instance.BuyWeapon(wid);
        ShopData.Instance.AchievementWeaponExpert();
    }

    /// <summary>
    /// Reads the saved weapon type and name and rebuilds the preview from them; HideTryTip uses
    /// this to undo a weapon try-on.
    /// </summary>
    public void ShowWeaponInHand()
    {
		string weaponName = string.Empty;
        int weaponType = ShopData.Instance.GetWeaponTypeInHand(out weaponName);
        ReSetPlayerModel(weaponType, weaponName);
    }

    public void ShowGunInHand()
    {
        string gunName = string.Empty;
        int gunType = ShopData.Instance.GetGunTypeInHand(out gunName);
        ReSetPlayerGunModel(gunType, gunName);

    }

    /// <summary>
    /// Applies the saved gun to every model without hiding the others or moving them, unlike
    /// ReSetPlayerGunModel.
    /// </summary>
    public void SetMyGunOnShoulder()
    {
        string gunName = string.Empty;
        int gunType = ShopData.Instance.GetGunTypeInHand(out gunName);
        SetAllGuns(gunType, gunName);
    }

    public int GetWeaponInHand(){ return ShopData.Instance.GetWeaponInHand(); }

    public int GetGunInHand(){ return ShopData.Instance.GetGunInHand(); }

    public int GetSkinOnBody(){ return ShopData.Instance.GetSkinOnBody(); }

    public void SetWeaponInHand(string wid){ ShopData.Instance.SetWeaponInHand(wid); }
    
    /// <summary>
    /// Hides both weapons and guns first, so only the newly chosen item is left active.
    /// </summary>
    public void ReSetPlayerModel(int weaponType,string weaponName){
        HideAllWeapons();
        HideGunInHand();
        SetNewWeaponInHand(weaponType, weaponName);
    }
    public void ReSetPlayerGunModel(int gunType, string gunName)
    {
        HideAllWeapons();
        HideGunInHand();
        SetNewGunInHand(gunType, gunName);
    }

    /// <summary>
    /// The type is a 1-based index into Weapons, so gun type 2 uses Weapons[1]. CurrentModel is set
    /// before the null check, so it becomes null when that slot is empty. Moving to z = -520 brings
    /// the model into view; HideGunInHand pushes models back to -1520.
    /// </summary>
    void SetNewGunInHand(int gunType, string gunName)
    {
        ChangeWeapon neww = this.PlayerManager.Weapons[gunType - 1];
        this.PlayerManager.CurrentModel = neww;
        if (neww == null) return;

        SetAllGuns(gunType, gunName);
        neww.transform.localPosition = new Vector3(neww.transform.localPosition.x, neww.transform.localPosition.y, -520);
        neww.ShowGun(gunType);

        _handG = gunName;
        _beforeGunType = gunType;
    }

    /// <summary>
    /// Every model gets the same gun, so switching models later does not show an old gun.
    /// </summary>
    void SetAllGuns(int gunType, string gunName){
        for (int i = 0; i < PlayerManager.Weapons.Length; i++)
        { SetGun( gunType,  gunName, PlayerManager.Weapons[i]); }
    }

    /// <summary>
    /// Turns off the weapon and every child under both hands of every model, including models
    /// loaded earlier from Resources. Positions are not changed.
    /// </summary>
    public void HideAllWeapons()

    {

        for (int i = 0; i < this.PlayerManager.Weapons.Length; i++)
        {
            this.PlayerManager.Weapons[i].WeaponShow(false);
            if (this.PlayerManager.Weapons[i].PlayerHand != null)
            {
                for (int k = 0; k < this.PlayerManager.Weapons[i].PlayerHand.transform.childCount; k++)
                {
                    this.PlayerManager.Weapons[i].PlayerHand.transform.GetChild(k).gameObject.SetActive(false);
                }
            }
            if (this.PlayerManager.Weapons[i].PlayerLeftHand != null)
            {
                for (int k = 0; k < this.PlayerManager.Weapons[i].PlayerLeftHand.transform.childCount; k++)
                {
                    this.PlayerManager.Weapons[i].PlayerLeftHand.transform.GetChild(k).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// First turns off every gun child. "GUN_1" is shown with the built-in DefaultGun object. Any
    /// other gun reuses a child with the same name if one exists, and for gun type 1 also shows the
    /// left-hand copy. If no such child exists, the gun is loaded from Resources.
    /// </summary>
    void SetGun(int gunType, string gunName, ChangeWeapon neww)
    {
        for (int i = 0; i < neww.PlayerGunHand.transform.childCount; i++)
        {
            ResetModel(gunType, neww.PlayerGunHand.transform.GetChild(i).gameObject);
            neww.PlayerGunHand.transform.GetChild(i).gameObject.SetActive(false);
        }
        if (IsDefaultGun(gunName))
        {
            neww.DefaultGun.SetActive(true);
        }
        else
        {
            Transform wNode = neww.PlayerGunHand.transform.FindChild(gunName);
            if (wNode != null)
            {
                wNode.gameObject.SetActive(true);
                if (gunType == 1 && neww.PlayerGunLeftHand != null)
                {
                    neww.PlayerGunLeftHand.transform.FindChild(gunName).gameObject.SetActive(true);
                }
            }
            else
            {
                GetGunInResource(gunType, gunName, neww);
            }
        }
    }

    /// <summary>
    /// Sends every model back to z = -1520 and turns off its default gun and all gun children under
    /// both hands.
    /// </summary>
    public void HideGunInHand()
    {
        for (int i = 0; i < PlayerManager.Weapons.Length; i++)
        {
            ChangeWeapon neww = this.PlayerManager.Weapons[i];
            neww.transform.localPosition = new Vector3(neww.transform.localPosition.x, neww.transform.localPosition.y, -1520);
            neww.DefaultGun.SetActive(false);
            for (int k = 0; k < neww.PlayerGunHand.transform.childCount; k++)
            {
                neww.PlayerGunHand.transform.GetChild(k).gameObject.SetActive(false);
            }
            if (neww.PlayerGunLeftHand != null && neww.PlayerGunLeftHand.transform.childCount > 0)
            {
                for (int p = 0; p < neww.PlayerGunLeftHand.transform.childCount; p++)
                {
                    Transform q = neww.PlayerGunLeftHand.transform.GetChild(p);
                    if (q != null)
                    {
                        q.gameObject.SetActive(false);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Like SetNewGunInHand, but for melee weapons. Type 3 also shows a left-hand copy, and
    /// neww.Weapon is pointed at the object now shown.
    /// </summary>
    void SetNewWeaponInHand(int weaponType, string weaponName)
    {
        ChangeWeapon neww = this.PlayerManager.Weapons[weaponType - 1];
        this.PlayerManager.CurrentModel = neww;

        if (neww == null) return;

        neww.gameObject.SetActive(true);

        // Loaded models are renamed to weaponName, so after the first load this lookup finds them
        // and they are not loaded again.
        Transform wNode = neww.PlayerHand.transform.FindChild(weaponName);
        if (wNode != null)
        {
            wNode.gameObject.SetActive(true);            
            if (weaponType ==3 && neww.PlayerLeftHand != null)
            {
                neww.PlayerLeftHand.transform.FindChild(weaponName).gameObject.SetActive(true);
            }
            neww.Weapon = wNode.gameObject;
        }
        else
        {
            GetWeaponInResource(weaponName, neww);
        }
        neww.transform.localPosition = new  Vector3 (neww.transform.localPosition.x, neww.transform.localPosition.y, -520);
        neww.ShowPlayer();
        _handW = weaponName;
        _beforeWeaponType = weaponType;
    }

    /// <summary>
    /// Loads "Weapon/&lt;name&gt;" and places it under PlayerHand with zero position, identity
    /// rotation and unit scale so it sits at the hand's anchor. If the model has a left hand, an
    /// optional "&lt;name&gt;_left" model is attached the same way.
    /// </summary>
    void GetWeaponInResource(string weaponName, ChangeWeapon neww)
    {
        GameObject wModel = Instantiate(Resources.Load("Weapon/" + weaponName)) as GameObject;
        if (wModel != null)
        {
            neww.WeaponShow(false);
            wModel.transform.parent = neww.PlayerHand.transform;
            wModel.transform.localPosition = Vector3.zero;
            wModel.transform.localRotation = Quaternion.identity;
            wModel.transform.localScale = new Vector3(1, 1, 1);
            wModel.name = weaponName;
            neww.Weapon = wModel;
            if (neww.PlayerLeftHand != null)
            {
                Object wLResource = Resources.Load("Weapon/" + weaponName +"_left");
                GameObject wLModel = wLResource != null ? Instantiate(wLResource) as GameObject : null;
                if (wLModel != null)
                {
                    wLModel.transform.parent = neww.PlayerLeftHand.transform;
                    wLModel.transform.localPosition = Vector3.zero;
                    wLModel.transform.localRotation = Quaternion.identity;
                    wLModel.transform.localScale = new Vector3(1, 1, 1);
                    wLModel.name = weaponName;
                    _leftHandW = "Left " + weaponName;
                }
            }
        }

    }

    /// <summary>
    /// Gun version of GetWeaponInResource. It loads "Gun/&lt;name&gt;" and hides DefaultGun. Only
    /// gun type 1 also loads a "&lt;name&gt;_left" model for the left hand.
    /// </summary>
    void GetGunInResource(int gunType, string gunName, ChangeWeapon neww)
    {
        GameObject wModel = Instantiate(Resources.Load("Gun/" + gunName)) as GameObject;
        if (wModel != null)
        {
            neww.DefaultGun.SetActive(false);
            wModel.transform.parent = neww.PlayerGunHand.transform;
            wModel.transform.localPosition = Vector3.zero;
            wModel.transform.localRotation = Quaternion.identity;
            wModel.transform.localScale = new Vector3(1, 1, 1);
            ResetModel(gunType, wModel);
            wModel.name = gunName;
            if (gunType == 1 && neww.PlayerGunLeftHand != null)
            {
                
                GameObject wLModel = Instantiate(Resources.Load("Gun/" + gunName + "_left")) as GameObject;
                if (wLModel != null)
                {
                    wLModel.transform.parent = neww.PlayerGunLeftHand.transform;
                    wLModel.transform.localPosition = Vector3.zero;
                    wLModel.transform.localRotation = Quaternion.identity;
                    wLModel.transform.localScale = new Vector3(1, 1, 1);
                    wLModel.name = gunName;
                }
            }

        }
    }

    static void ResetModel(int gunType, GameObject wmodel)
    {
    }

    /// <summary>
    /// Does more than HideAllWeapons: it also moves each model back, stops its animation and
    /// deactivates the whole model object.
    /// </summary>
    void HideWeaponInHand(){
        for (int i = 0; i < PlayerManager.Weapons.Length; i++)
        {
            ChangeWeapon neww = PlayerManager.Weapons[i];
            neww.transform.localPosition = new Vector3(neww.transform.localPosition.x, neww.transform.localPosition.y, -1520);
            neww.WeaponShow(false);
          
            for (int k = 0; k < neww.PlayerHand.transform.childCount; k++)
            {
                neww.PlayerHand.transform.GetChild(k).gameObject.SetActive(false);
            }
            if (neww.PlayerLeftHand != null)
            {
                for (int p = 0; p < neww.PlayerLeftHand.transform.childCount; p++)
                {
                    neww.PlayerLeftHand.transform.GetChild(p).gameObject.SetActive(false);
                }
            }
            neww.Player.animation.Stop();
            neww.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// These three ids are the built-in default weapons.
    /// </summary>
    public static bool IsDefaultWeapon(string wname)
    {
        return wname == "WEAPON_1" || wname == "WEAPON_2" || wname == "WEAPON_3";
    }

    public static bool IsDefaultGun(string wname)
    {
        return wname == "GUN_1";
    }

    /// <summary>
    /// w is the id that ShopData saves; n and t are the model name and type used to rebuild the
    /// preview.
    /// </summary>
    public void SetWeaponInHand(string w, string n, int t)
    {
        ShopData.Instance.SetWeaponInHand(w);
        ReSetPlayerModel(t, n);
    }

    public void SetGunInHand(string gunid ,string gunName,int gunType)
    {
        ShopData.Instance.SetGunInHand(gunid);
        ReSetPlayerGunModel(gunType, gunName);
    }

    public void SetCrystalInHand(string w)
    {
        ShopData.Instance.SetCrystalInHand(w);
    }

    public void BuyOnceHealthBar()
    {
        ShopData.Instance.AddOnceHealthBar(1);
    } 


    public int GetHealthBarNum()
    {
        return ShopData.Instance.GetHealthBarNum();
    }

    public bool BuyPowerup(string pw)
    {
        return ShopData.Instance.BuyPowerup(pw);
    }

    /// <summary>
    /// For "4", "6" and "5", finds the boost object PlusHP, PlusSP or PlusDP, creating it from
    /// UpBoost at a fixed position if it is missing. It then raises that object's AutoHp.Max by 50,
    /// 20 or 50 and links it to the matching PlayerInfo bar. Calling "4" twice creates PlusHP once
    /// and raises its Max by 100 in total. Any other key only plays the sound and calls ShopData.
    /// </summary>
    public void UpPower(string pw)
    {
        SoundBoost.Play();
        ShopData.Instance.UpPower(pw);
        PlayerInfo ifo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();

        switch (pw) {
            case "4":
                GameObject mypluse = GameObject.Find("PlusHP");
                if (!mypluse)
                 {
                 mypluse = Instantiate(UpBoost, new Vector3(-416f, -119f, 0f) ,Quaternion.identity) as GameObject;
                 mypluse.name = "PlusHP";
                 }
                AutoHp ae = mypluse.GetComponent<AutoHp>();
                ae.Max += 50;
                ae.Bar = ifo.Hp;
                break;
            case "6":
                mypluse = GameObject.Find("PlusSP");
                if (!mypluse)
                 {
                 mypluse = Instantiate(UpBoost, new Vector3(-416f, -119f, 0f), Quaternion.identity) as GameObject;
                 mypluse.name = "PlusSP";
                 }
                 ae = mypluse.GetComponent<AutoHp>();
                 ae.Max += 20;
                 ae.Bar = ifo.Sp;
                break;
            case "5":
                mypluse = GameObject.Find("PlusDP");
                if (!mypluse)
                {
                 mypluse = Instantiate(UpBoost, new Vector3(-416f, -119f, 0f), Quaternion.identity) as GameObject;
                 mypluse.name = "PlusDP";
                 }
                 ae = mypluse.GetComponent<AutoHp>();
                 ae.Max += 50;
                 ae.Bar = ifo.Damage;
                break;

   
        }
    }


    /// <summary>
    /// Only records the skill; unlike UpgradeSkill, it does not check achievements.
    /// </summary>
    public void BuySkill(string sk)
    {
        ShopData.Instance.BuySkill(sk);
    }

    /// <summary>
    /// Returns the value ShopData gives back, after the skill achievement check has run.
    /// </summary>
    public int UpgradeSkill(string sk)
    {
        int r = ShopData.Instance.UpgradeSkill(sk);
        ShopData.Instance.AchievementSkillExpert();
        return r;
    }

    internal int BuyOnceAccessorySlot()
    {
        return ShopData.Instance.BuyOnceAccessorySlot();
    }

    /// <summary>
    /// Saves the skin and shows it at once. IsTrySuit is left unchanged, so SuitOff will not undo
    /// this.
    /// </summary>
    internal void SetSkin(string chgid)
    {
        ShopData.Instance.SetSkin(chgid);
        Skin.mainTexture = Resources.Load("Skin/" + chgid) as Texture;
    }

    /// <summary>
    /// Acts only while the tip is visible. It restores the saved weapon or gun for the current tab
    /// and then the owned skin if a suit was being tried on.
    /// </summary>
    internal void HideTryTip()
    {
        if (this.TryTip != null && this.TryTip.gameObject.activeSelf)
        {
            this.TryTip.gameObject.SetActive(false);
            switch (PlayerPrefs.GetInt("SelectedTab"))
            {
                case 0:
                    ShowWeaponInHand();
                    break;
                case 1:
                    ShowGunInHand();
                    break;
            }

            SuitOff();
        }
    }
    /// <summary>
    /// btnBuy.data holds the item's type and is cast to int. IndexName is the model name. For the
    /// suit tab, the item's GameObject name is used as the skin path.
    /// </summary>
    public void TryOn()
    {
        if (TryItem != null)
        {
            TryItem.Switch(0);
            switch (PlayerPrefs.GetInt("SelectedTab"))
            {
                case 0:
                    Instance.SoundWeapnOn.Play();
                    ReSetPlayerModel((int)TryItem.btnBuy.data, TryItem.IndexName);
                    break;
                case 1:
                    Instance.SoundGunOn.Play();
                    ReSetPlayerGunModel((int)TryItem.btnBuy.data, TryItem.IndexName);
                    break;
                case 3:
                    Skin.mainTexture = Resources.Load("Skin/" + TryItem.name) as Texture;
                    IsTrySuit = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Stores the item for TryOn and sets the text to "&lt;localized prompt&gt;
    /// &lt;unlockLevel&gt;.". On a tab other than 0, 1 or 3 the old text stays, but the tip is
    /// still shown.
    /// </summary>
    internal void TryShowTip(BuyItemEvent buyitem)
    {
        TryItem = buyitem;
        switch (PlayerPrefs.GetInt("SelectedTab"))
        {
            case 0:
                this.TryTip.transform.Find("TipText").GetComponent<SpriteText>().Text = Language.Get("TRY_TIP_WEAPON") + "  " + buyitem.unlockLevel + ".";
                break;
            case 1:
                this.TryTip.transform.Find("TipText").GetComponent<SpriteText>().Text = Language.Get("TRY_TIP_GUN") + "  " + buyitem.unlockLevel + ".";
                break;
            case 3:
                this.TryTip.transform.Find("TipText").GetComponent<SpriteText>().Text = Language.Get("TRY_TIP_SUIT") + "  " + buyitem.unlockLevel + ".";
                break;

        }
        this.TryTip.gameObject.SetActive(true);
    }
}
