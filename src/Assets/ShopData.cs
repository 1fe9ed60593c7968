/*
 * Acts as the game's single access point to the player save and the static game tables. Table
 * reads go through a TxtToJsonObject whose dictionaries map string keys to JSONObject rows, and
 * the player's own record is the row keyed "1" in PlayerDictionary. Reads pull fields with
 * GetField(...).n for numbers or .str for text. Writes change a row with SetField or add a new
 * row, then call QueryUpdateDoc with the table name so TJO.UpdateFile receives the whole
 * dictionary. Shop purchases, currency, equipment, skills, power-ups, achievements, tutorial
 * flags, floor unlocking and per-wave monster lists all follow this pattern, while experience
 * writes are throttled and flushed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using Random=UnityEngine.Random;

public class ShopData : MonoBehaviour
{
  /// <summary>
  /// Set by the first Awake to run and stays null until then, which is what HasUse reports.
  /// </summary>
  private static ShopData instance;

  /// <summary>
  /// Shared holder of all loaded tables. Every method below dereferences it, so it must be
  /// assigned, by Awake or the Instance getter, before any of them run.
  /// </summary>
  public static TxtToJsonObject TJO = null;

  /// <summary>
  /// Lazily creates a GameObject carrying ShopData. Unity runs Awake inside AddComponent, so
  /// instance is already set when the getter returns. The TJO branch only creates and locates a
  /// TxtToJsonObject if TJO is still unset at that point.
  /// </summary>
  public static ShopData Instance {
    get {
      if (instance == null) {
        new GameObject(typeof(ShopData).Name).AddComponent<ShopData>();
        if (!TJO) {
          new GameObject(typeof(TxtToJsonObject).Name).AddComponent<TxtToJsonObject>();
          GameObject go_dt = GameObject.Find("TxtToJsonObject");
          TJO = go_dt.GetComponent<TxtToJsonObject>();
        }
      }
      return instance;
    }
  }

  /// <summary>
  /// Checks for an existing instance without triggering the lazy creation that Instance performs.
  /// </summary>
  public static bool HasUse {
    get { return instance != null; }
  }

  /// <summary>
  /// The first instance claims the singleton, survives scene loads and builds its TxtToJsonObject.
  /// Any later ShopData destroys only this component and leaves its GameObject in place.
  /// </summary>
  void Awake()
  {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);

      new GameObject(typeof(TxtToJsonObject).Name).AddComponent<TxtToJsonObject>();
      // The new object is found again by name, which equals the type name used when it was
      // created.
      GameObject go_dt = GameObject.Find("TxtToJsonObject");
      TJO = go_dt.GetComponent<TxtToJsonObject>();
      // Must follow the TJO assignment, since GetKilledCount reads the player row from TJO.
      SceneManager.EnemyKillCount = GetKilledCount(); //累计杀怪数量从存档接着数
    } else {
			Destroy(this);
    }
  }

  private float runtime = 0;
  private bool isrun = false;
  /// <summary>
  /// Time.timeSinceLevelLoad of the last experience write made by SetExp; 0 means no time has been
  /// recorded yet.
  /// </summary>
  private float expuptime = 0;
  /// <summary>
  /// Latest positive experience value passed to SetExp. ResetExpBag writes it out even when the
  /// 20-second throttle skipped it.
  /// </summary>
  private int _tmpexp=0;

  /// <summary>
  /// Flushes the cached experience so that a value held back by SetExp's throttle is not lost when
  /// the object goes away.
  /// </summary>
  void OnDestroy()
  {
    SyncBag();
  }

  /// <summary>
  /// Forwards the item ID to Soomla's StoreInventory. The coin and gem balances kept here are not
  /// changed by this call.
  /// </summary>
  public void MoneyPurchase(string itemID)
  {
    Debug.Log("itemId: " + itemID);
    Soomla.Store.StoreInventory.BuyItem(itemID);
  }

  /// <summary>
  /// Maps each tutorial's Name to its IsFirst number. Dictionary.Add throws ArgumentException if
  /// two rows share a Name.
  /// </summary>
  public Dictionary<string, int> GetTutorialList()
  {
    Dictionary<string, int> list = new Dictionary<string, int>();
    foreach (KeyValuePair<string, JSONObject> tutorial in TJO.TutorialDictionary) {
      list.Add(tutorial.Value.GetField("Name").str, tutorial.Value.GetField("IsFirst").n);
    }
    return list;
  }
  /// <summary>
  /// Same mapping as GetAchievementList, but returns only rows whose IsGotIt equals 1.
  /// </summary>
  public List<AchievementData> GetAchievementListReport()
  {
    List<AchievementData> list = new List<AchievementData>();
    foreach (KeyValuePair<string, JSONObject> achievement in TJO.AchievementDictionary) {
      if(achievement.Value.GetField("IsGotIt").n == 1){
        AchievementData sd = new AchievementData();
        sd.ID = achievement.Value.GetField("ID").n;
        sd.Name = achievement.Value.GetField("Name").str;
        sd.Target = achievement.Value.GetField("Target").str;
        sd.Points = achievement.Value.GetField("Points").n;
        sd.IsGotIt = achievement.Value.GetField("IsGotIt").n;
        sd.NowCount = achievement.Value.GetField("NowCount").n;
        sd.TargetCount = achievement.Value.GetField("TargetCount").n;
        sd.Reported = achievement.Value.GetField("Reported").n;
        list.Add(sd);
      }
    }
    return list;
  }
  /// <summary>
  /// Copies every achievement row into AchievementData, whether locked or unlocked.
  /// </summary>
  public List<AchievementData> GetAchievementList()
  {
    List<AchievementData> list = new List<AchievementData>();
    foreach (KeyValuePair<string, JSONObject> achievement in TJO.AchievementDictionary) {
      AchievementData sd = new AchievementData();
      sd.ID = achievement.Value.GetField("ID").n;
      sd.Name = achievement.Value.GetField("Name").str;
      sd.Target = achievement.Value.GetField("Target").str;
      sd.Points = achievement.Value.GetField("Points").n;
      sd.IsGotIt = achievement.Value.GetField("IsGotIt").n;
      sd.NowCount = achievement.Value.GetField("NowCount").n;
      sd.TargetCount = achievement.Value.GetField("TargetCount").n;
      sd.Reported = achievement.Value.GetField("Reported").n;
      list.Add(sd);
    }
    return list;
  }
  /// <summary>
  /// Reads the saved kill total from the player row. Awake seeds SceneManager.EnemyKillCount with
  /// it.
  /// </summary>
  public int GetKilledCount()
  {
    return TJO.PlayerDictionary["1"].GetField("KillCount").n;
  }

  //Achievement
  public void QueryUpdateDoc(string FileName,  Dictionary<string, JSONObject> jdata){
    TJO.UpdateFile(FileName, jdata);
  }
  /// <summary>
  /// Stores the new total, then unlocks achievements 3, 4 and 5 at 1, 100 and 500 kills. Each
  /// threshold is checked on its own, so a total of 150 re-marks both 3 and 4. It persists once per
  /// unlock, even if they were already set.
  /// </summary>
  public void SaveKilledEmeny(int killcount)
  {
    TJO.PlayerDictionary["1"].SetField("KillCount",new JSONObject(killcount));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
    if(killcount>=1)
      AchievementFirstblood();
    if(killcount>=100)
      AchievementImProfessional();
    if(killcount>=500)
      AchievementHeroOfTheLeague();
  }
  /// <summary>
  /// Counts unlocked achievements and unlocks row "1" only when exactly all but one are unlocked.
  /// With 10 rows and 9 unlocked it fires. If all 10 are already unlocked the count is 10, not 9,
  /// and it returns false.
  /// </summary>
  public bool AchievementKingOfHunters()
  {
    int i = 0;
    foreach (KeyValuePair<string, JSONObject> achievement in TJO.AchievementDictionary) {
      if(achievement.Value.GetField("IsGotIt").n == 1)
        i++;
    }
    if(i == TJO.AchievementDictionary.Count-1){
      TJO.AchievementDictionary["1"].SetField("IsGotIt",new JSONObject(1));
      QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
      return true;
    }
    return false;
  }

  /// <summary>
  /// Achievement rows are addressed by fixed keys: "3" here, "4" and "5" in the next two methods.
  /// </summary>
  public void AchievementFirstblood()
  {
    TJO.AchievementDictionary["3"].SetField("IsGotIt",new JSONObject(1));
    QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
  }
  public void AchievementImProfessional()
  {
    TJO.AchievementDictionary["4"].SetField("IsGotIt",new JSONObject(1));
    QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
  }
  public void AchievementHeroOfTheLeague()
  {
    TJO.AchievementDictionary["5"].SetField("IsGotIt",new JSONObject(1));
    QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
  }
  /// <summary>
  /// Stores the number of owned gun rows as progress on achievement "6". It unlocks when that
  /// number equals the size of the gun catalogue, e.g. 8 owned of 8 listed. The row is persisted
  /// twice when it unlocks.
  /// </summary>
  public bool AchievementGunExpert()
  {
    int wgcount = TJO.PlayerGunDictionary.Count;
    TJO.AchievementDictionary["6"].SetField("NowCount",new JSONObject(wgcount));
    QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
    if(wgcount == TJO.GunDictionary.Count){
      TJO.AchievementDictionary["6"].SetField("IsGotIt",new JSONObject(1));
      QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
      return true;
    }
    return false;
  }
  /// <summary>
  /// Same pattern as AchievementGunExpert, comparing owned weapons against the weapon catalogue and
  /// using achievement "7".
  /// </summary>
  public bool AchievementWeaponExpert()
  {
    int wgcount = TJO.PlayerWeaponDictionary.Count;
    TJO.AchievementDictionary["7"].SetField("NowCount",new JSONObject(wgcount));
    QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
    if(wgcount == TJO.WeaponDictionary.Count){
      TJO.AchievementDictionary["7"].SetField("IsGotIt",new JSONObject(1));
      QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
      return true;
    }
    return false;
  }
  /// <summary>
  /// Unlocks achievement "8" with no condition and sets its progress to 20. NextGate calls it when
  /// scene 2 gate 10 is cleared.
  /// </summary>
  public bool AchievementFightToTheEnd()
  {
    TJO.AchievementDictionary["8"].SetField("IsGotIt",new JSONObject(1));
    TJO.AchievementDictionary["8"].SetField("NowCount",new JSONObject(20));
    QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
    return true;
  }
  /// <summary>
  /// Unlocks achievement "9" when every owned skill row has SkillLevel 5. With no owned skills the
  /// count is 0, which equals the empty dictionary's Count, so it also unlocks.
  /// </summary>
  public bool AchievementSkillExpert()
  {
    int i = 0;
    foreach (KeyValuePair<string, JSONObject> skill in TJO.PlayerSkillDictionary) {
      if(skill.Value.GetField("SkillLevel").n == 5)
        i++;
    }
    if(i == TJO.PlayerSkillDictionary.Count){
      TJO.AchievementDictionary["9"].SetField("IsGotIt",new JSONObject(1));
      QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
      return true;
    }
    return false;
  }
  /// <summary>
  /// Progress for achievement "10" is the number of owned crystal rows, equipped or not. It unlocks
  /// when that reaches one less than the accessory catalogue size, e.g. 5 of a 6-row catalogue.
  /// </summary>
  public bool AchievementAccesorryExpert()
  {
    int cryweared = TJO.PlayerCrystalDictionary.Count;
    TJO.AchievementDictionary["10"].SetField("NowCount",new JSONObject(cryweared));
    QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
    if(cryweared == TJO.AccessoryDictionary.Count - 1){
      TJO.AchievementDictionary["10"].SetField("IsGotIt",new JSONObject(1));
      QueryUpdateDoc("Achievement", TJO.AchievementDictionary);
      return true;
    }
    return false;
  }
  /// <summary>
  /// Returns the flag as it was before this call and then clears it, so the first call for a
  /// tutorial name yields true and later calls yield false. Every row with that Name is cleared,
  /// and the table is saved only when the flag was set.
  /// </summary>
  public bool IsFirstOpen(string n)
  {
    bool flag = IsFirst(n);
    //set not first
    if(flag){
      foreach (KeyValuePair<string, JSONObject> tutorial in TJO.TutorialDictionary) {
        if(tutorial.Value.GetField("Name").str == n){
          tutorial.Value.SetField("IsFirst",new JSONObject(0));
        }
      }
      QueryUpdateDoc("Tutorial", TJO.TutorialDictionary);
    }
    return flag;
  }
  /// <summary>
  /// Returns true as soon as any row with the given Name has IsFirst equal to 1; an unknown name
  /// yields false.
  /// </summary>
  public bool IsFirst(string n)
  {
    foreach (KeyValuePair<string, JSONObject> tutorial in TJO.TutorialDictionary) {
      if(tutorial.Value.GetField("Name").str == n){
        if(tutorial.Value.GetField("IsFirst").n == 1)
          return true;
      }
    }
    return false;
  }
  /// <summary>
  /// Uses the scene and gate stored in PlayerPrefs and returns the first matching spawn row. Its
  /// coordinates are stored as text and parsed. With no match it returns Vector3.zero.
  /// </summary>
  public Vector3 GetSpwanPosInMap()
  {
    int sence = PlayerPrefs.GetInt("Scene");
    int gate = PlayerPrefs.GetInt("Gate");
    foreach (KeyValuePair<string, JSONObject> spawn in TJO.PlayerSpawnPositionDictionary) {
      if(spawn.Value.GetField("Scene").n == sence && spawn.Value.GetField("Gate").n == gate ){
        return new Vector3(
          float.Parse(spawn.Value.GetField("PositionX").str),
          float.Parse(spawn.Value.GetField("PositionY").str),
          float.Parse(spawn.Value.GetField("PositionZ").str)
        );
      }
    }
    return Vector3.zero;
  }
  /// <summary>
  /// Same lookup as GetSpwanPosInMap, but the loop does not stop at a match, so when several rows
  /// match the last one's values win. With no match the MapInfo is returned with its defaults.
  /// </summary>
  public MapInfo GetCurrentMapInfo()
  {
    MapInfo minfo = new MapInfo();
    int sence = PlayerPrefs.GetInt("Scene");
    int gate = PlayerPrefs.GetInt("Gate");
    foreach (KeyValuePair<string, JSONObject> spawn in TJO.PlayerSpawnPositionDictionary) {
      if(spawn.Value.GetField("Scene").n == sence && spawn.Value.GetField("Gate").n == gate ){
          minfo.PlayerSpawnPos = new Vector3(
          float.Parse(spawn.Value.GetField("PositionX").str),
          float.Parse(spawn.Value.GetField("PositionY").str),
          float.Parse(spawn.Value.GetField("PositionZ").str)
        );
          minfo.MapPos = new Vector3(
          float.Parse(spawn.Value.GetField("MapPositionX").str),
          float.Parse(spawn.Value.GetField("MapPositionY").str),
          float.Parse(spawn.Value.GetField("MapPositionZ").str)
        );
        minfo.Name = spawn.Value.GetField("Map").str;
      }
    }
    return minfo;
  }
  /// <summary>
  /// Combines base stats with saved bonuses. HP is the level's BloodValue plus AddHealthValue, plus
  /// Value1 of each equipped crystal with ID 1 to 3, plus the skin bonus. SP is 200 plus
  /// AddEnergyValue, plus equipped crystals 4 and 5, plus the skin bonus. Damage is 50 plus the
  /// base damage of the weapon row chosen by GetRealInHand, plus AddPowerValue.
  /// </summary>
  public PlayerData GetPlayerInfo()
  {
    PlayerData pd = new PlayerData();
    pd.Level = ShopData.Instance.GetLevel();
    pd.HP = GetHealthValue(pd.Level);

    pd.Damage = GetPowerValue()  + GetWeaponBaseDamage();
    pd.UpgradEXP = GetUpgradeExp(pd.Level);

    JSONObject player = TJO.PlayerDictionary["1"];
    pd.HP = pd.HP + player.GetField("AddHealthValue").n;
    pd.EXP = player.GetField("Exp").n;
    pd.SP = GetEnergyValue() + player.GetField("AddEnergyValue").n;
    pd.Damage = pd.Damage + player.GetField("AddPowerValue").n;
    pd.SkinID = player.GetField("EquippedSkin").n;

    // Only crystals flagged Equipped count; crystal IDs other than 1 to 5 add nothing.
    List<CrystalData> cdl = GetMyCrystalList().Where(c => c.Equipped == 1).ToList();
    foreach (CrystalData cd in cdl) {
      if(cd.CrystalID == 1 || cd.CrystalID == 2 || cd.CrystalID == 3){
        pd.HP += TJO.AccessoryDictionary[cd.CrystalID.ToString()].GetField("Value1").n;
      }
      if(cd.CrystalID == 4 || cd.CrystalID == 5){
        pd.SP += TJO.AccessoryDictionary[cd.CrystalID.ToString()].GetField("Value1").n;
      }
    }

    // Skin IDs 12 to 16 carry fixed bonuses. For example, skin 14 adds 1000 HP and 200 SP, while
    // any other skin adds nothing.
    switch (pd.SkinID) {
    case 12:
      pd.HP = pd.HP + 400;
      pd.SP = pd.SP + 100;
      break;
    case 13:
      pd.HP = pd.HP + 420;
      pd.SP = pd.SP + 120;
      break;
    case 14:
      pd.HP = pd.HP + 1000;
      pd.SP = pd.SP + 200;
      break;
    case 15:
      pd.HP = pd.HP + 800;
      pd.SP = pd.SP + 250;
      break;
    case 16:
      pd.HP = pd.HP + 1500;
      pd.SP = pd.SP + 300;
      break;
    default:
      break;
    }

    return pd;
  }

  /// <summary>
  /// Reads the PlayerUpgradeDictionary row keyed by the level number as text, so level 7 reads row
  /// "7".
  /// </summary>
  public int GetHealthValue(int level)
  {
    return TJO.PlayerUpgradeDictionary[level.ToString()].GetField("BloodValue").n;;
  }
  public int GetUpgradeExp(int level)
  {
    return TJO.PlayerUpgradeDictionary[level.ToString()].GetField("UpgradeExp").n;;
  }

  /// <summary>
  /// Fixed base values that GetPlayerInfo adds the saved bonuses to.
  /// </summary>
  public int GetPowerValue()
  {
    return 50;
  }
  public int GetEnergyValue()
  {
    return 200;
  }

  /// <summary>
  /// Without isVerify the saved value is returned unchanged. With it, the value returned by
  /// ZCStoreEventHandler.VerifyGemData replaces the saved one, and the save is rewritten only when
  /// the two differ.
  /// </summary>
  public int GetStone(bool isVerify = false)
  {
    int stone = TJO.PlayerDictionary["1"].GetField("Stone").n;
    int actual = stone;
    if (isVerify) {
      actual = ZCStoreEventHandler.Instance.VerifyGemData(stone);
    }
    if (stone != actual) {
      TJO.PlayerDictionary["1"].SetField("Stone", new JSONObject(actual));
      QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    return actual;
  }
  public int GetLevel()
  {
    return TJO.PlayerDictionary["1"].GetField("Level").n;
  }
  public void SetLevel(int lvl)
  {
    TJO.PlayerDictionary["1"].SetField("Level", new JSONObject(lvl));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
  }
  public int GetHealthBarNum()
  {
    return TJO.PlayerDictionary["1"].GetField("HealthBarNum").n;
  }
  /// <summary>
  /// Adds num to the saved count. The num == 1 branch and the else branch give the same result, so
  /// any value is simply added. Zero or negative values are stored as given.
  /// </summary>
  public void AddOnceHealthBar(int num = 1)
  {
    int hbn = TJO.PlayerDictionary["1"].GetField("HealthBarNum").n;
    if (num == 1) {
      hbn++;
    } else {
      hbn += num;
    }
    TJO.PlayerDictionary["1"].SetField("HealthBarNum", new JSONObject(hbn));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
  }
  /// <summary>
  /// Reads the count through GetHealthBarNum and stores one less; no lower bound is applied here.
  /// </summary>
  public void ConsumeOnceHealthBar()
  {
    int hbn = GetHealthBarNum() - 1;
    TJO.PlayerDictionary["1"].SetField("HealthBarNum", new JSONObject(hbn));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
  }

  public int GetEnergyBarNum()
  {
    return TJO.PlayerDictionary["1"].GetField("EnergyBarNum").n;
  }
  /// <summary>
  /// Same arithmetic as AddOnceHealthBar, applied to EnergyBarNum.
  /// </summary>
  public void AddOnceEnergyBar(int num = 1)
  {
    int hbn = TJO.PlayerDictionary["1"].GetField("EnergyBarNum").n;
    if (num == 1) {
      hbn++;
    } else {
      hbn += num;
    }
    TJO.PlayerDictionary["1"].SetField("EnergyBarNum", new JSONObject(hbn));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
  }
  /// <summary>
  /// Stores EnergyBarNum minus one, with no lower bound applied.
  /// </summary>
  public void ConsumeOnceEnergyBar()
  {
    int hbn = GetEnergyBarNum() - 1;
    TJO.PlayerDictionary["1"].SetField("EnergyBarNum", new JSONObject(hbn));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
  }

  public int GetPowerBarNum()
  {
    return TJO.PlayerDictionary["1"].GetField("PowerBarNum").n;
  }
  /// <summary>
  /// Same arithmetic as AddOnceHealthBar, applied to PowerBarNum.
  /// </summary>
  public void AddOncePowerBar(int num = 1)
  {
    int hbn = TJO.PlayerDictionary["1"].GetField("PowerBarNum").n;
    if (num == 1) {
      hbn++;
    } else {
      hbn += num;
    }
    TJO.PlayerDictionary["1"].SetField("PowerBarNum", new JSONObject(hbn));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
  }
  /// <summary>
  /// Stores PowerBarNum minus one, with no lower bound applied.
  /// </summary>
  public void ConsumeOncePowerBar()
  {
    int hbn = GetPowerBarNum() - 1;
    TJO.PlayerDictionary["1"].SetField("PowerBarNum", new JSONObject(hbn));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
  }

  /// <summary>
  /// Looks up a weapon row directly by ID, without the level offset that GetRealInHand applies.
  /// </summary>
  public int GetWeaponBaseDamage(int id)
  {
    return TJO.WeaponDictionary[id.ToString()].GetField("BaseDamage").n;
  }

  /// <summary>
  /// Returns the skills that match the weapon type in hand, together with any follow-up parts of
  /// each skill.
  /// </summary>
  public List<SkillData> GetSkillListInHand()
  {
    string wname = String.Empty;
    int wtype = GetWeaponTypeInHand(out wname);
    List<SkillData> list = new List<SkillData>();
    foreach (KeyValuePair<string, JSONObject> skill in TJO.PlayerSkillDictionary) {
      // Rows for one skill are spaced SkillPartCount apart by level. SkillID 4 at SkillLevel 3
      // with SkillPartCount 5 maps to row 4 + 2 * 5 = 14.
      int j = skill.Value.GetField("SkillID").n + (skill.Value.GetField("SkillLevel").n - 1) * skill.Value.GetField("SkillPartCount").n;
      JSONObject item = TJO.SkillDictionary[j.ToString()];
      // Keeps only skills for the weapon type in hand. The rows right after the matched one are
      // then checked as follow-up parts.
      if(item != null && item.GetField("WeaponType").n == wtype){
        SkillData sd = new SkillData();
        sd.ID = item.GetField("ID").n;
        sd.Name = item.GetField("Name").str;
        sd.Level = item.GetField("Level").n;
        sd.CD = item.GetField("CD").n;
        sd.WeaponType = wtype;
        sd.PartID = item.GetField("PartID").n;
        sd.SkillCost = item.GetField("SkillCost").n;
        // Stored as a whole-number percentage and turned into a factor, so 150 becomes 1.5.
        sd.SkillDamage = item.GetField("SkillDamage").n / 100.0f;
        sd.SkillDamageAdd = item.GetField("SkillDamageAdd").n;
        sd.DuringTime = item.GetField("DuringTime").n;
        list.Add(sd);

        // A second part is the next row, accepted only if its Name is the base name with "2"
        // appended. When the next index is 36, the rest of this skill is skipped.
        j++;
        if(j == 36)
          continue;
        item = TJO.SkillDictionary[j.ToString()];
        if(item != null && item.GetField("Name").str == sd.Name+"2"){
          JSONObject item2 =  item;
          SkillData sd2 = new SkillData();
          sd2.ID = item2.GetField("ID").n;
          sd2.Name = item2.GetField("Name").str;
          sd2.Level = item2.GetField("Level").n;
          sd2.CD = item2.GetField("CD").n;
          sd2.WeaponType = wtype;
          sd2.PartID = item2.GetField("PartID").n;
          sd2.SkillCost = item2.GetField("SkillCost").n;
          sd2.SkillDamage = item2.GetField("SkillDamage").n / 100.0f;
          sd2.SkillDamageAdd = item2.GetField("SkillDamageAdd").n;
          sd2.DuringTime = item2.GetField("DuringTime").n;
          list.Add(sd2);
        }

        // A third part is two rows on and must be named with "3". Indices of 71 and above, or 36,
        // stop here.
        j++;
        if(j >= 71)
          continue;
        if(j == 36)
          continue;
        item = TJO.SkillDictionary[j.ToString()];
        if(item != null && item.GetField("Name").str == sd.Name+"3"){
          JSONObject item3 =  item;
          SkillData sd3 = new SkillData();
          sd3.ID = item3.GetField("ID").n;
          sd3.Name = item3.GetField("Name").str;
          sd3.Level = item3.GetField("Level").n;
          sd3.CD = item3.GetField("CD").n;
          sd3.WeaponType = wtype;
          sd3.PartID = item3.GetField("PartID").n;
          sd3.SkillCost = item3.GetField("SkillCost").n;
          sd3.SkillDamage = item3.GetField("SkillDamage").n / 100.0f;
          sd3.SkillDamageAdd = item3.GetField("SkillDamageAdd").n;
          sd3.DuringTime = item3.GetField("DuringTime").n;
          list.Add(sd3);
        }
      }
    }
    return list;
  }

  /// <summary>
  /// Direct gun lookup by ID, like GetWeaponBaseDamage(int).
  /// </summary>
  public int GetGunBaseDamage(int id)
  {
    return TJO.GunDictionary[id.ToString()].GetField("BaseDamage").n;
  }

  /// <summary>
  /// Uses the level-adjusted row from GetRealInHand, so an upgraded weapon reads the later row's
  /// BaseDamage.
  /// </summary>
  public int GetWeaponBaseDamage()
  {
    int real = GetRealInHand(EqItemType.Weapon);
    return TJO.WeaponDictionary[real.ToString()].GetField("BaseDamage").n;
  }
  public int GetGunBaseDamage()
  {
    int real = GetRealInHand(EqItemType.Gun);
    return TJO.GunDictionary[real.ToString()].GetField("BaseDamage").n;
  }
  public int GetGunShootSpeed()
  {
    int real = GetRealInHand(EqItemType.Gun);
    return TJO.GunDictionary[real.ToString()].GetField("ShootSpeed").n;
  }
  public int GetGunShootSoundId()
  {
    int real = GetRealInHand(EqItemType.Gun);
    return TJO.GunDictionary[real.ToString()].GetField("SoundID").n;
  }
  /// <summary>
  /// Turns the equipped ID plus the owned level into a catalogue row: ID + level - 1. Equipped
  /// weapon 3 owned at level 2 gives row 4, and at level 1 gives row 3. The level comes from the
  /// last owned row with that ID. Results of 0 or below, such as nothing equipped (0 + 0 - 1), fall
  /// back to row 1, and unknown item types also end at 1.
  /// </summary>
  public int GetRealInHand(string what)
  {
    int num = 0;
    int lnum = 0;
    switch (what) {
    case EqItemType.Gun:
      num = TJO.PlayerDictionary["1"].GetField("EquippedGun").n;
      if (num > 0) {
        foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerGunDictionary) {
          if(item.Value.GetField("GunID").n == num)
            lnum = item.Value.GetField("GunLevel").n;
        }
      }
      break;
    case EqItemType.Weapon:
      num = TJO.PlayerDictionary["1"].GetField("EquippedWeapon").n;
      if (num > 0) {
        foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerWeaponDictionary) {
          if(item.Value.GetField("WeaponID").n == num)
            lnum = item.Value.GetField("WeaponLevel").n;
        }
      }
      break;
    case EqItemType.Skin:
      num = TJO.PlayerDictionary["1"].GetField("EquippedSkin").n;
      if (num > 0) {
        foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerSkinDictionary) {
          if(item.Value.GetField("SkinID").n == num)
            lnum = item.Value.GetField("SkinLevel").n;
        }
      }
      break;
    default:
      break;
    }
    int ret = num + lnum - 1;
    if (ret > 0) {
      return ret;
    }
    return 1;
  }
  public int GetGunInHand()
  {
    return  TJO.PlayerDictionary["1"].GetField("EquippedGun").n;
  }
  public int GetWeaponInHand()
  {
    return TJO.PlayerDictionary["1"].GetField("EquippedWeapon").n;
  }
  /// <summary>
  /// Reads the weapon row for the raw equipped ID, not the level-adjusted row that GetRealInHand
  /// returns; wname receives its Name.
  /// </summary>
  public int GetWeaponTypeInHand(out string wname)
  {
    int wtype = 0;
    wname = string.Empty;
    int wid = GetWeaponInHand();
    wname = TJO.WeaponDictionary[wid.ToString()].GetField("Name").str;
    wtype = TJO.WeaponDictionary[wid.ToString()].GetField("WeaponType").n;
    return wtype;
  }
  /// <summary>
  /// Gun counterpart of GetWeaponTypeInHand, returning GunType.
  /// </summary>
  public int GetGunTypeInHand(out string wname)
  {
    int wtype = 0;
    wname = string.Empty;
    int wid = GetGunInHand();
    wname = TJO.GunDictionary[wid.ToString()].GetField("Name").str;
    wtype = TJO.GunDictionary[wid.ToString()].GetField("GunType").n;
    return wtype;
  }
  public int GetSkinOnBody()
  {
    return TJO.PlayerDictionary["1"].GetField("EquippedSkin").n;
  }

  /// <summary>
  /// The ID arrives as text; int.Parse throws FormatException on non-numeric input.
  /// </summary>
  public void SetWeaponInHand(string wid)
  {
    TJO.PlayerDictionary["1"].SetField("EquippedWeapon", new JSONObject(int.Parse(wid)));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
  }
  public void SetGunInHand(string wid)
  {
    TJO.PlayerDictionary["1"].SetField("EquippedGun", new JSONObject(int.Parse(wid)));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
  }
  /// <summary>
  /// Sets Equipped on every owned row with this crystal ID. Other crystals keep their flags, and no
  /// slot count is checked here.
  /// </summary>
  public void SetCrystalInHand(string wid)
  {
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerCrystalDictionary) {
      if(item.Value.GetField("CrystalID").n == int.Parse(wid)){
        item.Value.SetField("Equipped",new JSONObject(1));
      }
    }
    QueryUpdateDoc("PlayerCrystal", TJO.PlayerCrystalDictionary);
  }
  /// <summary>
  /// Fails without saving when the cost exceeds the balance, and returns the current balance in
  /// newcoin. Otherwise a balance of 500 and a cost of 120 store 380. The spend is reported to
  /// ZCStoreEventHandler unless isMarket is true.
  /// </summary>
  public bool ConsumeCoin(int coin, out int newcoin, bool isMarket=false)
  {
    int num = GetCoin();
    if (coin > num) {
      newcoin = num;
      return false;
    }
    newcoin = num - coin;

    if (!isMarket) {
      ZCStoreEventHandler.Instance.ConsumeCoin(coin);
    }

    TJO.PlayerDictionary["1"].SetField("Coin", new JSONObject(newcoin));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
    return true;
  }

  /// <summary>
  /// Same flow as ConsumeCoin for stones, reported through ConsumeGem.
  /// </summary>
  public bool ConsumeStone(int stone, out int newstone, bool isMarket=false)
  {
    int num = GetStone();
    if (stone > num) {
      newstone = num;
      return false;
    }
    newstone = num - stone;

    if (!isMarket) {
      ZCStoreEventHandler.Instance.ConsumeGem(stone);
    }

    TJO.PlayerDictionary["1"].SetField("Stone", new JSONObject(newstone));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
    return true;
  }

  /// <summary>
  /// Public entry point for flushing the experience cache; OnDestroy also calls it.
  /// </summary>
  public void SyncBag()
  {
    ResetExpBag();
  }

  /// <summary>
  /// Writes the cached experience only when SetExp has seen a positive value; 0 means there is
  /// nothing to write.
  /// </summary>
  private void ResetExpBag()
  {
    if (_tmpexp > 0) {
      TJO.PlayerDictionary["1"].SetField("Exp", new JSONObject(_tmpexp));
      QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }
  }

  /// <summary>
  /// Throttles experience writes. The first call records the time, every positive exp is cached,
  /// and the save is updated only after more than 20 seconds since the recorded time. Calls at 5,
  /// 10 and 26 seconds write only at 26 (26 - 5 = 21), which also resets the timer. Values in
  /// between stay in _tmpexp until the next write or SyncBag.
  /// </summary>
  public void SetExp(int exp)
  {
    if (expuptime == 0) {
      expuptime = Time.timeSinceLevelLoad;
    }

    if (exp > 0) {
      _tmpexp = exp;
    }

    if (Time.timeSinceLevelLoad-expuptime > 20) {
      expuptime = Time.timeSinceLevelLoad;

      TJO.PlayerDictionary["1"].SetField("Exp", new JSONObject(exp));
      QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }
  }

  /// <summary>
  /// Adds mmo to the coin balance through BuyCoin, so it is reported as obtained and does not
  /// replace the saved amount.
  /// </summary>
  public void SyncCoinBank(int mmo)
  {
    BuyCoin(mmo);
  }

  /// <summary>
  /// Coin counterpart of GetStone, checked through VerifyCoinData.
  /// </summary>
  public int GetCoin(bool isVerify = false)
  {
    int coin = TJO.PlayerDictionary["1"].GetField("Coin").n;
    int actual = coin;
    if (isVerify) {
      actual = ZCStoreEventHandler.Instance.VerifyCoinData(coin);
    }

    if (coin != actual) {
      TJO.PlayerDictionary["1"].SetField("Coin", new JSONObject(actual));
      QueryUpdateDoc("Player", TJO.PlayerDictionary);
    }

    return actual;
  }
  /// <summary>
  /// Adds to the saved balance and returns the new total. The gain is reported to
  /// ZCStoreEventHandler.ObtainCoin unless isMarket is true.
  /// </summary>
  public int BuyCoin(int coin, bool isMarket=false)
  {
    int ocoin = GetCoin();
    int ncoin = ocoin + coin;

    if (!isMarket) {
      ZCStoreEventHandler.Instance.ObtainCoin(coin);
    }

    TJO.PlayerDictionary["1"].SetField("Coin", new JSONObject(ncoin));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
    return ncoin;
  }


  /// <summary>
  /// Stone counterpart of BuyCoin, reported through ObtainGem.
  /// </summary>
  public int BuyStone(int stone, bool isMarket=false)
  {
    int onum = GetStone();
    int nnum = onum + stone;

    if (!isMarket) {
      ZCStoreEventHandler.Instance.ObtainGem(stone);
    }

    TJO.PlayerDictionary["1"].SetField("Stone", new JSONObject(nnum));
    QueryUpdateDoc("Player", TJO.PlayerDictionary);
    return nnum;
  }

  /// <summary>
  /// Fills two parallel lists of equal length, holding IDs and levels as strings, for rows owned by
  /// player 1.
  /// </summary>
  public void GetMyWeaponList(out ArrayList wid, out ArrayList wl)
  {
    wid = new ArrayList();
    wl = new ArrayList();
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerWeaponDictionary) {
      if(item.Value.GetField("PlayerID").n == 1){
        wid.Add(item.Value.GetField("WeaponID").n.ToString());
        wl.Add(item.Value.GetField("WeaponLevel").n.ToString());
      }
    }
  }
  public void GetMySkillList(out ArrayList wid, out ArrayList wl)
  {
    wid = new ArrayList();
    wl = new ArrayList();
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerSkillDictionary) {
      if(item.Value.GetField("PlayerID").n == 1){
        wid.Add(item.Value.GetField("SkillID").n.ToString());
        wl.Add(item.Value.GetField("SkillLevel").n.ToString());
      }
    }
  }
  /// <summary>
  /// Unlike the weapon and skill lists, these rows are not filtered by PlayerID.
  /// </summary>
  public void GetMyGunList(out ArrayList wid, out ArrayList wl)
  {
    wid = new ArrayList();
    wl = new ArrayList();
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerGunDictionary) {
      wid.Add(item.Value.GetField("GunID").n.ToString());
      wl.Add(item.Value.GetField("GunLevel").n.ToString());
    }
  }

  /// <summary>
  /// Pairs power-up definitions 4, 5 and 6 with the player's rows for the same ID. BuyLimit comes
  /// from the definition, UnUsedCount from Num and BuyCount from Count. One entry is produced per
  /// matching player row, so a power-up the player does not own yields none.
  /// </summary>
  public List<BoostData> GetMyBoostList()
  {
    List<BoostData> list = new List<BoostData>();

    foreach (KeyValuePair<string, JSONObject> item in TJO.PowerUpDictionary) {
      if(item.Value.GetField("ID").n == 4){
        foreach (KeyValuePair<string, JSONObject> player in TJO.PlayerPowerupDictionary) {
          if(player.Value.GetField("PowerupID").n == 4){
            BoostData bd = new BoostData();
            bd.ID = 4;
            bd.BuyLimit = item.Value.GetField("BuyLimit").n;
            bd.UnUsedCount = player.Value.GetField("Num").n;
            bd.BuyCount = player.Value.GetField("Count").n;
            list.Add(bd);
          }
        }
      } else if(item.Value.GetField("ID").n == 5){
        foreach (KeyValuePair<string, JSONObject> player in TJO.PlayerPowerupDictionary) {
          if(player.Value.GetField("PowerupID").n == 5){
            BoostData bd = new BoostData();
            bd.ID = 5;
            bd.BuyLimit = item.Value.GetField("BuyLimit").n;
            bd.UnUsedCount = player.Value.GetField("Num").n;
            bd.BuyCount = player.Value.GetField("Count").n;
            list.Add(bd);
          }
        }
      } else if(item.Value.GetField("ID").n == 6){
        foreach (KeyValuePair<string, JSONObject> player in TJO.PlayerPowerupDictionary) {
          if(player.Value.GetField("PowerupID").n == 6){
            BoostData bd = new BoostData();
            bd.ID = 6;
            bd.BuyLimit = item.Value.GetField("BuyLimit").n;
            bd.UnUsedCount = player.Value.GetField("Num").n;
            bd.BuyCount = player.Value.GetField("Count").n;
            list.Add(bd);
          }
        }
      }
    }

    return list;
  }

  /// <summary>
  /// Copies only ID and Equipped; GetPlayerInfo filters this list down to equipped crystals.
  /// </summary>
  public List<CrystalData> GetMyCrystalList()
  {
    List<CrystalData> list = new List<CrystalData>();
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerCrystalDictionary) {
      if(item.Value.GetField("PlayerID").n == 1){
        CrystalData cd = new CrystalData();
        cd.CrystalID = item.Value.GetField("CrystalID").n;
        cd.Equipped = item.Value.GetField("Equipped").n;
        list.Add(cd);
      }
    }
    return list;
  }
  public List<SkinData> GetMySkinList()
  {
    List<SkinData> list = new List<SkinData>();
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerSkinDictionary) {
      if(item.Value.GetField("PlayerID").n == 1){
        SkinData sd = new SkinData();
        sd.SkinID = item.Value.GetField("SkinID").n;
        list.Add(sd);
      }
    }
    return list;
  }
  /// <summary>
  /// Collects level-1, part-1 skills of the given weapon type into parallel arrays by joining each
  /// field with a separator and splitting it again. des holds a single space per entry. At least
  /// one row must match, because with none each Substring(0, -1) throws
  /// ArgumentOutOfRangeException.
  /// </summary>
  public string[] SkillNameList(WeaponType type, out string[]  des, out string[]  prs, out string[]  stone, out string[]  id)
  {
    string str = string.Empty;
    string des1 = string.Empty;
    string pr1 = string.Empty;
    string stone1 = string.Empty;
    string id1 = string.Empty;
    foreach (KeyValuePair<string, JSONObject> item in TJO.SkillDictionary) {
      if(item.Value.GetField("Level").n == 1 && item.Value.GetField("PartID").n == 1 && item.Value.GetField("WeaponType").n == (int)type){
        str += item.Value.GetField("Name").str + ",";
        des1 += " |";
        pr1 += item.Value.GetField("CoinPrice").n.ToString()+"|";
        stone1 += item.Value.GetField("StonePrice").n.ToString()+"|";
        id1 += item.Value.GetField("ID").n.ToString()+"|";
      }
    }
    des = des1.Substring(0, des1.Length-1).Split(new char[]{'|'});
    prs = pr1.Substring(0, pr1.Length-1).Split(new char[]{'|'});
    stone = stone1.Substring(0, stone1.Length-1).Split(new char[]{'|'});
    id = id1.Substring(0, id1.Length-1).Split(new char[]{'|'});
    return str.TrimEnd(new char[]{','}).Split(new char[]{','});
  }

  /// <summary>
  /// Same joining scheme as SkillNameList over level-1 weapon rows, adding arrays for damage, type,
  /// ID and unlock level. The same requirement for at least one row applies.
  /// </summary>
  public string[] WeaponNameList(out string[]  des, out string[]  prs, out string[]  stone,out string[]  damages, out string[]  types,out string[]  id, out string[]  ull)
  {
    string str = string.Empty;
    string des1 = string.Empty;
    string pr1 = string.Empty;
    string stone1 = string.Empty;
    string damage1 = string.Empty;
    string type1 = string.Empty;
    string id1 = string.Empty;
    string ull1 = string.Empty;
    foreach (KeyValuePair<string, JSONObject> item in TJO.WeaponDictionary) {
      if(item.Value.GetField("Level").n == 1) {
        str += item.Value.GetField("Name").str + ",";
        des1 += " |";
        pr1 += item.Value.GetField("CoinPrice").n+"|";
        stone1 += item.Value.GetField("StonePrice").n+"|";
        damage1 += item.Value.GetField("BaseDamage").n+"|";
        type1 += item.Value.GetField("WeaponType").n+"|";
        id1 += item.Value.GetField("ID").n+"|";
        ull1 += item.Value.GetField("UnlockLevel").n+"|";
      }
    }
    des = des1.Substring(0, des1.Length-1).Split(new char[]{'|'});
    prs = pr1.Substring(0, pr1.Length-1).Split(new char[]{'|'});
    stone = stone1.Substring(0, stone1.Length-1).Split(new char[]{'|'});
    damages = damage1.Substring(0, damage1.Length-1).Split(new char[]{'|'});
    types = type1.Substring(0, type1.Length-1).Split(new char[]{'|'});
    id = id1.Substring(0, id1.Length-1).Split(new char[]{'|'});
    ull = ull1.Substring(0, ull1.Length-1).Split(new char[]{'|'});
    return str.TrimEnd(new char[]{','}).Split(new char[]{','});
  }

  /// <summary>
  /// Like WeaponNameList, but includes every gun row regardless of Level.
  /// </summary>
  public string[] GunNameList(out string[]  des, out string[]  prs, out string[]  stone, out string[]  damages, out string[]  types, out string[]  id, out string[]  ull)
  {
    string str = string.Empty;
    string des1 = string.Empty;
    string pr1 = string.Empty;
    string stone1 = string.Empty;
    string damage1 = string.Empty;
    string type1 = string.Empty;
    string id1 = string.Empty;
    string ull1 = string.Empty;
    foreach (KeyValuePair<string, JSONObject> item in TJO.GunDictionary) {
      str += item.Value.GetField("Name").str+",";
      des1 += " |";
      pr1 += item.Value.GetField("CoinPrice").n+"|";
      stone1 += item.Value.GetField("StonePrice").n+"|";
      damage1 += item.Value.GetField("BaseDamage").n+"|";
      type1 += item.Value.GetField("GunType").n+"|";
      id1 += item.Value.GetField("ID")+"|";
      ull1 += item.Value.GetField("UnlockLevel").n+"|";
    }
    des = des1.Substring(0, des1.Length-1).Split(new char[]{'|'});
    prs = pr1.Substring(0, pr1.Length-1).Split(new char[]{'|'});
    stone = stone1.Substring(0, stone1.Length-1).Split(new char[]{'|'});
    damages = damage1.Substring(0, damage1.Length-1).Split(new char[]{'|'});
    types = type1.Substring(0, type1.Length-1).Split(new char[]{'|'});
    id = id1.Substring(0, id1.Length-1).Split(new char[]{'|'});
    ull = ull1.Substring(0, ull1.Length-1).Split(new char[]{'|'});
    return str.TrimEnd(new char[]{','}).Split(new char[]{','});
  }
  /// <summary>
  /// Returns bank products as parallel arrays. USD is read as text, while CNY is read as a number.
  /// </summary>
  public string[] BankNameList(out string[]  des, out string[]  code,out string[]  usd,out string[]  cny)
  {
    string str = string.Empty;
    string prs0 = string.Empty;
    string cn0 = string.Empty;
    string code0 = string.Empty;
    string des1 = string.Empty;
    foreach (KeyValuePair<string, JSONObject> item in TJO.BankDictionary) {
      str += item.Value.GetField("Name").str + ",";
      des1 += item.Value.GetField("Description").str+"|";
      prs0 += item.Value.GetField("USD").str + "|";
      cn0 += item.Value.GetField("CNY").n+"|";
      code0 += item.Value.GetField("Code").str+"|";
    }
    des = des1.Substring(0, des1.Length-1).Split(new char[]{'|'});
    usd = prs0.Substring(0, prs0.Length-1).Split(new char[]{'|'});
    cny = cn0.Substring(0, cn0.Length-1).Split(new char[]{'|'});
    code = code0.Substring(0, code0.Length-1).Split(new char[]{'|'});
    return str.TrimEnd(new char[]{','}).Split(new char[]{','});
  }
  /// <summary>
  /// Copies every accessory row, with no ownership filter.
  /// </summary>
  public List<AccessoryData>  AccessoryList()
  {
    List<AccessoryData> list = new List<AccessoryData>();
    foreach (KeyValuePair<string, JSONObject> item in TJO.AccessoryDictionary) {
      AccessoryData ad = new AccessoryData();
      ad.Name = item.Value.GetField("Name").str;
      ad.Description = item.Value.GetField("Description").str;
      ad.StonePrice = item.Value.GetField("StonePrice").n;
      ad.ID = item.Value.GetField("ID").n;
      ad.Value1 = item.Value.GetField("Value1").n;
      ad.Value2 = item.Value.GetField("Value2").n;
      ad.CoinPrice = item.Value.GetField("CoinPrice").n;
      ad.AccessoryType = item.Value.GetField("AccessoryType").n;
      list.Add(ad);
    }
    return list;
  }

  /// <summary>
  /// Appends an owned-weapon row at level 1 keyed by Count + 1, which assumes the existing keys run
  /// from 1 to Count. Ownership is not checked, so buying twice adds a second row.
  /// </summary>
  internal void BuyWeapon(string wid)
  {
    int newid = TJO.PlayerWeaponDictionary.Count+1;
    JSONObject workOne = new JSONObject ();
    workOne.AddField("REALID", newid);
    workOne.AddField("WeaponID", int.Parse(wid));
    workOne.AddField("PlayerID", 1);
    workOne.AddField("WeaponLevel", 1);
    TJO.PlayerWeaponDictionary.Add(newid.ToString(),workOne);
    QueryUpdateDoc("PlayerWeapon",TJO.PlayerWeaponDictionary);
  }
  /// <summary>
  /// A gun not yet owned gets a new row at the catalogue row's Level. A gun already owned is raised
  /// one level instead, so owned level 2 becomes 3. The raise updates every row with that GunID,
  /// whatever its PlayerID.
  /// </summary>
  internal void BuyGun(string wid)
  {
    int lv = TJO.GunDictionary[wid].GetField("Level").n;
    int ownedLevel = 0;
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerGunDictionary) {
      if(item.Value.GetField("PlayerID").n == 1 && item.Value.GetField("GunID").n == int.Parse(wid)){
        ownedLevel = item.Value.GetField("GunLevel").n;
      }
    }
    if(ownedLevel==0){
      JSONObject workOne = new JSONObject ();
      int newid = TJO.PlayerGunDictionary.Count+1;
      workOne.AddField("REALID", new JSONObject(newid));
      workOne.AddField("GunID", new JSONObject(int.Parse(wid)));
      workOne.AddField("PlayerID", new JSONObject(1));
      workOne.AddField("GunLevel", new JSONObject(lv));
      TJO.PlayerGunDictionary.Add(newid.ToString(),workOne);
      QueryUpdateDoc("PlayerGun",TJO.PlayerGunDictionary);
    }else{
      ownedLevel ++;
      foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerGunDictionary) {
        if(item.Value.GetField("GunID").n == int.Parse(wid)){
          item.Value.SetField("GunLevel", new JSONObject(ownedLevel));
        }
      }
      QueryUpdateDoc("PlayerGun",TJO.PlayerGunDictionary);
    }
  }
  /// <summary>
  /// Adds an unequipped crystal row only if player 1 does not already own this crystal; a repeat
  /// purchase changes nothing.
  /// </summary>
  internal void BuyCrystal(string wid)
  {
    int id = 0;
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerCrystalDictionary) {
      if(item.Value.GetField("CrystalID").n == int.Parse(wid) && item.Value.GetField("PlayerID").n == 1){
        id = int.Parse(wid);
      }
    }

    if(id == 0){
      int newid = TJO.PlayerCrystalDictionary.Count+1;
      JSONObject workOne = new JSONObject ();
      workOne.AddField("REALID", newid);
      workOne.AddField("CrystalID", int.Parse(wid));
      workOne.AddField("PlayerID", 1);
      workOne.AddField("Equipped",0);
      TJO.PlayerCrystalDictionary.Add(newid.ToString(),workOne);
      QueryUpdateDoc("PlayerCrystal",TJO.PlayerCrystalDictionary);
    }
  }

  /// <summary>
  /// Same add-once rule as BuyCrystal, applied to skins.
  /// </summary>
  internal void BuySkin(string wid)
  {
    int id = 0;
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerSkinDictionary) {
      if(item.Value.GetField("SkinID").n == int.Parse(wid) && item.Value.GetField("PlayerID").n == 1){
        id = int.Parse(wid);
      }
    }
    if(id == 0){
      int newid = TJO.PlayerSkinDictionary.Count+1;
      JSONObject workOne = new JSONObject ();
      workOne.AddField("REALID", newid);
      workOne.AddField("SkinID", int.Parse(wid));
      workOne.AddField("PlayerID", 1);
      TJO.PlayerSkinDictionary.Add(newid.ToString(),workOne);
      QueryUpdateDoc("PlayerSkin",TJO.PlayerSkinDictionary);
    }
  }

  /// <summary>
  /// A first purchase adds a row with Num 1 and Count 1. A repeat looks up the definition; if its
  /// Value is positive, it is refused once Count reaches BuyLimit - 1. With BuyLimit 5, Count 4
  /// fails and Count 3 becomes 4. Otherwise Num is reset to 1 and Count rises by one. BuyLimit
  /// defaults to 2000 when no definition is found. When Value is 0 or less, num stays 0, so Count
  /// is set to 1.
  /// </summary>
  internal bool BuyPowerup(string wid)
  {
    int id = 0;
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerPowerupDictionary) {
      if(item.Value.GetField("PowerupID").n == int.Parse(wid) && item.Value.GetField("PlayerID").n == 1){
        id = int.Parse(wid);
      }
    }
    if(id == 0){
      int newid = TJO.PlayerPowerupDictionary.Count+1;
      JSONObject workOne = new JSONObject ();
      workOne.AddField("REALID", newid);
      workOne.AddField("PowerupID", int.Parse(wid));
      workOne.AddField("PlayerID", 1);
      workOne.AddField("Num", 1);
      workOne.AddField("Count", 1);
      TJO.PlayerPowerupDictionary.Add(newid.ToString(),workOne);

      QueryUpdateDoc("PlayerPowerup",TJO.PlayerPowerupDictionary);
    }else{

      string what = string.Empty;
      int value = 0;
      int blid = 2000;
      foreach (KeyValuePair<string, JSONObject> item in TJO.PowerUpDictionary) {
        if(item.Value.GetField("ID").n == int.Parse(wid)){
          what = item.Value.GetField("Name").str;
          value = item.Value.GetField("Value").n;
          blid = item.Value.GetField("BuyLimit").n;
        }
      }
      string[] result = what.Split(' ');
      int num = 0;
      if(value>0 && result!=null){
        foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerPowerupDictionary) {
          if(item.Value.GetField("PowerupID").n == int.Parse(wid)){
            num = item.Value.GetField("Count").n;
          }
        }
        if(num >= blid-1)
          return false;
      }

      foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerPowerupDictionary) {
        if(item.Value.GetField("PowerupID").n == int.Parse(wid)){
          item.Value.SetField("Num", new JSONObject(1));
          item.Value.SetField("Count", new JSONObject(num+1));
          QueryUpdateDoc("PlayerPowerup",TJO.PlayerPowerupDictionary);
        }
      }
    }
    return true;
  }
  internal int GetWeaponType(int wid)
  {
    return  TJO.WeaponDictionary[wid.ToString()].GetField("WeaponType").n;
  }
  /// <summary>
  /// Adds a power-up's Value to the player stat chosen by the first space-separated word of its
  /// Name. POWERUP_4 feeds AddHealthValue, POWERUP_5 AddPowerValue and POWERUP_6 AddEnergyValue,
  /// all of which GetPlayerInfo reads. The player's row for the power-up gets Num 0. Nothing
  /// happens when Value is 0 or below or the ID is unknown.
  /// </summary>
  internal void UpPower(string pw)
  {
    string what = string.Empty;
    int value = 0;
    foreach (KeyValuePair<string, JSONObject> item in TJO.PowerUpDictionary) {
      if(item.Value.GetField("ID").n == int.Parse(pw)){
        what = item.Value.GetField("Name").str;
        value = item.Value.GetField("Value").n;
      }
    }

    string[] result = what.Split(' ');
    if(value>0 && result!=null){
      string lstr = string.Empty;
      if(result[0] == "POWERUP_4"){
        lstr = "AddHealthValue";
      }else if(result[0] == "POWERUP_6"){
        lstr = "AddEnergyValue";
      }else if(result[0] == "POWERUP_5"){
        lstr = "AddPowerValue";
      }
      int num = TJO.PlayerDictionary["1"].GetField(lstr).n;
      num = num + value;
      foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerPowerupDictionary) {
        if(item.Value.GetField("PowerupID").n == int.Parse(pw)){
          item.Value.SetField("Num", new JSONObject(0));
          QueryUpdateDoc("PlayerPowerup",TJO.PlayerPowerupDictionary);
        }
      }
      TJO.PlayerDictionary["1"].SetField(lstr, new JSONObject(num));
      QueryUpdateDoc("Player",TJO.PlayerDictionary);
    }
  }
  internal void BuySkill(string sk)
  {
  }
  /// <summary>
  /// Raises the first owned row for this skill by one level and returns the new level. A skill that
  /// is not owned, or is owned at level 0 or below, returns 1 and changes nothing.
  /// </summary>
  internal int UpgradeSkill(string sk)
  {
    int lv = 0;
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerSkillDictionary) {
      if(item.Value.GetField("SkillID").n == int.Parse(sk)){
        lv = item.Value.GetField("SkillLevel").n;
        if(lv>0){
          lv++;
          item.Value.SetField("SkillLevel", new JSONObject(lv));
          QueryUpdateDoc("PlayerSkill",TJO.PlayerSkillDictionary);
          return lv;
        }
      }
    }
    return 1;
  }
  /// <summary>
  /// Music and Sound are stored as 1 for on and 0 for off.
  /// </summary>
  public void OpenMusic()
  {
    TJO.PlayerDictionary["1"].SetField("Music",new JSONObject(1));
    QueryUpdateDoc("Player",TJO.PlayerDictionary);
  }
  public void CloseMusic()
  {
    TJO.PlayerDictionary["1"].SetField("Music",new JSONObject(0));
    QueryUpdateDoc("Player",TJO.PlayerDictionary);
  }

  public void OpenSound()
  {
    TJO.PlayerDictionary["1"].SetField("Sound",new JSONObject(1));
    QueryUpdateDoc("Player",TJO.PlayerDictionary);
  }
  public void CloseSound()
  {
    TJO.PlayerDictionary["1"].SetField("Sound",new JSONObject(0));
    QueryUpdateDoc("Player",TJO.PlayerDictionary);
  }
  /// <summary>
  /// Any stored value other than 1 reads as off.
  /// </summary>
  public bool IsMusicOn()
  {
    int num = TJO.PlayerDictionary["1"].GetField("Music").n;
    return num == 1 ? true : false;
  }
  public bool IsSoundOn()
  {
    int num = TJO.PlayerDictionary["1"].GetField("Sound").n;
    return num == 1 ? true : false;
  }
  /// <summary>
  /// Returns floor IDs, not row keys, for unlocked rows of the gate.
  /// </summary>
  internal List<int> GetUnlockFloorByGateID(int gate)
  {
    List<int> floors = new List<int>();
    foreach (KeyValuePair<string, JSONObject> item in TJO.FloorDictionary) {
      if(item.Value.GetField("Unlock").n==1 && item.Value.GetField("GateID").n == gate)
        floors.Add(item.Value.GetField("ID").n);
    }
    return floors;
  }
  /// <summary>
  /// Returns the highest Wave value among monster rows for the current PlayerPrefs scene and gate.
  /// Only scenes 1 and 2 have tables; any other scene, or no rows, gives 0.
  /// </summary>
  public int GetMonsterWaveTotal()
  {
    int gate = PlayerPrefs.GetInt("Gate");
    int sence = PlayerPrefs.GetInt("Scene");
    int result = 0;
    if(sence == 1){
      foreach (KeyValuePair<string, JSONObject> item in TJO.Scene1MonsterDictionary) {
        if(item.Value.GetField("Gate").n==gate && item.Value.GetField("Wave").n>result)
          result = item.Value.GetField("Wave").n;
      }
    }else if(sence == 2){
      foreach (KeyValuePair<string, JSONObject> item in TJO.Scene2MonsterDictionary) {
        if(item.Value.GetField("Gate").n==gate && item.Value.GetField("Wave").n>result)
          result = item.Value.GetField("Wave").n;
      }
    }
    return result;
  }
  /// <summary>
  /// Builds one Monster per row of the current scene and gate that belongs to the given wave.
  /// </summary>
  public List<Monster>  GetMonsterListInWave(int wave)
  {
    int sence = PlayerPrefs.GetInt("Scene");
    int gate = PlayerPrefs.GetInt("Gate");
    List<Monster> list = new List<Monster>();
    if(sence == 1){
      foreach (KeyValuePair<string, JSONObject> item in TJO.Scene1MonsterDictionary) {
        if(item.Value.GetField("Gate").n==gate && item.Value.GetField("Wave").n==wave){
          Monster m = new Monster();
          m.Wave = item.Value.GetField("Wave").n;
          m.CoinDropPL = float.Parse(item.Value.GetField("CoinDropPL").str);
          // Unity's integer Random.Range excludes the upper bound, so bounds of 2 and 5 give 2, 3
          // or 4, and equal bounds return that value.
          m.CoinDropNum = UnityEngine.Random.Range(item.Value.GetField("CoinDropNum1").n,item.Value.GetField("CoinDropNum2").n);
          // Lowercased to match the Resources paths loaded in GetMonsterTypeInCurrentGate.
          m.Name = item.Value.GetField("Name").str.ToLower();
          m.BloodValue = item.Value.GetField("BloodValue").n;
          m.PowerValue = item.Value.GetField("PowerValue").n;
          m.ExpValue = item.Value.GetField("ExpValue").n;
          m.PositionX = float.Parse(item.Value.GetField("PositionX").str);
          m.PositionY = float.Parse(item.Value.GetField("PositionY").str);
          m.PositionZ = float.Parse(item.Value.GetField("PositionZ").str);
          m.EnemyType = item.Value.GetField("EnemyType").n;
          m.SkillType = item.Value.GetField("SkillType").n;
          m.AttackType = item.Value.GetField("AttackType").n;
          m.WeaponType = item.Value.GetField("WeaponType").n;
          m.OthersID = item.Value.GetField("OthersID").n;
          list.Add(m);
        }
      }
    }else if(sence == 2){
      foreach (KeyValuePair<string, JSONObject> item in TJO.Scene2MonsterDictionary) {
        if(item.Value.GetField("Gate").n==gate && item.Value.GetField("Wave").n==wave){
          Monster m = new Monster();
          m.Wave = item.Value.GetField("Wave").n;
          m.CoinDropPL = float.Parse(item.Value.GetField("CoinDropPL").str);
          m.CoinDropNum = UnityEngine.Random.Range(item.Value.GetField("CoinDropNum1").n,item.Value.GetField("CoinDropNum2").n);
          m.Name = item.Value.GetField("Name").str.ToLower();
          m.BloodValue = item.Value.GetField("BloodValue").n;
          m.PowerValue = item.Value.GetField("PowerValue").n;
          m.ExpValue = item.Value.GetField("ExpValue").n;
          m.PositionX = float.Parse(item.Value.GetField("PositionX").str);
          m.PositionY = float.Parse(item.Value.GetField("PositionY").str);
          m.PositionZ = float.Parse(item.Value.GetField("PositionZ").str);
          m.EnemyType = item.Value.GetField("EnemyType").n;
          m.SkillType = item.Value.GetField("SkillType").n;
          m.AttackType = item.Value.GetField("AttackType").n;
          m.WeaponType = item.Value.GetField("WeaponType").n;
          m.OthersID = item.Value.GetField("OthersID").n;
          list.Add(m);
        }
      }
    }
    return list;
  }
  /// <summary>
  /// Loads each distinct monster name in the current gate once from Resources/Enemy. The list guard
  /// keeps Dictionary.Add from receiving a duplicate key.
  /// </summary>
  public Dictionary<string, UnityEngine.Object> GetMonsterTypeInCurrentGate()
  {
    int sence = PlayerPrefs.GetInt("Scene");
    int gate = PlayerPrefs.GetInt("Gate");
    string lname = string.Empty;
    List<string> list = new List<string>();
    Dictionary<string,UnityEngine.Object> dlist = new Dictionary<string, UnityEngine.Object>();
    if(sence == 1){
      foreach (KeyValuePair<string, JSONObject> item in TJO.Scene1MonsterDictionary) {
        if(item.Value.GetField("Gate").n==gate && !list.Contains(item.Value.GetField("Name").str.ToLower())){
          lname = item.Value.GetField("Name").str.ToLower();
          list.Add(lname);
          dlist.Add(lname, Resources.Load("Enemy/"+ lname));
        }
      }
    }else if(sence == 2){
      foreach (KeyValuePair<string, JSONObject> item in TJO.Scene2MonsterDictionary) {
        if(item.Value.GetField("Gate").n==gate && !list.Contains(item.Value.GetField("Name").str.ToLower())){
          lname = item.Value.GetField("Name").str.ToLower();
          list.Add(lname);
          dlist.Add(lname, Resources.Load("Enemy/"+ lname));
        }
      }
    }

    return dlist;
  }
  /// <summary>
  /// Makes sure floor 1 of the gate is unlocked. When no row has GateID equal to gate, ID 1 and
  /// Unlock 1, a new row is appended under key Count + 1, even if a locked floor-1 row already
  /// exists.
  /// </summary>
  internal void OpenFirstFloor (int gate)
  {
    bool flag = false;
    foreach (KeyValuePair<string, JSONObject> item in TJO.FloorDictionary) {
      if(item.Value.GetField("GateID").n == gate && item.Value.GetField("ID").n == 1  && item.Value.GetField("Unlock").n==1){
        flag = true;
      }
    }
    if(!flag){
      int newid = TJO.FloorDictionary.Count+1;
      JSONObject workOne = new JSONObject ();
      workOne.AddField("REALID",new JSONObject(newid));
      workOne.AddField("ID",new JSONObject(1));
      workOne.AddField("Unlock",new JSONObject(1));
      workOne.AddField("GateID",new JSONObject(gate));
      TJO.FloorDictionary.Add(newid.ToString(),workOne);
      QueryUpdateDoc("Floor",TJO.FloorDictionary);
    }
  }
  /// <summary>
  /// Clearing scene 2 gate 10 only grants achievement "8". Otherwise it finds the highest unlocked
  /// floor among rows whose GateID equals the scene. The next floor is unlocked only when that
  /// floor equals the cleared gate, so replaying an earlier gate unlocks nothing.
  /// </summary>
  internal void NextGate (int sence, int gate)
  {
    if(gate == 10 && sence == 2){
      AchievementFightToTheEnd();
      return ;
    }else{
      int floor = 0;
      foreach (KeyValuePair<string, JSONObject> item in TJO.FloorDictionary) {
        if(item.Value.GetField("Unlock").n==1 && item.Value.GetField("GateID").n == sence && item.Value.GetField("ID").n>floor){
          floor = item.Value.GetField("ID").n;
        }
      }
      if(floor == gate && floor<20){
        // Finishing gate 10 in scene 1 rolls over to scene 2 floor 1, since floor is set to 0 and
        // then incremented. Any other gate, such as 4, unlocks the next floor, here 5.
        if(floor == 10 && sence == 1){
          floor = 0; sence = 2;
        }
        floor++;
        bool flag = false;
        // An existing row for the scene and floor is marked unlocked. A new row is added under key
        // Count + 1 only if no such row exists.
        foreach (KeyValuePair<string, JSONObject> item in TJO.FloorDictionary) {
          if(item.Value.GetField("GateID").n == sence && item.Value.GetField("ID").n == floor){
            flag = true;
            item.Value.SetField("ID",new JSONObject(floor));
            item.Value.SetField("Unlock",new JSONObject(1));
            item.Value.SetField("GateID",new JSONObject(sence));
            QueryUpdateDoc("Floor",TJO.FloorDictionary);
          }
        }
        if(!flag){
          int newid = TJO.FloorDictionary.Count;
          newid ++;
          JSONObject workOne = new JSONObject ();
          workOne.AddField("REALID",new JSONObject(newid));
          workOne.AddField("ID",new JSONObject(floor));
          workOne.AddField("Unlock",new JSONObject(1));
          workOne.AddField("GateID",new JSONObject(sence));
          TJO.FloorDictionary.Add(newid.ToString(),workOne);
          QueryUpdateDoc("Floor",TJO.FloorDictionary);
        }
      }
    }
  }
  /// <summary>
  /// Returns the coin price of power-up 1. GetEnergyBarPrice and GetPowerBarPrice return the stone
  /// prices of power-ups 2 and 3. Each returns 0 when the definition is absent.
  /// </summary>
  internal int GetHealthBarPrice()
  {
    foreach (KeyValuePair<string, JSONObject> item in TJO.PowerUpDictionary) {
      if(item.Value.GetField("ID").n == 1){
        return item.Value.GetField("CoinPrice").n;
      }
    }
    return 0;
  }
  internal int GetEnergyBarPrice()
  {
    foreach (KeyValuePair<string, JSONObject> item in TJO.PowerUpDictionary) {
      if(item.Value.GetField("ID").n == 2){
        return item.Value.GetField("StonePrice").n;
      }
    }
    return 0;
  }
  internal int GetPowerBarPrice()
  {
    foreach (KeyValuePair<string, JSONObject> item in TJO.PowerUpDictionary) {
      if(item.Value.GetField("ID").n == 3){
        return  item.Value.GetField("StonePrice").n;
      }
    }
    return 0;
  }
  /// <summary>
  /// Returns the stone price of the level after the given one, using realid = id + SkillPartCount *
  /// level. Skill 4 with SkillPartCount 5 at level 2 reads row 14, which GetSkillListInHand's
  /// formula assigns to level 3. An empty level counts as 1, and a skill that is not owned returns
  /// 0.
  /// </summary>
  internal int GetSkillNextLevelPrice(string id, string level)
  {
    if(string.IsNullOrEmpty(level)){
      level = "1";
    }
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerSkillDictionary) {
      if(item.Value.GetField("SkillID").n == int.Parse(id)){
        int realid = int.Parse(id) + item.Value.GetField("SkillPartCount").n * int.Parse(level);
        return TJO.SkillDictionary[realid.ToString()].GetField("StonePrice").n;
      }
    }
    return 0;
  }
  /// <summary>
  /// Looks up the row for the given level using SkillPartCount * (level - 1). SkillDamage is copied
  /// as stored, not divided by 100 as in GetSkillListInHand. A skill that is not owned returns an
  /// empty SkillData.
  /// </summary>
  public SkillData GetSkillInfo(string id, string level)
  {
    SkillData sd = new SkillData();
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerSkillDictionary) {
      if(item.Value.GetField("SkillID").n == int.Parse(id)){
          int realid = int.Parse(id) + item.Value.GetField("SkillPartCount").n * (int.Parse(level)-1);
          JSONObject item1 = TJO.SkillDictionary[realid.ToString()];
          sd.ID = item1.GetField("ID").n;
          sd.Name = item1.GetField("Name").str;
          sd.Level = item1.GetField("Level").n;
          sd.CD = item1.GetField("CD").n;
          sd.WeaponType = item1.GetField("WeaponType").n;
          sd.PartID = item1.GetField("PartID").n;
          sd.SkillCost = item1.GetField("SkillCost").n;
          sd.SkillDamage = item1.GetField("SkillDamage").n;
          sd.SkillDamageAdd = item1.GetField("SkillDamageAdd").n;
          sd.DuringTime = item1.GetField("DuringTime").n;
          return sd;
      }
    }
    return sd;
  }
  /// <summary>
  /// ID 0 means there is no recommendation for the gate; if several rows name the gate, the last
  /// one wins. IsMine is set when any owned weapon row has that ID.
  /// </summary>
  internal WeaponData GetRecommWeapon(int gate)
  {
    WeaponData wd = new WeaponData();
    wd.ID = 0;
    foreach (KeyValuePair<string, JSONObject> item in TJO.RecommWeaponDictionary) {
      if(item.Value.GetField("Gate").n == gate){
        int xid = item.Value.GetField("WeaponID").n;
        JSONObject item1 = TJO.WeaponDictionary[xid.ToString()];
        wd.ID = item1.GetField("ID").n;
        wd.Name = item1.GetField("Name").str;
        wd.Level = item1.GetField("Level").n;
        wd.WeaponType = item1.GetField("WeaponType").n;
        wd.CoinPrice = item1.GetField("CoinPrice").n;
        wd.StonePrice = item1.GetField("StonePrice").n;
        wd.BaseDamage = item1.GetField("BaseDamage").n;
      }
    }
    if(wd.ID > 0){
      foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerWeaponDictionary) {
        if(item.Value.GetField("WeaponID").n == wd.ID){
          wd.IsMine = true;
        }
      }
    }
    return wd;
  }

  /// <summary>
  /// Same as GetRecommWeapon but uses the gun tables, storing GunType in WeaponType.
  /// </summary>
  internal WeaponData GetRecommGun(int gate)
  {
    WeaponData wd = new WeaponData();
    wd.ID = 0;
    foreach (KeyValuePair<string, JSONObject> item in TJO.RecommGunDictionary) {
      if(item.Value.GetField("Gate").n == gate){
        int xid = item.Value.GetField("GunID").n;
        JSONObject item1 = TJO.GunDictionary[xid.ToString()];
        wd.ID = item1.GetField("ID").n;
        wd.Name = item1.GetField("Name").str;
        wd.Level = item1.GetField("Level").n;
        wd.WeaponType = item1.GetField("GunType").n;
        wd.CoinPrice = item1.GetField("CoinPrice").n;
        wd.StonePrice = item1.GetField("StonePrice").n;
        wd.BaseDamage = item1.GetField("BaseDamage").n;
      }
    }
    if(wd.ID > 0){
      foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerGunDictionary) {
        if(item.Value.GetField("GunID").n == wd.ID){
          wd.IsMine = true;
        }
      }
    }
    return wd;
  }
  /// <summary>
  /// Coins are reported to ZCStoreEventHandler as obtained, but stones are not, because isMarket is
  /// true. Zero or negative amounts are skipped.
  /// </summary>
  internal void DiscountPurchase(int countNum, int gemNum)
  {
    if (countNum > 0) {
      BuyCoin(countNum);
    }
    if (gemNum > 0) {
      BuyStone(gemNum, true);
    }

  }

  /// <summary>
  /// Credits the Price of the bank row whose Code matches. A code containing "coin" credits coins
  /// and any other code credits stones; neither is reported. An unmatched code credits 0.
  /// </summary>
  internal void Purchase(string code)
  {
    int c = 0;
    foreach (KeyValuePair<string, JSONObject> item in TJO.BankDictionary) {
      if(item.Value.GetField("Code").str == code){
        c = item.Value.GetField("Price").n;
      }
    }
    if(code.Contains("coin")){
      BuyCoin (c, true);
    }else{
      BuyStone (c, true);
    }
  }
  /// <summary>
  /// Only the exact text "COIN" credits coins; every other type credits stones. Both are reported.
  /// </summary>
  internal void PurchaseByMobile(string type, int count)
  {
    int n = count;
    if(type == "COIN"){
      BuyCoin(n);
    }else{
      BuyStone(n);
    }
  }

  /// <summary>
  /// Raises the slot count stored as Count on power-up 7 by one, up to a cap of 10, and returns the
  /// count after the attempt. Without a power-up 7 row it returns 0 and creates nothing.
  /// </summary>
  internal int BuyOnceAccessorySlot()
  {
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerPowerupDictionary) {
      if(item.Value.GetField("PowerupID").n == 7){
        int num = item.Value.GetField("Count").n;
        if(num < 10){
          num ++;
          item.Value.SetField("Count",new JSONObject(num));
          QueryUpdateDoc("PlayerPowerup",TJO.PlayerPowerupDictionary);
        }
        return num;
      }
    }
    return 0;
  }

  internal int GetAccessorySlotCount()
  {
    foreach (KeyValuePair<string, JSONObject> item in TJO.PlayerPowerupDictionary) {
      if(item.Value.GetField("PowerupID").n == 7){
        return item.Value.GetField("Count").n;
      }
    }
    return 0;
  }

  internal void SetSkin(string chgid)
  {
    TJO.PlayerDictionary["1"].SetField("EquippedSkin",new JSONObject(int.Parse(chgid)));
    QueryUpdateDoc("Player",TJO.PlayerDictionary);
  }

  IEnumerator Download(WWW www){
    yield return www;
  }
  /// <summary>
  /// Resets the stored scene and gate to 1 and makes sure both database files exist in persistent
  /// storage.
  /// </summary>
  internal void InitDatabase(){
    PlayerPrefs.SetInt("Scene", 1);
    PlayerPrefs.SetInt("Gate", 1);
    CheckDatabase("SpaceHunter.db");
    CheckDatabase("SpaceHunterNew.db");
  }
  /// <summary>
  /// Copies the database from StreamingAssets into persistentDataPath only if it is missing there.
  /// WWW is used because on Android streaming assets sit inside the package and cannot be opened as
  /// plain files. The loop blocks the main thread until the download finishes.
  /// </summary>
  public void CheckDatabase(string fname){
    string filepath = Application.persistentDataPath + "/" + fname;
    if(!File.Exists(filepath)){
      string filename = fname;
      string debugmsg = string.Empty;
      byte[] contents = null;
      string path = Application.streamingAssetsPath + "/" + filename;
      debugmsg += "asset path is: "+path;
      WWW www = new WWW(path);
      while (!www.isDone) { }
      contents = www.bytes;

      if(contents != null){
        try{
          using(FileStream fileStream = new FileStream(filepath,FileMode .Create ,FileAccess .Write )){
            fileStream.Write(contents,0,contents .Length );
          }
        } catch (Exception){
        }
      }
    }
  }

  /// <summary>
  /// Copies every power-up definition row, with no filtering.
  /// </summary>
  internal List<PowerupData> PowerupList () {
    List<PowerupData> list = new List<PowerupData>();
    foreach (KeyValuePair<string, JSONObject> item in TJO.PowerUpDictionary) {
      PowerupData wd = new PowerupData();
      wd.Name = item.Value.GetField("Name").str;
      wd.StonePrice = item.Value.GetField("StonePrice").n;
      wd.ID = item.Value.GetField("ID").n;
      wd.CoinPrice = item.Value.GetField("CoinPrice").n;
      wd.PowerupType = item.Value.GetField("PowerupType").n;
      wd.BuyLimit = item.Value.GetField("BuyLimit").n;
      wd.DesRow1 = item.Value.GetField("DesRow1").str;
      wd.DesRow2 = item.Value.GetField("DesRow2").str;
      wd.UnlockLevel = item.Value.GetField("UnlockLevel").n;
      list.Add(wd);
    }
    return list;
  }
  /// <summary>
  /// Counts unlocked floor rows across all gates instead of taking the highest ID, so 10 unlocked
  /// in one gate and 3 in another gives 13.
  /// </summary>
  public int GetMaxGate()
  {
    int fid = 0;
    foreach (KeyValuePair<string, JSONObject> item in TJO.FloorDictionary) {
        if(item.Value.GetField("Unlock").n==1){
            fid ++;
        }
    }
    return fid;
  }
}
