using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Enemies: the ten kinds fight in the host's HunterSpace, spawned by SceneManager from the gate tables.
public class EnemyTests
{
    // A fight in the gate, entered as the game does (PlayerPrefs Scene/Gate, then GoFight through Loading).
    static PlayerLogicManager Fight(int scene, int gate)
    {
        Play.Start();
        EngineHost.Step();
        PlayerPrefs.SetInt("Scene", scene);
        PlayerPrefs.SetInt("Gate", gate);
        GameGlobal.GoFight();
        Play.Until("HunterSpace");
        // Seeded after arrival so that the AI's random choices repeat from run to run.
        EngineHost.Seed(10);
        // Cleared so that Play.NoErrors sees only what happened in the fight.
        EngineHost.Logged.Clear();
        return PlayerLogicManager.Instance();
    }

    // One frame; a tutorial that pauses the fight is closed by its own button.
    static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            // A timeScale of 0 means a tutorial is up; only a panel that is shown is closed.
            if (Time.timeScale == 0)
                foreach (string t in new[] { "FirstGoFight", "FirstCamera", "FirstBossFound", "FirstBossShield" })
                {
                    GameObject close = Commands.Find("UI/Tutorial/" + t + "/pic/close");
                    if (close != null && close.activeInHierarchy) Commands.Tap(close);
                }
            EngineHost.Step();
        }
    }

    // Frames, the hunter kept at full health, until `found` gives an object or `frames` have run.
    static T StepUntil<T>(int frames, System.Func<T> found) where T : Object
    {
        T t = null;
        // The assignment inside the condition stops the loop as soon as found gives an object; if
        // the frames run out, null is returned.
        for (int i = 0; i < frames && (t = found()) == null; i++)
        {
            // Kept at full health so the fight does not end before the object appears.
            PlayerLogicManager.Instance().HitPoint = PlayerLogicManager.Instance().HitPointMax;
            Step();
        }
        return t;
    }

    static List<EnemyController> Enemies()
    {
        return EngineHost.Roots.Select(g => g.GetComponent<EnemyController>()).Where(e => e != null).ToList();
    }

    // Kills the waves (each dies by its own AI) until an awake enemy of the kind and type has spawned.
    static EnemyController Reach(string kind, EnemyStatic.EnemyType type)
    {
        // At most 3000 frames (100 s).
        for (int i = 0; i < 3000; i++)
        {
            EnemyController e = Enemies().FirstOrDefault(x => x.name == kind + "(Clone)" && x._myType == type && x._idleDistance > 1);
            if (e != null) { Step(); return e; }
            // Every enemy that does not match is killed, so the waves move on.
            foreach (EnemyController x in Enemies()) x.HitPoint = 0;
            Step();
        }
        return null;
    }

    // A shot of the player's own bullet prefab that reaches the enemy.
    static void Shoot(EnemyController e, float damage, Attacker.HurtType hurt = Attacker.HurtType.HURT)
    {
        GameObject bullet = (GameObject)Object.Instantiate(PlayerLogicManager.Instance().bulletPrefab);
        Sword s = bullet.GetComponentInChildren<Sword>();
        // The owner makes the hit count as the player's.
        s.Owner = PlayerLogicManager.Instance();
        s.Damage = damage;
        s._hurtType = hurt;
        EngineHost.Contact(s.gameObject, e.gameObject);
    }

    // Each kind (its boss, or the skeleton of a later wave) spawns, chases, attacks in range and casts its skills.
    [Theory]
    [InlineData(1, 1, "skeleton", 0, "run attack", "")]
    [InlineData(1, 1, "bingjiachong", 2, "birth run attack", "bossBirthEffect huhudun")]
    [InlineData(1, 2, "bingyichong", 2, "birth run attack skill1_01 skill1_02 skill2_01", "bombBoss bombBossLuodi")]
    [InlineData(1, 3, "bingdongshouhujushou", 2, "birth run attack skill1_01 skill1_02 skill1_03 skill2_01 skill3_01 skill3_02 laugh", "bingdongshouhujushouZADI sanlianjizadi _bingdongshouhujushouHUDUN")]
    [InlineData(1, 4, "binglongshou", 2, "birth run skill1_01 skill2_01 skill3_01 laugh", "skillEffect1 skillEffect2 skillEffect3")]
    [InlineData(1, 5, "baozoushou", 2, "birth run attack skill1_01 skill3_01 skill4_01 skill4_02 skill4_03 skill4_04 laugh", "baozoushousanlianzhan guangzhu_bullt jiansudan_bullt")]
    [InlineData(2, 1, "huangyuanliulangzhe", 2, "birth run attackk skill2_01 skill2_02 laugh", "bosshudun")]
    [InlineData(2, 2, "huangyuanshouhuzhe", 2, "birth run yujing attack skill1_01 skill2_01 skill2_02 skill2_03 skill3_01 skill4_01 skill4_02 laugh", "sanlianzhan penquan hudun jiansudan")]
    [InlineData(2, 3, "duyeshou", 2, "birth run skill1_01 skill1_02 skill4_01 skill4_02 laugh", "duye duyeqiu_san")]
    [InlineData(2, 5, "huangyuanjushou", 2, "run attack skill1_01 hitground bark zhuizongqiu laugh", "sanlianzhan zadi xuqishou paoxiao zhuizongqiu duyeshou")]
    public void EachKindSpawnsChasesAttacksAndCastsItsSkills(int scene, int gate, string kind, int type, string clips, string effects)
    {
        PlayerLogicManager player = Fight(scene, gate);
        EnemyController e = Reach(kind, (EnemyStatic.EnemyType)type);
        Assert.NotNull(e);
        var seen = new HashSet<string>();
        e.HitPoint = e._hitPointMax * 0.15f;   // low enough for every skill its code keeps for a wounded enemy
        // 12 units away, so the enemy has to chase the player.
        player.transform.position = e.transform.position + new Vector3(0, 0, -12);
        // Starts at the starting gap, so it can only shrink.
        float nearest = 12;
        // Up to 1200 frames (40 s), stopping early if the enemy dies.
        for (int i = 0; i < 1200 && e.gameObject.activeSelf; i++)
        {
            player.HitPoint = player.HitPointMax;
            foreach (AnimationState s in e._animationTarget) if (s.enabled) seen.Add(s.name);
            foreach (Transform t in EngineHost.Roots.Select(g => g.transform).Concat(e.GetComponentsInChildren<Transform>(true)))
                if (t.name.EndsWith("(Clone)")) seen.Add(t.name.Replace("(Clone)", ""));
            Step();
            nearest = Mathf.Min(nearest, Vector3.Distance(e.transform.position, player.transform.position));
        }
        Assert.True(nearest < 2f, kind + " came no nearer than " + nearest);
        // Empty names from the split are dropped; every listed clip and effect must have been
        // seen.
        Assert.Empty((clips + " " + effects).Split(' ').Where(n => n != "" && !seen.Contains(n)));
        Play.NoErrors();
    }

    // Duyeshou, summoned beside the Huangyuanjushou boss (S2G5), heals it by its skill.
    [Fact]
    public void TheDuyeshouHelperHealsItsBoss()
    {
        Fight(2, 5);
        EnemyController boss = Reach("huangyuanjushou", EnemyStatic.EnemyType.BOSS);
        Step(10);
        Assert.Equal(EnemyStatic.EnemyOtherType.TWO, Enemies().Single(x => x.name == "duyeshou(Clone)")._myOtherType);
        boss.HitPoint = 10000;
        // Waits for the first change in hit points, which is the heal.
        for (int i = 0; i < 600 && boss.HitPoint == 10000; i++) Step();
        // 10000 + 16000.
        Assert.Equal(26000f, boss.HitPoint);
        Play.NoErrors();
    }

    // The Bingjiachong boss (S1G1) raises its shield when wounded: shots do 30% until the fifth breaks it.
    [Fact]
    public void AShieldCutsTheDamageUntilItBreaks()
    {
        Fight(1, 1);
        EnemyController boss = Reach("bingjiachong", EnemyStatic.EnemyType.BOSS);
        boss.HitPoint = 2000;
        for (int i = 0; i < 120 && !boss.hasHUDUN; i++) Step();
        Assert.True(boss.hasHUDUN);
        for (int i = 0; i < 5; i++) Shoot(boss, 100);
        // 2000 - 5 * 100 * 0.3 = 1850.
        Assert.Equal(1850f, boss.HitPoint, 2);
        Assert.False(boss.hasHUDUN);
        Shoot(boss, 100);
        // With the shield broken, the full 100.
        Assert.Equal(1750f, boss.HitPoint, 2);
        Step();
        Assert.Null(boss.transform.Find("huhudun(Clone)"));
        Play.NoErrors();
    }

    // A hit: the damage (doubled by the attack buff) off the hit points, a floating number, the bar, hurt or knock-back, combos.
    [Fact]
    public void APlayerHitTakesItsDamageShowsItAndCountsCombos()
    {
        PlayerLogicManager player = Fight(1, 1);
        Step(2);
        EnemyController e = Enemies().First(x => x.name == "skeleton(Clone)");
        Transform fill = e.GetComponentInChildren<EZBloodBar>().fill;
        float full = fill.localScale.x;
        SpriteText combos = Commands.Find("Combos/combosText").GetComponent<SpriteText>();
        Shoot(e, 100);
        // 520 - 100.
        Assert.Equal(420f, e.HitPoint);
        Assert.Equal(full * 420 / 520, fill.localScale.x, 3);
        Assert.True(e._animationTarget.IsPlaying("hurt"));
        Assert.Equal("1", combos.Text);
        SpriteText number = Commands.Find("BloodDropManager").GetComponentsInChildren<SpriteText>().Single();
        // The number shown varies within 70 to 130 even though the hit takes exactly 100.
        Assert.InRange(-int.Parse(number.Text), 70, 130);
        float y = number.transform.position.y;
        Step(5);
        Assert.True(number.transform.position.y > y);
        player._hasAttackBuff = true;
        Shoot(e, 100, Attacker.HurtType.KNOCKBACK);
        // The buff doubles the hit: 420 - 200.
        Assert.Equal(220f, e.HitPoint);
        Assert.True(e._animationTarget.IsPlaying("knock_back"));
        Assert.Equal("2", combos.Text);
        for (int i = 0; i < 6; i++) Shoot(e, 1);   // 8 numbers at once: the pool of 5 grows by 3
        Step(40);
        for (int i = 0; i < 6; i++) Shoot(e, 1);   // once they have gone, the grown pool serves as many again
        // The second burst is served by the pool that already grew, so there are still 8.
        Assert.Equal(8, Commands.Find("BloodDropManager").transform.childCount);
        Play.NoErrors();
    }

    // Death: experience, coins at the enemy's rate, back to the pool, the wave's count; the pooled enemy is reused fresh.
    [Fact]
    public void ADeadEnemyPaysReturnsToThePoolAndIsReusedFresh()
    {
        Fight(1, 1);
        Reach("bingyichong", EnemyStatic.EnemyType.NORMAL);
        Step(15);
        SceneManager sm = SceneManager.Instance();
        List<EnemyController> wave = Enemies().Where(x => x.name == "bingyichong(Clone)").ToList();
        Assert.Equal(2, wave.Count);
        Assert.Equal(2, sm._curentEnemyCount);
        int exp = Exp();
        // A rate of 1 for the first and 0 for the second, so exactly one drop appears.
        wave[0].CoinPosi = 1;
        wave[1].CoinPosi = 0;
        foreach (EnemyController x in wave) Shoot(x, 10000);
        Step();
        // 13 experience for each of the two.
        Assert.Equal(exp + 2 * 13, Exp());
        GameObject coin = EngineHost.Roots.Single(g => g.name == "drop(Clone)");
        Assert.Equal(wave[0].CoinNum, coin.GetComponent<DropObject>().CoinNum);
        int coins = ShopData.Instance.GetCoin();
        EngineHost.Contact(PlayerLogicManager.Instance().gameObject, coin);   // the hunter picks the coins up
        Assert.Equal(coins + wave[0].CoinNum, ShopData.Instance.GetCoin());
        Assert.True(coin == null);
        Step(50);
        // Dead enemies go back under the SceneManager, inactive.
        Assert.All(wave, x => Assert.Equal(sm.SceneManagerTransform, x.transform.parent));
        Assert.All(wave, x => Assert.False(x.gameObject.activeSelf));
        Assert.Equal(0, sm._curentEnemyCount);
        // 90 frames (3 s) brings the next wave of 3.
        Step(90);
        Assert.Equal(3, sm._curentEnemyCount);
        EnemyController again = Enemies().Single(x => x.name == "bingyichong(Clone)");
        Assert.Contains(again, wave);
        // A reused enemy starts again at full hit points.
        Assert.Equal(520f, again.HitPoint);
        Assert.Equal(EnemyStatic.ENEMY_LAYER, again.gameObject.layer);
        EZBloodBar bar = again.GetComponentsInChildren<EZBloodBar>().Single();
        Assert.Equal(FullBar(), bar.fill.localScale.x, 3);
        Play.NoErrors();
    }

    // A sword hit does not stun a binglongshou of the waves (JUNIOR): it comes on and fights.
    [Fact]
    public void AHitBinglongshouFightsOn()
    {
        PlayerLogicManager player = Fight(1, 3);
        ((GameObject)Resources.Load("Enemy/binglongshou")).GetComponent<EnemyController>().enemyBirthEffect = null;   // a prefab with no birth effect
        EnemyController e = Reach("binglongshou", EnemyStatic.EnemyType.JUNIOR);
        Assert.NotNull(e);
        Assert.NotNull(e.GetComponentInChildren<EZBloodBar>());
        player.transform.position = e.transform.position + new Vector3(0, 0, -8);
        // A weak hit, only to test that it does not stun the enemy.
        Shoot(e, 10);
        float nearest = 8;
        for (int i = 0; i < 300; i++)
        {
            player.HitPoint = player.HitPointMax;
            Step();
            nearest = Mathf.Min(nearest, Vector3.Distance(e.transform.position, player.transform.position));
        }
        Assert.True(nearest < 2f, "came no nearer than " + nearest);
        Play.NoErrors();
    }

    // Each binglongshou shows and hides its own skill effects: after one dies, the other's skill 2 still hits.
    [Fact]
    public void TheSecondBinglongshouCastsItsSkillAfterTheFirstDies()
    {
        PlayerLogicManager player = Fight(1, 3);
        EnemyController first = Reach("binglongshou", EnemyStatic.EnemyType.JUNIOR);
        BinglongshouAction second = null;
        // Step runs in the increment, so one frame passes between looks.
        for (int i = 0; i < 300 && second == null; i++, Step())
            second = (BinglongshouAction)Enemies().FirstOrDefault(x => x.name == "binglongshou(Clone)" && x != first);
        first.HitPoint = 0;
        Step(200);
        Assert.False(first.gameObject.activeSelf);
        second.HitPoint = second._hitPointMax * 0.3f;
        player.transform.position = second.transform.position + new Vector3(0, 0, -2);
        Sword sword = StepUntil(300, () => second.skill2.GetComponentInChildren<Sword>());
        // Skill 2 hits for twice the enemy's damage.
        Assert.Equal(2 * second.damage, sword.Damage);
        Play.NoErrors();
    }

    // The huangyuanjushou boss (S2G5), wounded, summons one spider at a time; its death puts out its live orb, not the prefab.
    [Fact]
    public void TheHuangyuanjushouSummonsOneSpiderAtATimeAndItsDeathEndsItsOrb()
    {
        PlayerLogicManager player = Fight(2, 5);
        EnemyController boss = Reach("huangyuanjushou", EnemyStatic.EnemyType.BOSS);
        boss.HitPoint = boss._hitPointMax * 0.15f;
        player.transform.position = boss.transform.position + new Vector3(0, 0, -3);
        // Spiders are told apart by their 100000 maximum hit points.
        System.Func<int> spiders = () => Enemies().Count(x => x._hitPointMax == 100000);
        StepUntil(600, () => spiders() > 0 ? boss : null);
        // The null makes it run all 90 frames, long enough for a second spider to show up.
        StepUntil(90, () => (EnemyController)null);
        Assert.Equal(1, spiders());
        GameObject orb = StepUntil(900, () => GameObject.Find("zhuizongqiu(Clone)"));
        boss.HitPoint = 0;
        Step(2);
        Assert.False(orb.activeSelf);
        GameObject prefab = (GameObject)typeof(HuangyuanjushouAction).GetField("zhuizongqiu").GetValue(boss);
        // The prefab field must stay active, so that later orbs still spawn.
        Assert.True(prefab.activeSelf);
        Play.NoErrors();
    }

    // The huangyuanliulangzhe boss (S2G1) raises its shield; when it dies the shield goes with it.
    [Fact]
    public void TheHuangyuanliulangzhesShieldGoesWhenItDies()
    {
        Fight(2, 1);
        EnemyController boss = Reach("huangyuanliulangzhe", EnemyStatic.EnemyType.BOSS);
        Assert.NotNull(StepUntil(300, () => boss.transform.Find("bosshudun(Clone)")));
        boss.HitPoint = 0;
        for (int i = 0; i < 300 && boss.gameObject.activeSelf; i++) Step();
        Assert.Null(boss.transform.Find("bosshudun(Clone)"));
        Play.NoErrors();
    }

    // The bingyichong's bomb leaves its hand, lands ahead of it and bursts there: the hunter within 2 is hurt.
    [Fact]
    public void TheBingyichongsBombLandsAheadAndHurtsWithinItsRadius()
    {
        PlayerLogicManager player = Fight(1, 1);
        EnemyController e = Reach("bingyichong", EnemyStatic.EnemyType.NORMAL);
        StepUntil(900, () => GameObject.Find("bomb(Clone)"));
        Vector3 from = e.transform.position;
        // The thrower is turned off, so only the bomb can hurt.
        e.gameObject.SetActive(false);
        // Moved away until the bomb has landed.
        player.transform.position = new Vector3(100, 0, 100);
        GameObject burst = null;
        for (int i = 0; i < 60 && burst == null; i++) { Step(); burst = GameObject.Find("bombLuodi(Clone)"); }
        Vector3 at = burst.transform.position;
        // Lands 2 to 3 units ahead, measured on the ground plane.
        Assert.InRange(Vector3.Distance(new Vector3(from.x, 0, from.z), new Vector3(at.x, 0, at.z)), 2f, 3f);
        // 1.5 is inside the radius of 2.
        player.transform.position = new Vector3(at.x + 1.5f, 0, at.z);
        player.HitPoint = player.HitPointMax;
        Step(100);
        Assert.Equal(e.damage, player.HitPointMax - player.HitPoint, 2);
        Play.NoErrors();
    }

    static int Exp() { return ShopData.TJO.PlayerDictionary["1"].GetField("Exp").n; }
    static float FullBar() { return ((GameObject)Resources.Load("host/BloodBarNormal")).GetComponent<EZBloodBar>().fill.localScale.x; }

    // Hazards of the enemies' skill prefabs: inside the radius the player is hurt after the delay, outside not.
    [Theory]
    [InlineData("bingyichong", "bomb", 1f, 3f, 88, 110, 26)]
    [InlineData("huangyuanjushou", "zadi", 4f, 6f, 45, 60, 500)]
    [InlineData("bingdongshouhujushou", "bingdongshouhujushouZADI", 3f, 5f, 45, 60, 80)]
    [InlineData("huangyuanjushou", "zhuizongqiu", 0.5f, 30f, 25, 40, 200)]
    public void AHazardHurtsThePlayerInsideItsRadiusAfterItsDelay(string kind, string field, float inside, float outside, int before, int after, int damage)
    {
        PlayerLogicManager player = Fight(1, 1);
        Step(2);
        // Moved away from the enemies, so only the hazard can hurt.
        player.transform.position = new Vector3(100, 0, 100);
        EnemyController owner = ((GameObject)Resources.Load("Enemy/" + kind)).GetComponent<EnemyController>();
        GameObject hazard = (GameObject)owner.GetType().GetField(field).GetValue(owner);
        foreach (float distance in new[] { inside, outside })
        {
            player.HitPoint = player.HitPointMax;
            GameObject go = (GameObject)Object.Instantiate(hazard, player.transform.position + new Vector3(distance, 0, 0), Quaternion.identity);
            // The bomb's damage is set here, since no enemy threw it.
            if (go.GetComponent<BingyichongBomb>() != null) go.GetComponent<BingyichongBomb>().hValue = damage;
            Step(before);
            // No hurt before the delay.
            Assert.Equal(player.HitPointMax, player.HitPoint);
            Step(after - before);
            // Inside the radius the damage is taken; outside, none.
            Assert.Equal(distance == inside ? damage : 0, player.HitPointMax - player.HitPoint, 2);
            if (go != null) Object.Destroy(go);
            // 200 frames between the two distances, so one hazard cannot reach into the next
            // check.
            Step(200);
        }
        Play.NoErrors();
    }
}
