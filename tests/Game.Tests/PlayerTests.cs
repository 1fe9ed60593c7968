/*
 * Drives the player through the full host start: Play.Start loads Loading, the game moves on to
 * HunterSpace, and the first-fight tutorial is closed with its own button. Fight wraps those
 * steps. The helpers find a battle pad, the player's animation, the enemies sorted by x and the
 * player's Sword child. Movement and bullet speeds show that one frame is 1/30 s, so frame counts
 * in these tests stand for times. Each test ends with Play.NoErrors, which fails on any EXCEPTION
 * or ERROR line logged along the way.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The player in battle: PlayerLogicManager, its stick and pads, the HUD, through the host's
// HunterSpace scene and player prefab (first start: Scene 1 Gate 1 with the first-fight tutorial).
public class PlayerTests
{
    // The first fight, its tutorial closed as the player closes it.
    static PlayerLogicManager Fight()
    {
        Play.Start();
        Play.Until("HunterSpace");
        // One frame lets the scene build its UI before the tutorial's close button is looked up by
        // path.
        EngineHost.Step();
        Commands.Tap(Commands.Find("UI/Tutorial/FirstGoFight/pic/close"));
        EngineHost.Step();   // the battle panel is back: its pads start
        return PlayerLogicManager.Instance();
    }
    static void Pad(string name) { Commands.Tap(Commands.Find("UI/Battle/" + name + "(Clone)")); }
    static Animation Anim(PlayerLogicManager p) { return p.GetComponent<AnimationController>().animationTarget; }
    static EnemyController[] Enemies()
    {
        // Sorting by x gives a fixed order, so index 0 is the same enemy on every run.
        return GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<EnemyController>()).OrderBy(e => e.transform.position.x).ToArray();
    }
    static GameObject SwordOf(PlayerLogicManager p) { return p.transform.Find("Sword").gameObject; }

    [Fact]
    public void TheStickRunsThePlayerWhileOffCentreAndItIdlesWhenCentred()
    {
        Play.Start();
        Play.Until("HunterSpace");
        PlayerLogicManager p = PlayerLogicManager.Instance();
        // the tutorial pauses the fight: the stick does nothing until it is closed
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.Step(5);
        Assert.Equal(Vector3.zero, p.transform.position);
        Commands.Tap(Commands.Find("UI/Tutorial/FirstGoFight/pic/close"));
        // Ten frames at 30 a second and 6 units a second give at most 2.0 units along x, with the
        // player facing +x.
        EngineHost.Step(10);
        Assert.True(Anim(p).IsPlaying("run"));
        Assert.InRange(p.transform.position.x, 1.5f, 2.01f);   // 6 a second
        Assert.Equal(1f, p.transform.forward.x, 3);
        EngineHost.SetAxis("Horizontal", 0);
        // After two frames to settle, the position is taken. It must not change over the next five
        // frames while idle plays.
        EngineHost.Step(2);
        Vector3 stop = p.transform.position;
        EngineHost.Step(5);
        Assert.True(Anim(p).IsPlaying("idle"));
        Assert.Equal(stop, p.transform.position);
        Play.NoErrors();
    }

    [Fact]
    public void TheComboPlaysAndOnlyItsHitWindowHurtsTheEnemyTouched()
    {
        PlayerLogicManager p = Fight();
        Animation anim = Anim(p);
        EnemyController enemy = Enemies()[0];
        GameObject sword = SwordOf(p);
        // The first tap on rightPad11 starts attack1. A contact made before the hit window opens
        // leaves the enemy at its full 520.
        Pad("rightPad11");
        EngineHost.Step();
        Assert.True(anim.IsPlaying("attack1"));
        EngineHost.Contact(sword, enemy.gameObject);   // before StartAttack (frame 3)
        Assert.Equal(520f, enemy.HitPoint);
        // By frame 5 the window is open, so one touch takes exactly PlayerDamage from 520.
        EngineHost.Step(4);
        Assert.True(p.IsInAttacking);
        EngineHost.Contact(sword, enemy.gameObject);
        Assert.Equal(520f - p.PlayerDamage, enemy.HitPoint);
        Pad("rightPad11");   // the next blow, when this one ends
        EngineHost.Step(11);   // past StopAttack (frame 14)
        Assert.False(p.IsInAttacking);
        // A touch after the window has closed leaves the hit points unchanged.
        EngineHost.Contact(sword, enemy.gameObject);
        Assert.Equal(520f - p.PlayerDamage, enemy.HitPoint);
        EngineHost.Step(5);
        Assert.True(anim.IsPlaying("attack2"));
        EngineHost.Step(19);   // no further tap: the blow is taken back, then idle
        Assert.True(anim.IsPlaying("attack_2_back"));
        EngineHost.Step(19);
        Assert.True(anim.IsPlaying("idle"));
        Play.NoErrors();
    }

    [Fact]
    public void BulletsFlyAndHitAndTheGunOverheatsAndLocksForItsTime()
    {
        PlayerLogicManager p = Fight();
        Animation anim = Anim(p);
        EnemyController enemy = Enemies()[0];
        GunCD gun = Commands.Find("UI/Battle/skillpad31(Clone)/cd").GetComponent<GunCD>();
        Pad("skillpad31");
        EngineHost.Step();
        Assert.True(anim.IsPlaying("shoot_prepare"));
        EngineHost.Step(20);
        Assert.True(anim.IsPlaying("shoot_start"));
        GameObject bullet = GameObject.Find("bullet(Clone)");
        Vector3 at = bullet.transform.position;
        EngineHost.Step();
        Assert.Equal(0.5f, Vector3.Distance(at, bullet.transform.position), 3);   // 15 a second
        // The bullet's hit box is its own Sword child, so contact is made from that child. The hit
        // takes the gun's base damage and turns the bullet off.
        EngineHost.Contact(bullet.transform.Find("Sword").gameObject, enemy.gameObject);
        Assert.Equal(520f - ShopData.Instance.GetGunBaseDamage(), enemy.HitPoint);
        Assert.False(bullet.activeSelf);
        // held down, the gun heats in 10 s, then locks for 20 s
        for (int i = 0; i < 330 && gun.IsCanShoot; i++)
        {
            // Tapping every 20 frames keeps the gun firing. At 30 frames a second it overheats
            // after about 300 frames, and the limit of 330 ends the loop if it never does.
            if (i % 20 == 0) Pad("skillpad31");
            EngineHost.Step();
        }
        Assert.False(gun.IsCanShoot);
        // Twenty frames into the lock a tap does nothing. After 600 more frames (20 s) plus those
        // 20, the gun prepares a shot again.
        EngineHost.Step(20);
        Pad("skillpad31");
        EngineHost.Step();
        Assert.False(anim.IsPlaying("shoot_prepare"));
        EngineHost.Step(600);
        Pad("skillpad31");
        EngineHost.Step();
        Assert.True(anim.IsPlaying("shoot_prepare"));
        Play.NoErrors();
    }

    [Fact]
    public void ASkillCostsEnergyHurtsTheEnemiesInItsAreaAndWaitsForItsCoolDown()
    {
        PlayerLogicManager p = Fight();
        EnemyController[] enemies = Enemies();
        enemies[0].transform.position = new Vector3(0, 0, 2);   // in the area; the other stays 5.8 away
        Pad("skillpad11");   // SWORD_WIND: 20 energy, 5 s, 150% + 10
        EngineHost.Step();
        Assert.True(Anim(p).IsPlaying("sword_windcharge1"));
        Assert.Equal(180f, p.EnergyPoint);
        // The float product is compared to 3 decimals. The second enemy, outside the area, keeps
        // all 520.
        Assert.Equal(520f - (p.PlayerDamage * 1.5f + 10), enemies[0].HitPoint, 3);
        Assert.Equal(520f, enemies[1].HitPoint);
        GameObject cd = Commands.Find("UI/Battle/skillpad11(Clone)/cd");
        Assert.True(cd.activeSelf);
        // At 40 frames into the cool down a tap spends no energy. After 153 frames in all, just
        // over 5 s, the cd overlay is off again.
        EngineHost.Step(40);
        Pad("skillpad11");   // cooling down
        Assert.Equal(180f, p.EnergyPoint);
        EngineHost.Step(112);
        Assert.False(cd.activeSelf);
        p.EnergyPoint = 10;   // too little energy: nothing happens
        Pad("skillpad11");
        Assert.Equal(10f, p.EnergyPoint);
        // After RestEngery the tap spends 20 and leaves 180, the same as the first cast from the
        // start value.
        p.RestEngery();
        Pad("skillpad11");
        Assert.Equal(180f, p.EnergyPoint);
        Play.NoErrors();
    }

    [Fact]
    public void EnemyBlowsInTheirWindowAndHazardsHurtAndTheHudFollows()
    {
        PlayerLogicManager p = Fight();
        HUD hud = Commands.Find("UI/HUD").GetComponent<HUD>();
        EnemyController enemy = Enemies()[0];
        GameObject blade = enemy.transform.Find("blade").gameObject;
        EngineHost.Contact(blade, p.gameObject);   // not attacking
        Assert.Equal(1000f, p.HitPoint);
        enemy.transform.position = new Vector3(0, 0, 1);
        // Moving the enemy 1 unit away lets its own logic attack. Up to 90 frames run until its
        // attack window opens.
        for (int i = 0; i < 90 && !enemy.IsInAttacking; i++) EngineHost.Step();
        EngineHost.Contact(blade, p.gameObject);
        Assert.Equal(1000f - enemy.damage, p.HitPoint);
        Material body = p.transform.Find("model/body").GetComponent<Renderer>().material;
        // The hit also tints the player's body material red.
        Assert.Equal(Color.red, body.GetColor("_Color"));
        // a quake 2 away hits after 1.7 s, a bomb 3 away misses
        EngineHost.Build(() =>
        {
            new GameObject("zadi").AddComponent<HuangyuanjusheZaDi>().transform.position = p.transform.position + new Vector3(2, 0, 0);
            var bomb = new GameObject("bomb").AddComponent<BingyichongBombLuodi>();
            bomb.hurtValue = 300;
            bomb.transform.position = p.transform.position + new Vector3(3, 0, 0);
        });
        // Moving the enemy 30 units away keeps it from hitting again while the hazards are timed.
        enemy.transform.position = new Vector3(0, 0, 30);
        EngineHost.Step(100);
        // 100 frames (about 3.3 s) is past the quake's 1.7 s. Only the quake's 500 is taken; the
        // bomb's 300 is not.
        Assert.Equal(1000f - enemy.damage - 500, p.HitPoint);
        EngineHost.Step();
        // The HUD's lit HP blocks are hit points over 1000 times 11, rounded up, which must come
        // to 6 here. Energy was not spent, so all 10 energy blocks show.
        Assert.Equal(Mathf.CeilToInt(11 * p.HitPoint / 1000f), hud.currentHpBlockageNum);
        Assert.Equal(6, hud.hpBlocks.Count(b => b.activeSelf));
        Assert.Equal(10, hud.energyBlocks.Count(b => b.activeSelf));
        Play.NoErrors();
    }

    [Fact]
    public void DeathPlaysTheDieClipThenReturnsToTheGatePanel()
    {
        Play.Start();
        Play.Until("HunterSpace");
        PlayerPrefs.SetInt("FirstOpen", 1);   // the shop has been seen
        EngineHost.Step();
        Commands.Tap(Commands.Find("UI/Tutorial/FirstGoFight/pic/close"));
        PlayerLogicManager p = PlayerLogicManager.Instance();
        // 2000 damage is more than the player's 1000 hit points, so the player dies. The pad tap
        // that follows must not replace the die clip.
        p.RegDamage(2000, null);
        EngineHost.Step();
        Assert.True(Anim(p).IsPlaying("die"));
        Assert.True(GameGlobal.isPlayerDied);
        Pad("rightPad11");
        EngineHost.Step();
        Assert.True(Anim(p).IsPlaying("die"));
        // The game goes back through Loading within 50 frames, then opens the Shop with the
        // chapters tab (Tab5) selected.
        Play.Until("Loading", 50);
        Play.Until("Shop");
        EngineHost.Step();
        Assert.True(Commands.Find("TabList/Tab5").GetComponent<UIPanelTab>().Value);
        Play.NoErrors();
    }

    [Fact]
    public void AKillAddsTheEnemysExperienceAndTheSaveKeepsIt()
    {
        PlayerLogicManager p = Fight();
        // The data folder is kept so that the second Play.Start reads the save written in this
        // run.
        string dir = Application.persistentDataPath;
        EnemyController enemy = Enemies()[0];
        // With 1 hit point left, one blow in the hit window kills the enemy, and the kill adds 13
        // experience.
        enemy.HitPoint = 1;
        Pad("rightPad11");
        EngineHost.Step(5);
        EngineHost.Contact(SwordOf(p), enemy.gameObject);
        EngineHost.Step();
        Assert.Equal(13, ShopData.Instance.GetPlayerInfo().EXP);
        Play.Start(dir);   // a later start reads the save
        Assert.Equal(13, ShopData.Instance.GetPlayerInfo().EXP);
        Play.NoErrors();
    }
}
