/*
 * Runs one combat level. Awake loads the current map, reads equipped crystals, spawns the first
 * enemy wave and creates the player prefab for the held weapon. Update then drives the wave loop,
 * the victory screen, timed health and energy injections and passive energy regeneration.
 * resetNumbers advances _nowWave and sets the pause before the next wave, which Update spawns once
 * waitTime has run out and _curentEnemyCount is zero. Click handlers spend stored bars or currency
 * on buffs, pause the game behind panels shown by moving them, and toggle zoom, sound and music,
 * saving choices through PlayerPrefs and ShopData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using SocialPlatforms = UnityEngine.SocialPlatforms;


public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads; nothing in this class resets or changes
    /// it.
    /// </summary>
    public static int EnemyKillCount = 0;

    /// <summary>
    /// Cached result of Instance(); cleared in OnDestroy so the next scene's manager is looked up
    /// afresh.
    /// </summary>
    private static SceneManager _instance;
    /// <summary>
    /// Lazily finds the GameObject named exactly "SceneManager" on the first call and caches its
    /// SceneManager component; later calls return the cache without searching.
    /// </summary>
    public static SceneManager Instance()
    {
        if (_instance == null)
        {
            GameObject SceneManagerObject = GameObject.Find("SceneManager");
            _instance = SceneManagerObject.GetComponent<SceneManager>();
        }
        return _instance;
    }

    public Light DirectLightInScene;
    public GameObject bloodEffect;
    public GameObject energyEffect;
    public GameObject attackEffect;

    /// <summary>
    /// Coin and stone panels and the exit prompt; the panels are shown and hidden by changing their
    /// local position, and Exit is also toggled active.
    /// </summary>
    public GameObject TakeCoin;
    public GameObject TakeStone;
    public GameObject Exit;

    /// <summary>
    /// Text labels for settings and HUD counts; bloodNum, energyNum and attackNum double as the
    /// stored bar counts that the bar click handlers parse with int.Parse.
    /// </summary>
    public SpriteText sound;
    public SpriteText music;
    public SpriteText bloodNum;
    public SpriteText energyNum;
    public SpriteText attackNum;
    public SpriteText moneyValue;
    public SpriteText diamandValue;
    public GameObject GameSet;

    public Material Skin;
    public HUD playerattributeTex;

    /// <summary>
    /// Enemies of the current wave still counted as alive. This class only raises it, by one per
    /// spawned monster; Update starts the next wave or the victory screen only once it reads zero.
    /// </summary>
    public int _curentEnemyCount;
    /// <summary>
    /// Sound-effect switch, set from the stored setting in InitSound and flipped by ClickSoundMa.
    /// </summary>
    public bool _enableSFX = true;

    public Camera sceneCamera;
    public Transform cameraCub;
    public GameObject BuyMoreTip;
    public AudioSource MoneySuccessAudio;
    /// <summary>
    /// Static flag reset to false in Awake each time a level loads.
    /// </summary>
    public static bool IsMoneyTip;

    GameObject currentScene;

    /// <summary>
    /// Live instances of the effect prefabs above; a non-null _bloodEffect or _energyEffect marks
    /// an injection still running, and Update destroys it when that injection ends.
    /// </summary>
    GameObject _bloodEffect;
    GameObject _energyEffect;
    GameObject _attackEffect;
    GameObject dieUI;
    GameObject victoryUI;
    PlayerLogicManager FirstPlayer;

    /// <summary>
    /// Health injection state for Update: while true, timeOK1 counts down to each tick and
    /// buxueTimes counts ticks, ending after six.
    /// </summary>
    bool canBloodInjection;
    float timeOK1;
    int buxueTimes;

    /// <summary>
    /// Energy injection counterparts of the fields above; this injection ends after ten ticks.
    /// </summary>
    float timeOK2;
    int bulanTimes;
    bool canEnergyInjection;

    /// <summary>
    /// Length in seconds of the attack buff and of its visual effect, both applied in
    /// ClickAttackBar.
    /// </summary>
    public float doubleAtkTime = 15f;
    /// <summary>
    /// Passive regeneration adds energyRecoverDelta points every energyRecoverSpaceTime seconds,
    /// capped at EnergyPointMax.
    /// </summary>
    public float energyRecoverDelta = 2.0f;
    public float energyRecoverSpaceTime = 1.0f;
    /// <summary>
    /// Starts at 5, so the first passive energy gain comes five seconds into the level; after that
    /// it is reloaded from energyRecoverSpaceTime.
    /// </summary>
    float energyRecoverTimer = 5.0f;

    /// <summary>
    /// Index into monsters of the wave last spawned or about to spawn; 0 is the wave spawned in
    /// InitEnemy, and resetNumbers moves it forward.
    /// </summary>
    int _nowWave;
    /// <summary>
    /// Countdown in seconds, set to 3 by resetNumbers after the last wave is cleared and lowered
    /// each frame in Update.
    /// </summary>
    float uiwaitTime;
    /// <summary>
    /// Delay before the next wave may spawn; Update lowers it each frame and spawns only when it is
    /// at or below zero.
    /// </summary>
    float waitTime;

    FollowTransform cameraFollow;

    GameObject MAP;
    MapInfo mapinfo;
    GameObject mapInstance;
    private int _enemyWaves;
    /// <summary>
    /// One monster list per wave, filled in InitEnemy from ShopData with wave numbers starting at
    /// 1, so monsters[i] holds wave i + 1.
    /// </summary>
    List<Monster>[] monsters;

    /// <summary>
    /// Pool of enemy controllers that SpawnOnceEnemy may reuse; entries come in through
    /// AddEnemyInAllEnemys and leave when reused.
    /// </summary>
    private List<EnemyController> AllEnemys = new List<EnemyController>();

    /// <summary>
    /// Equipped-crystal flags set in Awake and copied onto the player in InitPlayer, so they must
    /// be filled before InitPlayer runs.
    /// </summary>
    bool PlayerHasRecoveryHealthCrystal;
    bool PlayerHasRecoveryEnergyCrystal;
    bool PlayerhasLowerSPcrystal;
    bool PlayerhasIncreaseDamagecrystal;
    bool PlayerhasIncreaseHealthcrystal;

    public Transform SceneManagerTransform;

    /// <summary>
    /// Only the instance held in _instance clears the cache, so destroying a duplicate does not
    /// drop the live manager; it also asks Unity to unload assets no longer referenced.
    /// </summary>
    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
            FirstPlayer = null;
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Confirming the buy-more tip hides it and opens the stone panel, which also freezes game
    /// time.
    /// </summary>
    public void ClickYesBuyMore()
    {
        BuyMoreTip.SetActive(false);
        ClickStonejiaBtn();
    }

    public void ClickNOBuyMore()
    {
        BuyMoreTip.SetActive(false);
    }


    /// <summary>
    /// Each purchase button passes a fixed product id string to ShopData.Instance.MoneyPurchase;
    /// these methods change no labels themselves.
    /// </summary>
    public  void PurchaseCoins5500()
    {
        ShopData.Instance.MoneyPurchase("packcoin_one");
    }

    public void PurchaseCoins100000()
    {
        ShopData.Instance.MoneyPurchase("packcoin_two");
    }

    public  void PurchaseGems110()
    {
        ShopData.Instance.MoneyPurchase("packgem_one");
    }

    public void PurchaseGems2000()
    {
        ShopData.Instance.MoneyPurchase("packgem_two");
    }

    /// <summary>
    /// Setup order matters: level globals are reset, the map is placed and crystal flags are read,
    /// and only then are enemies spawned and the player created, since InitPlayer copies the
    /// crystal flags.
    /// </summary>
    private void Awake()
    {

        // Caps rendering at 50 frames per second; the timers in Update scale by Time.deltaTime, so
        // their durations do not depend on this value.
        Application.targetFrameRate = 50;
        // The pool is emptied so no controller left over from an earlier level can be reused.
        AllEnemys.Clear();
        cameraFollow = GameObject.FindGameObjectWithTag("CameraInScene").GetComponent<FollowTransform>();
        mapinfo = ShopData.Instance.GetCurrentMapInfo();
        AnalyticsEventHandler.Instance.StartLevel();
        GameGlobal.REVIVE_NUM = 0;
        GameGlobal.isPlayerDied = false;

        // The map prefab is loaded from Resources by the name in MapInfo and placed at MapPos with
        // the prefab's own rotation; mapInstance is what resetNumbers later searches for door
        // objects.
        MAP=Resources.Load(mapinfo.Name) as GameObject;
        mapInstance = Instantiate(MAP, mapinfo.MapPos, MAP.transform.rotation) as GameObject;
        IsMoneyTip = false;

        GameGlobal.currentSceneName = "HunterSpace";
        GameGlobal.isVictory = false;
        GameGlobal.currentGate = 0;

        InitSound();

        List<CrystalData> myCrystalList = ShopData.Instance.GetMyCrystalList();
         // Only crystals whose Equipped value is 1 count. IDs 6 to 10 each raise one flag and
         // other IDs are ignored; a repeated ID just sets the same flag again.
         myCrystalList = myCrystalList.Where(c => c.Equipped == 1).ToList();
         foreach (CrystalData cd in myCrystalList)
         {
             switch (cd.CrystalID)
             {
                 case 6:
                     PlayerhasLowerSPcrystal = true;
                     break;
                 case 7:
                     PlayerhasIncreaseDamagecrystal = true;
                     break;
                 case 8:
                     PlayerhasIncreaseHealthcrystal = true;
                     break;
                 case 9:
                     PlayerHasRecoveryHealthCrystal = true;
                     break;
                 case 10:
                     PlayerHasRecoveryEnergyCrystal = true;
                     break;
                 default:
                     break;
             }
         }
        // The first wave spawns immediately here, with no stagger and no waitTime.
        InitEnemy();
        InitPlayer();

        

    }
    /// <summary>
    /// Start runs after every Awake, so the camera is set from the stored zoom before the first
    /// frame, and an interstitial ad is requested now so ClickYES can show it.
    /// </summary>
    void Start()
    {
        LoadCameraSize();
        AdEventHandler.Instance.RequestInterstitial();
    }
   
    /// <summary>
    /// Brings the music and sound labels in line with the stored settings; their textId values are
    /// what ClickSoundMa and ClickMusicMa later read to decide which way to toggle.
    /// </summary>
    void InitSound()
    {
        if (!ShopData.Instance.IsMusicOn())
        {
            SoundManager.Instance.EnableBGM = false;
            music.Text = Language.Get("SET_MUSIC_OFF");
            music.textId = "SET_MUSIC_OFF";
        }
        else
        {
            SoundManager.Instance.EnableBGM = true;
            music.Text = Language.Get("SET_MUSIC_ON");
            music.textId = "SET_MUSIC_ON";
        }
        if (!ShopData.Instance.IsSoundOn())
        {
            _enableSFX = false;
            sound.Text = Language.Get("SET_SOUND_OFF");  
            sound.textId = "SET_SOUND_OFF";
        }
        else
        {
            _enableSFX = true;
            sound.Text = Language.Get("SET_SOUND_ON"); 
            sound.textId = "SET_SOUND_ON";
        }
    }

    /// <summary>
    /// Loads every wave at once and spawns wave 0 synchronously, counting each monster. With three
    /// waves of four monsters each, monsters has length 3 and _curentEnemyCount becomes 4.
    /// </summary>
    void InitEnemy()
    {
        _nowWave = 0;
        _curentEnemyCount = 0;
        _enemyWaves = ShopData.Instance.GetMonsterWaveTotal();
        monsters = new List<Monster>[_enemyWaves];
        for (int i = 0; i < _enemyWaves; i++)
        {
            monsters[i] = ShopData.Instance.GetMonsterListInWave(i + 1);
        }
        foreach (Monster m in monsters[_nowWave])
        {
            SpawnOnceEnemy(m);
            _curentEnemyCount++;
        }
    }

    /// <summary>
    /// Sets the body texture on the shared Skin material, fills the HUD counters, then creates the
    /// player prefab for the weapon type: 1 loads Player_Sword, 2 Player_Long and 3 Player_Double.
    /// Any other type creates no player and leaves FirstPlayer unset.
    /// </summary>
    void InitPlayer()
    {
        Skin.mainTexture = Resources.Load("Skin/" + ShopData.Instance.GetSkinOnBody()) as Texture;

        string weaponName = string.Empty;
        string gunName = string.Empty;
        // Both calls return a type number and hand back an item name through out; the names are
        // not used further here.
        int weaponType = ShopData.Instance.GetWeaponTypeInHand(out weaponName);
        int gunType = ShopData.Instance.GetGunTypeInHand(out gunName);

        // Called before the player exists, so the HUD labels are filled from ShopData even when no
        // player prefab is created.
        LoadIconInScene();

        switch (weaponType)
        {
            case 1:
                    // The returned object is not used. FirstPlayer is taken from
                    // PlayerLogicManager.Instance() right after instantiation, and then the five
                    // crystal flags are copied onto it.
                    GameObject short_p =UnityEngine.Object.Instantiate(Resources.Load("Player_Sword"), mapinfo.PlayerSpawnPos, Quaternion.identity) as GameObject;
                    FirstPlayer = PlayerLogicManager.Instance();
                    FirstPlayer.HANDSWORD = true;
                    FirstPlayer.hasRecoveryHealthcrystal = PlayerHasRecoveryHealthCrystal;
					FirstPlayer.hasRecoveryEnergycrystal = PlayerHasRecoveryEnergyCrystal;
                    FirstPlayer.hasLowerSPcrystal = PlayerhasLowerSPcrystal;
                    FirstPlayer.hasIncreaseDamagecrystal = PlayerhasIncreaseDamagecrystal;
                    FirstPlayer.hasIncreaseHealthcrystal = PlayerhasIncreaseHealthcrystal;

                    // Gun type 2 sets GUNISLONG, while 1 and every other value set GUNISSHORT, so
                    // exactly one gun flag is raised. The same choice repeats in the other two
                    // weapon branches.
                    if(gunType==1)
                    {
                        FirstPlayer.GUNISSHORT = true;
                    }
                    else if (gunType == 2)
                    {
                        FirstPlayer.GUNISLONG = true;
                    }
                    else
                    {
                        FirstPlayer.GUNISSHORT = true;
                    }
                   
                break;
            case 3:
                    GameObject double_p = UnityEngine.Object.Instantiate(Resources.Load("Player_Double"), mapinfo.PlayerSpawnPos, Quaternion.identity) as GameObject;
                    FirstPlayer = PlayerLogicManager.Instance();
                    FirstPlayer.HANDDOUBLE = true;
                    FirstPlayer.hasRecoveryHealthcrystal = PlayerHasRecoveryHealthCrystal;
                    FirstPlayer.hasRecoveryEnergycrystal = PlayerHasRecoveryEnergyCrystal;
                    FirstPlayer.hasLowerSPcrystal = PlayerhasLowerSPcrystal;
                    FirstPlayer.hasIncreaseDamagecrystal = PlayerhasIncreaseDamagecrystal;
                    FirstPlayer.hasIncreaseHealthcrystal = PlayerhasIncreaseHealthcrystal;

                    if (gunType == 1)
                    {
                        FirstPlayer.GUNISSHORT = true;
                    }
                    else if (gunType == 2)
                    {
                        FirstPlayer.GUNISLONG = true;
                    }
                    else
                    {
                        FirstPlayer.GUNISSHORT = true;
                    }
                   
                break;
            case 2:
                    GameObject long_p = UnityEngine.Object.Instantiate(Resources.Load("Player_Long"), mapinfo.PlayerSpawnPos, Quaternion.identity) as GameObject;
                    FirstPlayer = PlayerLogicManager.Instance();
					FirstPlayer.HANDLONG = true;
                    FirstPlayer.hasRecoveryHealthcrystal = PlayerHasRecoveryHealthCrystal;
                    FirstPlayer.hasRecoveryEnergycrystal = PlayerHasRecoveryEnergyCrystal;
                    FirstPlayer.hasLowerSPcrystal = PlayerhasLowerSPcrystal;
                    FirstPlayer.hasIncreaseDamagecrystal = PlayerhasIncreaseDamagecrystal;
                    FirstPlayer.hasIncreaseHealthcrystal = PlayerhasIncreaseHealthcrystal;

                    if (gunType == 1)
                    {
                        FirstPlayer.GUNISSHORT = true;
                    }
                    else if (gunType == 2)
                    {
                        FirstPlayer.GUNISLONG = true;
                    }
                    else
                    {
                        FirstPlayer.GUNISSHORT = true;
                    }
                   
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Advances to the next wave and picks how long Update waits before spawning it, using the
    /// Scene and Gate values stored in PlayerPrefs. Most combinations keep the scene default of 3
    /// seconds, and listed waves get 1 or 2. A few also point the camera at a named child of the
    /// map, open its DoorInScene and wait 4 seconds, or 2 when nested in a 1-second case. Example:
    /// Scene 1, Gate 3, _nowWave becoming 5 opens S1G3W56 and sets waitTime to 4.
    /// </summary>
    public void resetNumbers()
    {
     
        _nowWave += 1;
        int currentScene = PlayerPrefs.GetInt("Scene");
        int currentGate = PlayerPrefs.GetInt("Gate");
        // Without a map instance no delay is chosen, and waitTime keeps whatever value Update left
        // in it; the same happens for any Scene value other than 1 or 2.
        if (mapInstance!= null)
        {
            switch (currentScene)
            {
                case 1: waitTime = 3.0f;

                    // Gates outside 1 to 10 keep the scene default of 3 seconds.
                    switch (currentGate)
                    {
                        case 1:
                            waitTime = 2f;
                            if (_nowWave == 1)
                            {
                                waitTime = 1f;
                            }
                            break;
                        case 2:
                            if (_nowWave == 2 || _nowWave == 3 || _nowWave == 5 || _nowWave == 6 || _nowWave == 8 || _nowWave == 9 || _nowWave == 11 || _nowWave == 13)
                            {
                                waitTime = 1f;
                            }
                            break;
                        case 3:
                            if (_nowWave == 1 || _nowWave == 3 || _nowWave == 4 || _nowWave == 6 || _nowWave == 7)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 5)
                            {
                                // FindChild searches the map root's children by exact name. The
                                // named child must exist, because the result is dereferenced
                                // without a check; the camera follow target is moved to it before
                                // its door state is set to OPEN.
                                GameObject g5 = mapInstance.transform.FindChild("S1G3W56").gameObject;
                                cameraFollow.targetTransform = g5.transform;
                                g5.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 4:
                            if (_nowWave == 1 || _nowWave == 2 || _nowWave == 4)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 6 || _nowWave == 7)
                            {
                                waitTime = 2f;
                            }
                            else if (_nowWave == 3)
                            {
                                GameObject g3 = mapInstance.transform.FindChild("S1G4W34").gameObject;
                                cameraFollow.targetTransform = g3.transform;
                                g3.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 5:
                            if (_nowWave == 1 || _nowWave == 4 || _nowWave == 6 || _nowWave == 7)
                            {
                                waitTime = 1f;
                                if (_nowWave == 6)
                                {
                                    GameObject g6 = mapInstance.transform.FindChild("S1G5W67").gameObject;
                                    cameraFollow.targetTransform = g6.transform;
                                    g6.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                    waitTime = 2f;
                                }
                            }
                            else if (_nowWave == 2)
                            {
                                GameObject g2 = mapInstance.transform.FindChild("S1G5W23").gameObject;
                                cameraFollow.targetTransform = g2.transform;
                                g2.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 6:
                            if (_nowWave == 1 || _nowWave == 4 || _nowWave == 5 || _nowWave == 6 || _nowWave == 7)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 8)
                            {
                                waitTime =2f;
                            }
                            else if (_nowWave == 2)
                            {
                                GameObject g2 = mapInstance.transform.FindChild("S1G6W23").gameObject;
                                cameraFollow.targetTransform = g2.transform;
                                g2.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 7:
                            if (_nowWave == 1 || _nowWave == 3 || _nowWave == 5 || _nowWave == 6)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 2)
                            {
                                GameObject g2 = mapInstance.transform.FindChild("S1G7W23").gameObject;
                                cameraFollow.targetTransform = g2.transform;
                                g2.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            else if (_nowWave == 7)
                            {
                                GameObject g7 = mapInstance.transform.FindChild("S1G7W78").gameObject;
                                cameraFollow.targetTransform = g7.transform;

                                g7.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 8:
                            if (_nowWave == 1 || _nowWave == 5 || _nowWave == 8)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 2)
                            {
                                GameObject g2 = mapInstance.transform.FindChild("S1G8W23").gameObject;
                                cameraFollow.targetTransform = g2.transform;
                                g2.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            else if (_nowWave == 6)
                            {
                                GameObject g6 = mapInstance.transform.FindChild("S1G8W67").gameObject;
                                cameraFollow.targetTransform = g6.transform;
                                g6.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            else if (_nowWave == 7)
                            {
                                GameObject g7 = mapInstance.transform.FindChild("S1G8W78").gameObject;
                                cameraFollow.targetTransform = g7.transform;

                                g7.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 9:
                            if (_nowWave == 1 || _nowWave == 4 || _nowWave == 5 || _nowWave == 7)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 2)
                            {
                                waitTime = 2f;
                            }
                            else if (_nowWave == 6)
                            {
                                GameObject g6 = mapInstance.transform.FindChild("S1G9W67").gameObject;
                                cameraFollow.targetTransform = g6.transform;
                                g6.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 10:
                            if(_nowWave==1||_nowWave==3||_nowWave==8)
                            {
                                waitTime=1f;
                            }
                            else if(_nowWave==4)
                            {
                                GameObject g4 = mapInstance.transform.FindChild("S1G10W45").gameObject;
                                cameraFollow.targetTransform = g4.transform;
                                g4.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        default:
                            break;
                    }

                    break;
                // Same pattern as scene 1, with its own table of waves and door names.
                case 2: waitTime = 3.0f;
                    switch (currentGate)
                    {
                        // Gate 1 of scene 2 waits 2 seconds for every wave; the inner check sets
                        // the same value.
                        case 1:
                            waitTime = 2f;
                            if (_nowWave ==1 || _nowWave == 2 || _nowWave == 3 || _nowWave == 4)
                            {
                                waitTime = 2f;
                            }
                            break;
                        case 2:
                            if (_nowWave == 1 || _nowWave == 2 || _nowWave == 4)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 3)
                            {
                                GameObject g3 = mapInstance.transform.FindChild("S2G2W34").gameObject;
                                cameraFollow.targetTransform = g3.transform;
                                g3.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 3:
                            if (_nowWave == 2 || _nowWave == 3 || _nowWave == 5)
                            {
                                waitTime = 1f;
                                if (_nowWave == 3)
                                {
                                    GameObject g3 = mapInstance.transform.FindChild("S2G3W34").gameObject;
                                    cameraFollow.targetTransform = g3.transform;
                                    g3.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                    waitTime = 2f;
                                }
                            }
                            break;
                        case 4:
                            if (_nowWave == 2 || _nowWave == 5)
                            {
                                waitTime = 1f;
                                if (_nowWave == 5)
                                {
                                    GameObject g5 = mapInstance.transform.FindChild("S2G4W56").gameObject;
                                    cameraFollow.targetTransform = g5.transform;
                                    g5.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                    waitTime = 2f;
                                }
                            }
                            else if (_nowWave == 3)
                            {
                                GameObject g3 = mapInstance.transform.FindChild("S2G4W34").gameObject;
                                cameraFollow.targetTransform = g3.transform;
                                g3.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 5:
                            if (_nowWave == 2 || _nowWave == 4 || _nowWave == 7)
                            {
                                waitTime = 1f;
                                if (_nowWave == 4)
                                {
                                    GameObject g4 = mapInstance.transform.FindChild("S2G5W45").gameObject;
                                    cameraFollow.targetTransform = g4.transform;
                                    g4.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                    waitTime = 2f;
                                }
                            }
                            else if (_nowWave == 3)
                            {
                                GameObject g3 = mapInstance.transform.FindChild("S2G5W34").gameObject;
                                cameraFollow.targetTransform = g3.transform;
                                g3.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 6:
                            if (_nowWave == 1 || _nowWave == 3 || _nowWave == 5)
                            {
                                waitTime = 1f;

                                if (_nowWave == 1)
                                {
                                    GameObject g1 = mapInstance.transform.FindChild("S2G6W12").gameObject;
                                    cameraFollow.targetTransform = g1.transform;
                                    g1.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                    waitTime = 2f;
                                }

                            }
                            else if(_nowWave ==2)
                            {
                                GameObject g2 = mapInstance.transform.FindChild("S2G6W23").gameObject;
                                cameraFollow.targetTransform = g2.transform;
                                g2.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 7:
                            if (_nowWave == 3)
                            {
                                waitTime = 1f;
                            }
                            else if (_nowWave == 1 || _nowWave == 5)
                            {
                                waitTime = 2f;
                            }
                            else if (_nowWave == 4)
                            {
                                GameObject g4 = mapInstance.transform.FindChild("S2G7W45").gameObject;
                                cameraFollow.targetTransform = g4.transform;
                                g4.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                waitTime = 4f;
                            }
                            break;
                        case 8:
                            if (_nowWave == 2 || _nowWave == 4 || _nowWave == 5 || _nowWave == 7 || _nowWave == 9 || _nowWave == 10 || _nowWave == 11)
                            {
                                waitTime = 1f;
                            }
                           
                            break;
                        case 9:
                            if (_nowWave == 2 || _nowWave == 3)
                            {
                                waitTime = 1f;
                                if (_nowWave == 3)
                                {
                                    GameObject g3 = mapInstance.transform.FindChild("S2G9W34").gameObject;
                                    cameraFollow.targetTransform = g3.transform;
                                    g3.GetComponent<DoorInScene>().state = EnemyStatic.DoorState.OPEN;
                                    waitTime = 2f;
                                }
                            }
                            else if (_nowWave == 5)
                            {
                                waitTime = 2f;
                            }
                            break;
                        case 10:
                            if (_nowWave == 1 || _nowWave == 2 || _nowWave == 3 || _nowWave == 6 || _nowWave == 7 || _nowWave == 8)
                            {
                                waitTime = 1f;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }
        // Once the last wave index is reached with no enemies counted, uiwaitTime starts a
        // 3-second countdown.
        if(_curentEnemyCount==0&&_nowWave==_enemyWaves)
        {
            uiwaitTime = 3f;
        }
    }

    /// <summary>
    /// Every timer here uses Time.deltaTime, so all of them, and the WaitForSeconds coroutines,
    /// stop while a panel holds Time.timeScale at 0. FirstPlayer is read every frame, so InitPlayer
    /// must have set it.
    /// </summary>
    void Update()
    {
        // waitTime can end slightly below zero; the spawn check below only needs it at or under
        // zero.
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
        }

        if (uiwaitTime > 0)
        {
            uiwaitTime -= Time.deltaTime;
        }

        // The next wave starts only when the delay has elapsed and no enemy is counted. SpawnEnemy
        // raises the count synchronously before its coroutines run, so this branch does not fire
        // again on the following frame. Because SpawnEnemy leaves _nowWave unchanged, resetNumbers
        // has to advance it between waves.
        if (waitTime <= 0 && _curentEnemyCount == 0)
        {
           
            if (_nowWave < _enemyWaves)
            {
                SpawnEnemy();
            }
            else
            {
                // victoryUI doubles as a once-only guard: the screen is built a single time and
                // only while the player still has hit points. The player then stops taking damage
                // and shooting, its component is disabled and the left joystick is hidden.
                if (victoryUI == null && FirstPlayer.HitPoint > 0)
                {
                    FirstPlayer._canHurt = false;
                    FirstPlayer._canShoot = false;
                    victoryUI = Instantiate(Resources.Load("Others/Victory"), new Vector3(0f, 0f, 50f), Quaternion.identity) as GameObject;
                    victoryUI.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                    FirstPlayer.enabled = false;
                    FirstPlayer.moveJoyLeft.SetActive(false);

                }
            }
        }

        // A health injection adds 100 hit points per tick for six ticks. timeOK1 is 0 when it
        // starts, so the first tick lands on the next Update and the rest follow every 0.5 s: 600
        // points over about 2.5 seconds. After that the counters reset and the effect is
        // destroyed.
        if (canBloodInjection)
        {
            timeOK1 -= Time.deltaTime;
            if (timeOK1 <= 0f)
            {
                FirstPlayer.HitPoint += 100f;
                buxueTimes += 1;
                if (buxueTimes == 6)
                {
                    canBloodInjection = false;
                    timeOK1 = 0;
                    buxueTimes = 0;
                    Destroy(_bloodEffect);
                }
                else
                {
                    timeOK1 = 0.5f;
                }
            }
        }
        // An energy injection adds 10% of EnergyPointMax per tick for ten ticks: an immediate
        // first tick, then one every 0.5 s. With a maximum of 200 that is 20 per tick and 200 in
        // about 4.5 seconds. This step adds without clamping; the regeneration step below clamps
        // the value when it next fires.
        if (canEnergyInjection)
        {
            timeOK2 -= Time.deltaTime;
            if (timeOK2 <= 0f)
            {
                FirstPlayer.EnergyPoint += FirstPlayer.EnergyPointMax * 0.1f;
                bulanTimes += 1;
                if (bulanTimes == 10)
                {
                    canEnergyInjection = false;
                    timeOK2 = 0;
                    bulanTimes = 0;
                    Destroy(_energyEffect);
                }
                else
                {
                    timeOK2 = 0.5f;
                }
            }
        }
        // Passive regeneration: with the defaults, energy rises by 2 once the first 5 seconds pass
        // and then every second after, clamped to EnergyPointMax each time.
        energyRecoverTimer -= Time.deltaTime;
        if (energyRecoverTimer < 0)
        {
            FirstPlayer.EnergyPoint += energyRecoverDelta;
            if (FirstPlayer.EnergyPoint > FirstPlayer.EnergyPointMax)
            {
                FirstPlayer.EnergyPoint = FirstPlayer.EnergyPointMax;
            }
            energyRecoverTimer = energyRecoverSpaceTime;
        }

    }

    /// <summary>
    /// Waits the given seconds of scaled time, then spawns one monster that SpawnEnemy has already
    /// counted.
    /// </summary>
    private IEnumerator WaitTimeSpawnEnemy(Monster m, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SpawnOnceEnemy(m);
    }

    /// <summary>
    /// Schedules every monster of wave _nowWave with delays growing by 0.2 s, so four monsters
    /// appear at 0.2, 0.4, 0.6 and 0.8 seconds. The local waitTime hides the field of the same name
    /// and leaves the wave delay untouched.
    /// </summary>
    public void SpawnEnemy()
    {
        float waitTime = 0;
        foreach (Monster m in monsters[_nowWave])
        {
            waitTime += 0.2f;
            _curentEnemyCount++;
            StartCoroutine(WaitTimeSpawnEnemy(m, waitTime));
        }
        // Only for Scene 1, Gate 1, wave index 4, ControlManager's WhenFirstBossFound is called
        // four seconds after the wave is scheduled.
        if (PlayerPrefs.GetInt("Scene") == 1 && PlayerPrefs.GetInt("Gate") == 1 && _nowWave == 4)
        {
            StartCoroutine(WaitShowBigSkill(4.0f));
        }
    }

    /// <summary>
    /// Places one monster, reusing a pooled controller when one matches, and applies the monster's
    /// stats to it.
    /// </summary>
    private void SpawnOnceEnemy(Monster m)
    {
        GameObject enemyO = null;
        // A pooled enemy matches when its name equals the prefab name plus the "(Clone)" suffix
        // Unity gives instantiated objects, and its other-type value equals OthersID. The first
        // match is taken and removed from the pool so it cannot be handed out twice.
        EnemyController ee = AllEnemys.Where(e => e.name == m.Name + "(Clone)" && (int)e._myOtherType == m.OthersID).FirstOrDefault();
        if (ee != null)
        {
            AllEnemys.Remove(ee);
            enemyO = ee.gameObject;
            // The reused object is detached from any parent, moved to the monster's position and
            // put back on the enemy layer before its stats are rewritten.
            enemyO.transform.parent = null;
            enemyO.transform.position = new Vector3(m.PositionX, m.PositionY, m.PositionZ);
            enemyO.gameObject.layer = EnemyStatic.ENEMY_LAYER;
        }
        else
        {
            // With no pooled match, a new instance is loaded from Resources under Enemy/ plus the
            // monster name.
            enemyO = Instantiate(Resources.Load("Enemy/" + m.Name), new Vector3(m.PositionX, m.PositionY, m.PositionZ), Quaternion.identity) as GameObject;
        }
        EnemyController enemy = enemyO.GetComponent<EnemyController>();
        enemy._myType = (EnemyStatic.EnemyType)m.EnemyType;
        enemy._myOtherType = (EnemyStatic.EnemyOtherType)m.OthersID;
        enemy._myAttackType = (EnemyStatic.AttackType)m.AttackType;
        enemy._mySkillType = (EnemyStatic.SkillType)m.SkillType;
        enemy._myWeaponType = (EnemyStatic.WeaponType)m.WeaponType;
        // Current and maximum hit points both start from BloodValue, so a reused enemy comes back
        // at full health.
        enemy._hitPointMax = enemy._hitPoint = m.BloodValue;
        enemy.damage = m.PowerValue;
        enemy.exp = m.ExpValue;
        enemy.CoinPosi = m.CoinDropPL;
        enemy.CoinNum = m.CoinDropNum;
        // Enemies of wave 0 get an idle distance of 1; in later waves, bosses get 30 and all
        // others 1000.
        if (_nowWave == 0)
        {
            enemy._idleDistance = 1f;
        }
        else if (enemy._myType == EnemyStatic.EnemyType.BOSS)
        {
            enemy._idleDistance = 30f;
        }
        else
        {
            enemy._idleDistance = 1000f;
        }

        // Unity runs Start only once per component by itself, so a reactivated pooled enemy has
        // Start called by hand to initialise again; an enemy that is already active is left to
        // Unity.
        if (!enemyO.activeSelf)
        {
            enemyO.SetActive(true);
            enemy.Start();
        }
    }
    /// <summary>
    /// Delays the WhenFirstBossFound call in scaled seconds, so the wait also stops while the game
    /// is paused.
    /// </summary>
    private IEnumerator WaitShowBigSkill(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ControlManager.Instance().WhenFirstBossFound();
    }

    /// <summary>
    /// The energyNum label holds the stored energy-bar count and is parsed as the state; nothing
    /// happens at 100 or more or with a dead player. With no injection running, one bar is spent to
    /// start one, and at zero bars 2 stones start it directly. When the HUD energy blockage value
    /// is 10, no injection starts and a click buys a bar instead. While an injection runs, a click
    /// buys a bar for 2 stones if fewer than 99 are held. A failed stone payment opens the stone
    /// panel.
    /// </summary>
    private void ClickEnergyBar()
    {
        if (int.Parse(energyNum.Text) < 100 && FirstPlayer._hitPoint > 0)
        {
            // _energyEffect exists only while an injection runs, so this check separates starting
            // an injection from buying extra bars.
            if (!_energyEffect)
            {
                if (playerattributeTex.currenEnergyBlockageNum == 10)
                {
                    if (int.Parse(energyNum.Text) < 99)
                    {
                        int diamondcost = 0;
                        if (ShopData.Instance.ConsumeStone(2, out diamondcost, false))
                        {
							// The out value from ConsumeStone is shown as the new stone count.
							diamandValue.Text = diamondcost.ToString();
                            ShopData.Instance.AddOnceEnergyBar(1);
                            energyNum.Text = (int.Parse(energyNum.Text) + 1).ToString();
                        }
                        else
                        {
                            ClickStonejiaBtn();
                        }
                    }
                }
                else if (int.Parse(energyNum.Text) == 0)
                {
                    int diamondcost = 0;
                    if (ShopData.Instance.ConsumeStone(2, out diamondcost, false))
                    {
                        diamandValue.Text = diamondcost.ToString();
                        _energyEffect = Instantiate(energyEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
                        _energyEffect.transform.parent = FirstPlayer.transform;
                        canEnergyInjection = true;
                    }
                    else
                    {
                        ClickStonejiaBtn();
                    }
                }
                else
                {

                    // Example: a label of 3 becomes 2, ShopData records the spent bar, and the
                    // effect is parented to the player so it follows them.
                    energyNum.Text = (int.Parse(energyNum.Text) - 1).ToString();
                    ShopData.Instance.ConsumeOnceEnergyBar();
                    _energyEffect = Instantiate(energyEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
                    _energyEffect.transform.parent = FirstPlayer.transform;
                    canEnergyInjection = true;
                }
            }
            else if (int.Parse(energyNum.Text) < 99)
            {
                int diamondcost = 0;
                if (ShopData.Instance.ConsumeStone(2, out diamondcost, false))
                {
                    diamandValue.Text = diamondcost.ToString();
                    ShopData.Instance.AddOnceEnergyBar(1);
                    energyNum.Text = (int.Parse(energyNum.Text) + 1).ToString();
                }
                else
                {
                    ClickStonejiaBtn();
                }
            }
        }
    }

    /// <summary>
    /// Works like ClickEnergyBar, but uses the player's _hasAttackBuff flag as the running state
    /// and has no HUD limit check. Starting the buff spends a bar, or 2 stones when none are left;
    /// it sets increaseBuffTime to doubleAtkTime and destroys the effect after the same time.
    /// During a buff, a click buys a bar for 2 stones while fewer than 99 are held.
    /// </summary>
    private void ClickAttackBar()
    {
        if (int.Parse(attackNum.Text) < 100 && FirstPlayer._hitPoint > 0)
        {
            if (!FirstPlayer._hasAttackBuff)
            {
                if (int.Parse(attackNum.Text) == 0)
                {
                    int diamondcost = 0;
                    if (ShopData.Instance.ConsumeStone(2, out diamondcost, false))
                    {
                        diamandValue.Text = diamondcost.ToString();
                        GameObject works = Instantiate(attackEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
                        works.transform.parent = FirstPlayer.transform;
                        // The buff length and the effect lifetime come from the same field, so
                        // they last equally long: 15 seconds by default.
                        FirstPlayer.increaseBuffTime = doubleAtkTime;
                        FirstPlayer._hasAttackBuff = true;
                        Destroy(works, doubleAtkTime);
                    }
                    else
                    {
                        ClickStonejiaBtn();
                    }
                }
                else
                {
                    attackNum.Text = (int.Parse(attackNum.Text) - 1).ToString();
                    ShopData.Instance.ConsumeOncePowerBar();
                    GameObject works = Instantiate(attackEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
                    works.transform.parent = FirstPlayer.transform;
                    FirstPlayer.increaseBuffTime = doubleAtkTime;
                    FirstPlayer._hasAttackBuff = true;
                    Destroy(works, doubleAtkTime);
                }
            }
            else
            {
                if (int.Parse(attackNum.Text) < 99)
                {
                    int diamondcost = 0;
                    if (ShopData.Instance.ConsumeStone(2, out diamondcost, false))
                    {
                        diamandValue.Text = diamondcost.ToString();
                        ShopData.Instance.AddOncePowerBar(1);
                        attackNum.Text = (int.Parse(attackNum.Text) + 1).ToString();
                    }
                    else
                    {
                        ClickStonejiaBtn();
                    }
                }
            }
           

        }
    }

    /// <summary>
    /// Health counterpart of ClickEnergyBar. Purchases and direct starts cost 100 coins instead of
    /// 2 stones, and the HUD limit value is currentHpBlockageNum equal to 11. A failed payment
    /// opens the coin panel through ClickGoldjiaBtn.
    /// </summary>
    private void ClickBloodBar()
    {
        if (int.Parse(bloodNum.Text) < 100 && FirstPlayer._hitPoint > 0)
        {
            if (!_bloodEffect)
            {
                if (playerattributeTex.currentHpBlockageNum == 11)
                {
                    if (int.Parse(bloodNum.Text) < 99)
                    {
                        int coinCost = 0;
                        if (ShopData.Instance.ConsumeCoin(100, out coinCost, false))
                        {
                            moneyValue.Text = coinCost.ToString();
                            ShopData.Instance.AddOnceHealthBar(1);
                            bloodNum.Text = (int.Parse(bloodNum.Text) + 1).ToString();
                        }
                        else
                        {
                            ClickGoldjiaBtn();
                        }
                    }
                }
                else if (int.Parse(bloodNum.Text) == 0)
                {
                    int coinCost = 0;
                    if (ShopData.Instance.ConsumeCoin(100, out coinCost, false))
                    {
                        moneyValue.Text = coinCost.ToString();
                        _bloodEffect = Instantiate(bloodEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
                        _bloodEffect.transform.parent = FirstPlayer.transform;
                        canBloodInjection = true;
                    }
                    else
                    {
                        ClickGoldjiaBtn();
                    }
                }
                else
                {
                    bloodNum.Text = (int.Parse(bloodNum.Text) - 1).ToString();
                    ShopData.Instance.ConsumeOnceHealthBar();
                    _bloodEffect = Instantiate(bloodEffect, FirstPlayer.transform.position, Quaternion.identity) as GameObject;
                    _bloodEffect.transform.parent = FirstPlayer.transform;
                    canBloodInjection = true;
                }
            }
            else if (int.Parse(bloodNum.Text) < 99)
            {
                int coinCost = 0;
                if (ShopData.Instance.ConsumeCoin(100, out coinCost, false))
                {
                    moneyValue.Text = coinCost.ToString();
                    ShopData.Instance.AddOnceHealthBar(1);
                    bloodNum.Text = (int.Parse(bloodNum.Text) + 1).ToString();
                }
                else
                {
                    ClickGoldjiaBtn();
                }
            }
        }
    }

    /// <summary>
    /// Hides the left joystick and zeroes the move joystick position.
    /// </summary>
    void ResumeJoy()
    {
        PlayerLogicManager.Instance().moveJoyLeft.SetActive(false);
        PlayerLogicManager.Instance().moveJoystick.Position = Vector2.zero;
    }

    /// <summary>
    /// Shows the coin panel by moving it to local position (0, 0, -140) and freezes game time.
    /// ClickCoinCancelBtn moves it back to x 6000 and restores time, and the stone pair below works
    /// the same way.
    /// </summary>
    void ClickGoldjiaBtn()
    {
        PlayerLogicManager.Instance().moveJoyLeft.SetActive(false);
        Time.timeScale = 0;
        TakeCoin.transform.localPosition = new Vector3(0, 0, -140f);
    }

    void ClickStonejiaBtn()
    {
        PlayerLogicManager.Instance().moveJoyLeft.SetActive(false);
        Time.timeScale = 0;
        TakeStone.transform.localPosition = new Vector3(0, 0, -140f);
    }

    /// <summary>
    /// Restores Time.timeScale to 1, which restarts every Update timer and any pending spawn
    /// coroutine.
    /// </summary>
    void ClickCoinCancelBtn()
    {
        TakeCoin.transform.localPosition = new Vector3(6000f, 0, -140f);
        PlayerLogicManager.Instance().ResumeJoy();
        Time.timeScale = 1f;
    }

    void ClickStoneCancelBtn()
    {
        TakeStone.transform.localPosition = new Vector3(6000f, 0, -140f);
        PlayerLogicManager.Instance().ResumeJoy();
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Closes an open exit prompt first so only the settings panel shows, then freezes game time.
    /// </summary>
    void ClickGameSet()
    {
        PlayerLogicManager.Instance().moveJoyLeft.SetActive(false);
        if (Exit.activeSelf)
        {
            Exit.SetActive(false);
        }
        GameSet.transform.localPosition = new Vector3(0, 0, 160f);
        Time.timeScale = 0;
    }

    void ClickCamera()
    {
        ReSizeCamera();
    }

    /// <summary>
    /// Zoom toggles on the current camera value: 15 switches to 25, and any other value switches to
    /// 15.
    /// </summary>
    void ReSizeCamera()
    {
        if (sceneCamera.fieldOfView == 15)
        {
            FarSize();
        }
        else
        {
            NearSize();
        }
    }
    /// <summary>
    /// With no stored key or a stored 25 the camera starts far; any other stored value starts near.
    /// </summary>
    public void LoadCameraSize()
    {
        if (!PlayerPrefs.HasKey("fieldOfView") || PlayerPrefs.GetInt("fieldOfView") == 25)
        {
            FarSize();
            
        }
        else
        {
            NearSize();
           
        }
    }
    /// <summary>
    /// Each zoom setter also saves its field of view to PlayerPrefs and resizes cameraCub.
    /// FOUR_THREE and THREE_TWO screens get narrower scales, 3.6 by 2.8 near and 7.0 by 5 far,
    /// against 4.9 by 2.74 and 8.2 by 5 otherwise.
    /// </summary>
    void NearSize()
    {
        sceneCamera.fieldOfView = 15;
        PlayerPrefs.SetInt("fieldOfView", 15);
        if (UIUtils.GetScreenRatioIndex() == UIUtils.ScreenRatio.FOUR_THREE || UIUtils.GetScreenRatioIndex() == UIUtils.ScreenRatio.THREE_TWO)
        {
            cameraCub.localScale = new Vector3(3.6f, 2.8f, 5f);
        }
        else
        {
            cameraCub.localScale = new Vector3(4.9f, 2.74f, 5f);
        }
    }

    void FarSize()
    {
        sceneCamera.fieldOfView = 25;
        PlayerPrefs.SetInt("fieldOfView", 25);
        if (UIUtils.GetScreenRatioIndex() == UIUtils.ScreenRatio.FOUR_THREE || UIUtils.GetScreenRatioIndex() == UIUtils.ScreenRatio.THREE_TWO)
        {
            cameraCub.localScale = new Vector3(7.0f, 5f, 5f);
        }
        else
        {
            cameraCub.localScale = new Vector3(8.2f, 5f, 5f);
        }
    }

    /// <summary>
    /// Swaps the settings panel for the exit prompt; Time.timeScale is left as it is until ClickNO
    /// or ClickYES sets it back to 1.
    /// </summary>
    void ClickExit()
    {
        GameSet.transform.localPosition = new Vector3(6000f, 0, -20f);
        Exit.SetActive(true);
        Exit.transform.localPosition = new Vector3(0, 0, -20f);
    }

    /// <summary>
    /// The current state is read from the label's textId, not from ShopData, so it relies on
    /// InitSound having matched the two; the change is then stored through ShopData.
    /// </summary>
    void ClickSoundMa()
    {
        if (sound.textId == "SET_SOUND_ON")
        {
            _enableSFX = false;
            sound.Text =Language.Get("SET_SOUND_OFF");
            sound.textId = "SET_SOUND_OFF";
            ShopData.Instance.CloseSound();

        }
        else
        {
            _enableSFX = true;
            sound.Text = Language.Get("SET_SOUND_ON"); 
            sound.textId = "SET_SOUND_ON";
            ShopData.Instance.OpenSound();
        }
    }

    /// <summary>
    /// Music toggle on the same scheme: it switches SoundManager's background music and stores the
    /// choice.
    /// </summary>
    void ClickMusicMa()
    {
        if (music.textId == "SET_MUSIC_ON")
        {
            SoundManager.Instance.EnableBGM = false;
            music.Text =Language.Get("SET_MUSIC_OFF");
            music.textId = "SET_MUSIC_OFF";
            ShopData.Instance.CloseMusic();

        }
        else
        {
            SoundManager.Instance.EnableBGM = true;
            music.Text = Language.Get("SET_MUSIC_ON");
            music.textId = "SET_MUSIC_ON";
            ShopData.Instance.OpenMusic();
        }
    }

    /// <summary>
    /// Undoes ClickGameSet: joystick input is restored, time runs again and the settings panel is
    /// moved away to x 6000.
    /// </summary>
    void ClickResume()
    {
        PlayerLogicManager.Instance().ResumeJoy();
        Time.timeScale = 1f;
        GameSet.transform.localPosition = new Vector3(6000f, 0, 0);
    }

    /// <summary>
    /// Dismisses the exit prompt and resumes play.
    /// </summary>
    void ClickNO()
    {
        Time.timeScale = 1f;
        PlayerLogicManager.Instance().ResumeJoy();
        Exit.transform.localPosition = new Vector3(6000f, 0, -20f);
    }

    void ClickYES()
    {
        // Time.timeScale is global and survives scene changes, so it is set back to 1 before
        // leaving for the shop; the interstitial requested in Start is then shown.
        Time.timeScale = 1f;
        GameGlobal.ReturnShop();
        AdEventHandler.Instance.ShowInterstitial();
    }

    /// <summary>
    /// Fills all five HUD counters from ShopData; the bar labels written here are what the bar
    /// click handlers later parse as the current counts.
    /// </summary>
    public void LoadIconInScene()
    {
        moneyValue.Text = ShopData.Instance.GetCoin(false).ToString();
        diamandValue.Text = ShopData.Instance.GetStone(false).ToString();
        bloodNum.Text = ShopData.Instance.GetHealthBarNum().ToString();
        energyNum.Text = ShopData.Instance.GetEnergyBarNum().ToString();
        attackNum.Text = ShopData.Instance.GetPowerBarNum().ToString();

    }

    /// <summary>
    /// Each refresh reloads one currency label from ShopData, the same way LoadIconInScene does.
    /// </summary>
    public void RefreshMoneyValue()
    {
        moneyValue.Text = ShopData.Instance.GetCoin(false).ToString();
    }

    public void RefreshDiamandValue()
    {
        diamandValue.Text = ShopData.Instance.GetStone(false).ToString();
    }

    /// <summary>
    /// Adds a controller to the reuse pool at most once, so SpawnOnceEnemy cannot pull the same
    /// enemy out twice.
    /// </summary>
    public void AddEnemyInAllEnemys(EnemyController want)
    {
        if (!AllEnemys.Contains(want))
        {
            AllEnemys.Add(want);
        }
    }

}
