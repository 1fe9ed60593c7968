/*
 * Drives the battle scene end to end: each test starts the game with Play, reaches HunterSpace,
 * then taps UI objects by path, steps frames of 1/30 s and asserts on objects, labels, PlayerPrefs
 * and shop data. Fight is the shared entry point. It closes the first-fight tutorial and writes
 * Scene and Gate to PlayerPrefs. It lets a callback change the shop, then waits through Loading
 * back to HunterSpace. Enemies, KillWave and NextWave turn the active root objects holding an
 * EnemyController into a wave, so tests wait on waves rather than on fixed frame counts. Each test
 * ends by checking Play.NoErrors.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle scene, each job run in the host's HunterSpace through its buttons.
public class BattleTests
{
    // The first start fights Scene 1 Gate 1; then the chosen gate, with what `before` buys or sets.
    static SceneManager Fight(int scene, int gate, Action before = null)
    {
        Play.Start();
        Play.Until("HunterSpace");
        EngineHost.Step();
        // The first start opens the FirstGoFight tutorial with timeScale at 0, as the tutorial
        // test checks. Closing it puts time back to 1, so later frames advance the battle.
        Tap("UI/Tutorial/FirstGoFight/pic/close");
        // The next gate is chosen through these two keys. The battle already running is Scene 1
        // Gate 1 whatever they hold.
        PlayerPrefs.SetInt("Scene", scene);
        PlayerPrefs.SetInt("Gate", gate);
        // `before` runs while the first battle is up. Its purchases and settings are therefore in
        // place when the second battle loads and builds the player.
        if (before != null) before();
        GameGlobal.GoFight();
        // Loading comes between the two HunterSpace loads. Waiting for it first keeps the next
        // Until from matching the battle that is already running.
        Play.Until("Loading");
        Play.Until("HunterSpace");
        EngineHost.Step();
        return SceneManager.Instance();
    }

    /// <summary>
    /// Tap and Label find objects by slash-separated paths from a root object. Label reads the
    /// SpriteText of the object it finds.
    /// </summary>
    static void Tap(string path) { Commands.Tap(Commands.Find(path)); }
    static string Label(string path) { return Commands.Find(path).GetComponent<SpriteText>().Text; }
    static EnemyController[] Enemies()
    {
        // Only active root objects count. An enemy that leaves the field by being deactivated
        // stops counting even though it still exists.
        return EngineHost.Roots.Where(g => g.activeSelf).Select(g => g.GetComponent<EnemyController>()).Where(e => e != null).ToArray();
    }
    // Kills the wave on the field; frames until it has left the field.
    static void KillWave()
    {
        // Zero HitPoint lets the game's own death handling remove each enemy. The loop waits up to
        // 150 frames (5 s), and the assert fails if any enemy remains.
        foreach (EnemyController e in Enemies()) e.HitPoint = 0;
        for (int i = 0; i < 150 && Enemies().Length > 0; i++) EngineHost.Step();
        Assert.Empty(Enemies());
    }
    // Frames until the next wave's first monster is on the field (the rest follow 0.2 s apart).
    static int NextWave()
    {
        int i = 0;
        // Waits up to 300 frames (10 s). The frames waited are the result the tests compare with
        // wave delays; for example, 1.2 s is 36 frames.
        while (i < 300 && Enemies().Length == 0) { EngineHost.Step(); i++; }
        // Twenty more frames (about 0.67 s) let the rest of the wave, spawned 0.2 s apart, reach
        // the field before KillWave reads it. They are not counted in the result.
        EngineHost.Step(20);
        return i;
    }

    [Fact]
    public void AGateStartsWithItsMapThePlayerOfTheWeaponInHandAndTheCountsShown()
    {
        SceneManager sm = Fight(2, 2, () =>
        {
            ShopData.Instance.BuyWeapon("3"); ShopData.Instance.SetWeaponInHand("3");   // WeaponType 3: double blades
            ShopData.Instance.BuyGun("2"); ShopData.Instance.SetGunInHand("2");         // GunType 2: long gun
            ShopData.Instance.BuyCrystal("9"); ShopData.Instance.SetCrystalInHand("9"); // recovers health
            ShopData.Instance.AddOnceEnergyBar(2);
        });
        // The map prefab is named S{scene}G{gate}, so S2G2(Clone) shows the chosen gate was built.
        Assert.NotNull(GameObject.Find("S2G2(Clone)"));
        PlayerLogicManager p = PlayerLogicManager.Instance();
        // The player prefab follows the weapon in hand: WeaponType 3 gives Player_Double, while
        // the default weapon gives Player_Sword, the name the camera test uses.
        Assert.Equal("Player_Double(Clone)", p.name);
        Assert.True(p.HANDDOUBLE && p.GUNISLONG && p.hasRecoveryHealthcrystal);
        Assert.False(p.HANDSWORD || p.GUNISSHORT || p.hasRecoveryEnergycrystal || p.hasIncreaseDamagecrystal);
        Assert.Equal("11", sm.Skin.mainTexture.name);
        // Order: coins, gems, health potions, energy bars, attack buffs. Energy shows 5 because
        // AddOnceEnergyBar(2) adds to a starting stock of 3; the potion test empties those 3 to
        // show 0.
        Assert.Equal(new[] { "2000", "20", "3", "5", "3" },
            new[] { "moneyValue", "diamandValue", "BtnBlood/bloodNum", "BtnEnergy/energyNum", "BtnAttack/attackNum" }.Select(l => Label("UI/" + l)));
        Play.NoErrors();
    }

    [Fact]
    public void WavesFollowAfterTheirDelaysADoorOpensOnCameraAndVictoryStopsThePlayer()
    {
        Fight(1, 3);
        FollowTransform cam = GameObject.FindWithTag("CameraInScene").GetComponent<FollowTransform>();
        PlayerLogicManager p = PlayerLogicManager.Instance();
        Assert.Equal(p.transform, cam.targetTransform);
        KillWave();
        int frames = NextWave();   // Scene 1 Gate 3 after wave 1: 1 s, then the first monster 0.2 s later
        // 1 s plus 0.2 s is 1.2 s, or 36 frames, and the range allows two frames either way.
        Assert.InRange(frames, 34, 38);
        // The fifth clearing is not followed by NextWave, because clearing it opens the door
        // checked next.
        for (int w = 2; w <= 5; w++) { KillWave(); if (w < 5) NextWave(); }
        GameObject door = GameObject.Find("S1G3(Clone)/S1G3W56");
        Assert.Equal(EnemyStatic.DoorState.OPEN, door.GetComponent<DoorInScene>().state);
        Assert.Equal(door.transform, cam.targetTransform);
        EngineHost.Step(80);   // the door fades for 2.5 s, then the camera goes back to the player
        // Uses == because a destroyed object equals null only through the UnityEngine.Object
        // operator, not as a null reference.
        Assert.True(door == null);
        Assert.Equal(p.transform, cam.targetTransform);
        // The sixth wave comes 4 s (120 frames) after the fifth is cleared. Eighty of those frames
        // passed during the door fade, leaving about 40.
        Assert.InRange(NextWave(), 30, 50);   // 4 s after the wave
        Assert.Null(GameObject.Find("Victory(Clone)"));
        KillWave();
        // Victory comes 1 s after the last wave. At 25 frames (0.83 s) it is still absent; at 35
        // frames (1.17 s) it is there.
        EngineHost.Step(25);
        Assert.Null(GameObject.Find("Victory(Clone)"));
        EngineHost.Step(10);   // 1 s after the last wave
        Assert.NotNull(GameObject.Find("Victory(Clone)"));
        // Victory must disable the player script, its hurt and shoot flags and the left joystick.
        Assert.False(p.enabled || p._canHurt || p._canShoot || p.moveJoyLeft.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void TappingVictoryUnlocksTheNextGateSavesKillsAndOpensTheChapters()
    {
        // With Gates 1 and 2 passed beforehand, winning Gate 3 is what must add Gate 4 to Scene
        // 1's unlocked list.
        Fight(1, 3, () => { ShopData.Instance.NextGate(1, 1); ShopData.Instance.NextGate(1, 2); });
        // Each pass kills the current wave and waits for the next. The loop ends only once
        // Victory(Clone) exists.
        while (GameObject.Find("Victory(Clone)") == null) { KillWave(); NextWave(); }
        // Read before tapping, so the asserts below show the same count saved to the shop and
        // unchanged by leaving the battle.
        int kills = SceneManager.EnemyKillCount;
        Assert.DoesNotContain(4, ShopData.Instance.GetUnlockFloorByGateID(1));
        Tap("Victory(Clone)");
        Play.Until("Loading");
        Play.Until("Shop");
        EngineHost.Step(2);
        Assert.Contains(4, ShopData.Instance.GetUnlockFloorByGateID(1));
        Assert.Equal(kills, ShopData.Instance.GetKilledCount());
        Assert.Equal(kills, SceneManager.EnemyKillCount);   // the pooled enemies destroyed with the battle count no kill
        Assert.Equal(1, ShopData.TJO.AchievementDictionary["3"].GetField("IsGotIt").n);   // Firstblood
        Assert.Equal(3, PlayerPrefs.GetInt("FreeCoin"));
        // Tab5 selected means the shop opens on the chapters tab.
        Assert.True(Commands.Find("Tab5").GetComponent<UIPanelTab>().Value);
        Play.NoErrors();
    }

    [Fact]
    public void PotionsHealOrStockForCoinsEnergyAndAttackCostGemsAndTheTopUpCreditsNothingUnpaid()
    {
        // Three calls empty the starting stock of 3 energy bars, so the BtnEnergy tap below has to
        // pay in gems.
        Fight(1, 3, () => { ShopData.Instance.ConsumeOnceEnergyBar(); ShopData.Instance.ConsumeOnceEnergyBar(); ShopData.Instance.ConsumeOnceEnergyBar(); });
        PlayerLogicManager p = PlayerLogicManager.Instance();
        Tap("UI/BtnBlood");   // full HP: one more potion in stock for 100 coins
        Assert.Equal(new[] { "4", "1900" }, new[] { Label("UI/BtnBlood/bloodNum"), Label("UI/moneyValue") });
        p.HitPoint = 100;
        EngineHost.Step();
        Tap("UI/BtnBlood");   // hurt: a potion heals 100 every 0.5 s, six times
        Assert.Equal("3", Label("UI/BtnBlood/bloodNum"));
        // The first heal lands at the tap and the second at 0.5 s, so 20 frames (0.67 s) give
        // 100+100+100 = 300. After 120 frames all six heals give 700, which shows healing stops at
        // six.
        EngineHost.Step(20);
        Assert.Equal(300f, p.HitPoint, 0);
        EngineHost.Step(100);
        Assert.Equal(700f, p.HitPoint, 0);
        p.EnergyPoint = 0;
        EngineHost.Step();
        Tap("UI/BtnEnergy");   // none in stock: 2 gems
        Tap("UI/BtnAttack");   // from the stock
        // Two gems take 20 to 18, and the attack buff comes from the stock of 3, leaving 2. Coins
        // stay at 1900.
        Assert.Equal(new[] { "0", "18", "2", "1900" }, new[] { "BtnEnergy/energyNum", "diamandValue", "BtnAttack/attackNum", "moneyValue" }.Select(l => Label("UI/" + l)));
        Assert.True(p._hasAttackBuff);
        EngineHost.Step(20);
        Assert.True(p.EnergyPoint >= p.EnergyPointMax * 0.2f);

        int coins;
        // Spending the whole balance leaves 0 coins, so the next stocking tap cannot pay.
        ShopData.Instance.ConsumeCoin(ShopData.Instance.GetCoin(), out coins);
        // Full HP again, so BtnBlood stocks a potion instead of healing.
        p.HitPoint = p.HitPointMax;
        EngineHost.Step();
        Tap("UI/BtnBlood");   // stocking with no coins: the top-up opens
        // The top-up is shown by moving it to local z -140, and time pauses while it is open.
        Assert.Equal(new Vector3(0, 0, -140), Commands.Find("UI/TakeCoin").transform.localPosition);
        Assert.Equal(0f, Time.timeScale);
        Tap("UI/TakeCoin/BtnBuy5500");
        // The 5500 pack is tapped without any payment, and the balance must stay 0.
        Assert.Equal(0, ShopData.Instance.GetCoin());
        Tap("UI/TakeCoin/BtnCancel");
        Assert.Equal(1f, Time.timeScale);
        Play.NoErrors();
    }

    [Fact]
    public void PauseResumeSettingsAndCameraAreKeptAndQuitShowsTheInterstitial()
    {
        SceneManager sm = Fight(1, 3);
        AudioSource bgm = SoundManager.Instance.bgmSource;
        Assert.True(bgm.isPlaying);
        // The default field of view is 25; BtnCamera switches it to 15.
        Assert.Equal(25f, sm.sceneCamera.fieldOfView);
        Tap("UI/BtnPause");
        Assert.Equal(0f, Time.timeScale);
        Tap("UI/GameSet/BtnMusic");
        Tap("UI/GameSet/BtnSound");
        Assert.False(bgm.isPlaying || sm._enableSFX);
        Tap("UI/GameSet/BtnResume");
        Assert.Equal(1f, Time.timeScale);
        Tap("UI/BtnCamera");
        Assert.Equal(15f, sm.sceneCamera.fieldOfView);
        Tap("UI/BtnPause");
        Tap("UI/GameSet/BtnExit");
        Tap("UI/Exit/BtnYes");
        // Exit resets timeScale to 1 even though pause had set it to 0. The SDK interstitial call
        // appears only as a line printed into EngineHost.Logged.
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains(EngineHost.Logged, l => l.StartsWith("AndroidJavaClass com.gamemenu.engine.SDK.onShowInteristitial"));
        Play.Until("Shop");
        GameGlobal.GoFight();
        Play.Until("HunterSpace");
        EngineHost.Step();
        sm = SceneManager.Instance();
        // A new battle builds a new SceneManager, yet the field of view, both sounds off and the
        // Off labels carry over.
        Assert.Equal(15f, sm.sceneCamera.fieldOfView);
        Assert.False(SoundManager.Instance.bgmSource.isPlaying || sm._enableSFX);
        Assert.Equal(new[] { "Music: Off", "Sound: Off" }, new[] { Label("UI/GameSet/BtnMusic/music"), Label("UI/GameSet/BtnSound/sound") });
        Tap("UI/GameSet/BtnMusic");   // back on at once
        Assert.True(SoundManager.Instance.bgmSource.isPlaying);
        Play.NoErrors();
    }

    [Fact]
    public void EachTutorialPausesTheFightOnceAndNeverAgain()
    {
        Play.Start();
        Play.Until("HunterSpace");
        EngineHost.Step();
        GameObject fight = Commands.Find("UI/Tutorial/FirstGoFight/pic");
        Assert.True(fight.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Tap("UI/Tutorial/FirstGoFight/pic/close");
        Assert.Equal(1f, Time.timeScale);
        Tap("UI/Battle/rightPad11(Clone)");   // the first sword stroke ends it
        ControlManager cm = ControlManager.Instance();
        // Each boss tutorial pauses on its first show and is ignored on the second. Both shield
        // tutorials use the FirstBossShield panel.
        foreach (Action show in new Action[] { cm.WhenFirstBossFound, cm.WhenFirstBossShield, cm.WhenGate3BossShield })
        {
            show();
            Assert.Equal(0f, Time.timeScale);
            EngineHost.Step(10);
            string name = show == cm.WhenFirstBossFound ? "FirstBossFound" : "FirstBossShield";
            Tap("UI/Tutorial/" + name + "/pic/close");
            Assert.Equal(1f, Time.timeScale);
            show();
            Assert.Equal(1f, Time.timeScale);
        }
        PlayerPrefs.SetInt("Gate", 2);
        GameGlobal.GoFight();
        Play.Until("Loading");
        Play.Until("HunterSpace");
        EngineHost.Step(85);
        // Gate 2's FirstCamera tutorial appears 3 s in. At 85 frames (2.83 s) it is not shown yet;
        // at 95 frames (3.17 s) it is.
        Assert.False(Commands.Find("UI/Tutorial/FirstCamera/pic").activeSelf);
        EngineHost.Step(10);   // 3 s into Scene 1 Gate 2
        Assert.True(Commands.Find("UI/Tutorial/FirstCamera/pic").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Tap("UI/Tutorial/FirstCamera/pic/close");
        Assert.Equal(1f, Time.timeScale);
        // All five tutorials report false from IsShouldTutorial once each was shown once.
        Assert.Equal(new[] { false, false, false, false, false }, new[] { TutorialName.WhenFirstGoFight, TutorialName.WhenFirstBossFound,
            TutorialName.WhenFirstBossShield, TutorialName.WhenGate3BossShield, TutorialName.WhenFirstCamera }.Select(cm.IsShouldTutorial));
        PlayerPrefs.SetInt("Gate", 1);
        GameGlobal.GoFight();
        Play.Until("Loading");
        Play.Until("HunterSpace");
        EngineHost.Step(5);
        // Replaying Gate 1 does not show FirstGoFight again, and time keeps running.
        Assert.False(Commands.Find("UI/Tutorial/FirstGoFight/pic").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Play.NoErrors();
    }

    [Fact]
    public void AChestACrateAndATowerBreakUnderThePlayersSwordAndPayOut()
    {
        Fight(1, 3);
        PlayerLogicManager p = PlayerLogicManager.Instance();
        GameObject sword = p.transform.Find("Sword").gameObject;
        ShopData d = ShopData.Instance;
        Func<int[]> wallet = () => new[] { d.GetHealthBarNum(), d.GetEnergyBarNum(), d.GetPowerBarNum(), d.GetStone() };
        int[] before = wallet();
        EngineHost.Contact(sword, Commands.Find("S1G3(Clone)/Props/baoxiang/baoxiang_body"));
        EngineHost.Contact(sword, Commands.Find("S1G3(Clone)/Props/xiangzi/xiangzi_body"));
        EngineHost.Step(20);   // the chest pays 0.6 s after it opens: coins, or 3 of one potion, or 5 gems
        GameObject money = GameObject.Find("DropMoney(Clone)");
        int[] after = wallet();
        // A payout is one counter rising by exactly 3 (a potion kind) or by 5 (gems, index 3), or
        // a DropMoney object for coins. `paid` counts which of these happened.
        int paid = Enumerable.Range(0, 4).Count(i => after[i] - before[i] == (i == 3 ? 5 : 3)) + (money != null ? 1 : 0);
        Assert.Equal(1, paid);
        // Every change minus the payouts must be 0, so no counter moved in any other way and the
        // crate paid nothing.
        Assert.Equal(0, Enumerable.Range(0, 4).Count(i => after[i] != before[i]) + (money != null ? 1 : 0) - paid);
        EngineHost.Step(40);
        // After 40 more frames both broken props are gone from Props.
        Assert.Null(GameObject.Find("S1G3(Clone)/Props/baoxiang"));
        Assert.Null(GameObject.Find("S1G3(Clone)/Props/xiangzi"));

        GameObject tower = Commands.Find("S1G3(Clone)/Props/Tower");
        Animation anim = tower.GetComponent<Animation>();
        EngineHost.Contact(sword, tower);
        Assert.True(anim.IsPlaying("Charge1_attack"));
        for (int i = 0; i < 6; i++) EngineHost.Contact(sword, tower);
        // One hit reaches Charge1_attack, and six more reach Charge3_attack, which must also
        // disable its CharacterController and spawn towerSkill3.
        Assert.True(anim.IsPlaying("Charge3_attack"));
        Assert.False(tower.GetComponent<CharacterController>().enabled);
        GameObject skill = GameObject.Find("towerSkill3(Clone)");
        Assert.Equal(p.PlayerDamage / 4, skill.GetComponentInChildren<Sword>().Damage);
        EnemyController enemy = EngineHost.Roots.Select(g => g.GetComponent<EnemyController>()).First(e => e != null);
        float hp = enemy.HitPoint;
        // Contact delivers the skill sword's hit as physics would, so the enemy's HitPoint has to
        // drop.
        EngineHost.Contact(skill.GetComponentInChildren<Sword>().gameObject, enemy.gameObject);   // the skill hurts the enemies
        Assert.True(enemy.HitPoint < hp);
        Play.NoErrors();
    }

    [Fact]
    public void TheCameraFollowsThePlayerTurnsLeavingAZoneAndFadesIn()
    {
        Fight(1, 3);
        FollowTransform follow = GameObject.Find("CameraPivot").GetComponent<FollowTransform>();
        PlayerLogicManager p = PlayerLogicManager.Instance();
        Material fade = Commands.Find("CameraPivot/Camera/FadeQuad").GetComponent<Renderer>().material;
        p.transform.position = new Vector3(3, 0, 7);
        EngineHost.Step();
        // After one frame the pivot sits exactly on the player.
        Assert.Equal(new Vector3(3, 0, 7), follow.transform.position);
        // Sends the player's exit from the map's CameraZone, which must turn the pivot to 90
        // degrees yaw within a frame.
        Commands.Run("leave S1G3(Clone)/CameraZone Player_Sword(Clone)");   // the map's zone
        EngineHost.Step();
        Assert.Equal(90f, follow.transform.rotation.eulerAngles.y, 2);
        EngineHost.Step(85);   // the black screen fades out over 6 s, then is hidden
        // 1 + 85 = 86 frames is 2.87 s of a 6 s fade, so the alpha is about 1 - 2.87/6 = 0.52.
        Assert.InRange(fade.GetColor("_TintColor").a, 0.4f, 0.6f);
        EngineHost.Step(95);
        // 181 frames is just past 6 s, so the alpha is 0 and the quad is hidden.
        Assert.Equal(0f, fade.GetColor("_TintColor").a, 2);
        Assert.False(Commands.Find("CameraPivot/Camera/FadeQuad").activeSelf);
        Play.NoErrors();
    }
}
