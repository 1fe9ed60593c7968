/*
 * Drives the shop's economy end to end through the host. Started launches the game and runs one
 * frame, so the store is up and the first start's gift of 2000 coins and 20 gems is given. Arrive
 * then moves into a scene and runs its Start. Each test changes coins, gems, items, progress or
 * purchases through ShopData or the test billing, then checks ShopData against the store balances
 * that Coins and Gems read. Passing the same save directory to a second Started restarts the game
 * on that save. That is how the tests show that values persist and that the gift is not given
 * twice.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

// The shop's economy: ShopData with the store that ZCStoreEventHandler starts in Loading.
public class EconomyTests
{
    /// <summary>
    /// Both read balances from the store rather than from ShopData, so a test can check that the
    /// two sources agree.
    /// </summary>
    static int Coins() { return StoreInventory.GetItemBalance("currency_coin"); }
    static int Gems() { return StoreInventory.GetItemBalance("currency_gem"); }

    // The game started in Loading: the store is up and the first start's gift is given.
    static string Started(string dir = null)
    {
        // A null dir starts on a fresh save; the returned dir lets a later call restart on the
        // same save.
        dir = Play.Start(dir);
        EngineHost.Step();
        return dir;
    }

    // Into a scene and through its first frame (its Start).
    static void Arrive(string scene)
    {
        // Only the shop is entered by GoSence here; any other scene is reached by the flow already
        // under way, so Play.Until just waits for it.
        if (scene == "Shop") GameGlobal.GoSence(scene);
        Play.Until(scene);
        EngineHost.Step();
    }

    [Fact]
    public void SpendingAndEarningChangeTheSaveAndTheStoreAndOverspendingChangesNothing()
    {
        string dir = Started();
        Arrive("Shop");
        int left;
        // Traced from the gift: 2000 + 500 coins gives 2500, and 20 - 15 gems leaves 5. So 2501
        // coins and 6 gems are both refused, and left reports the 5 gems still held; buying 20
        // gems then gives 25.
        Assert.Equal(2500, ShopData.Instance.BuyCoin(500));
        Assert.True(ShopData.Instance.ConsumeStone(15, out left));
        Assert.False(ShopData.Instance.ConsumeCoin(2501, out left));
        Assert.False(ShopData.Instance.ConsumeStone(6, out left));
        Assert.Equal(5, left);
        Assert.Equal(25, ShopData.Instance.BuyStone(20));
        // The store balances must match ShopData after the buys and spends above.
        Assert.Equal(2500, Coins());
        Assert.Equal(25, Gems());

        Started(dir);   // a later start reads the save (the Player table) again
        Assert.Equal(new[] { 2500, 25 }, new[] { ShopData.Instance.GetCoin(), ShopData.Instance.GetStone() });
        Assert.Equal(new[] { 2500, 25 }, new[] { Coins(), Gems() });
        Play.NoErrors();
    }

    [Fact]
    public void ABoughtWeaponGunCrystalAndSuitAreOwnedAndEquipped()
    {
        Started();
        ShopData shop = ShopData.Instance;
        string name;
        // Each item is bought and then put in hand; ids 3, 2, 2 and 12 are checked below by the
        // owned lists, the in-hand getters and the names built from the ids.
        shop.BuyWeapon("3");
        shop.SetWeaponInHand("3");
        shop.BuyGun("2");
        shop.SetGunInHand("2");
        shop.BuyCrystal("2");
        shop.SetCrystalInHand("2");
        shop.BuySkin("12");
        shop.SetSkin("12");

        System.Collections.ArrayList ids, levels;
        shop.GetMyWeaponList(out ids, out levels);
        Assert.Contains("3", ids.Cast<string>());
        shop.GetMyGunList(out ids, out levels);
        Assert.Contains("2", ids.Cast<string>());
        Assert.Equal(3, shop.GetWeaponInHand());
        Assert.Equal(3, shop.GetWeaponTypeInHand(out name));
        Assert.Equal("WEAPON_3", name);
        Assert.Equal(2, shop.GetGunTypeInHand(out name));
        Assert.Equal("GUN_2", name);
        Assert.Equal(1, shop.GetMyCrystalList().Single(c => c.CrystalID == 2).Equipped);
        Assert.Equal(12, shop.GetSkinOnBody());
        Assert.Contains(shop.GetMySkinList(), s => s.SkinID == 12);
        // level 1: 1000 HP + crystal 2 (400) + suit 12 (400); 200 SP + suit 12 (100); 50 + weapon 3's 70 damage
        PlayerData p = shop.GetPlayerInfo();
        Assert.Equal(new[] { 1800, 300, 120 }, new[] { p.HP, p.SP, p.Damage });
        Play.NoErrors();
    }

    [Fact]
    public void PotionBarsStopAt99BoostsAtTheirLimitAndSlotsAt10()
    {
        Started();
        Arrive("Shop");
        ShopData shop = ShopData.Instance;
        // Leaves the bar at 98, so the first tap fills it to the cap of 99 and the second tap is
        // refused; the coin check shows only one price was charged.
        shop.AddOnceHealthBar(95);   // 3 + 95 = 98
        int coins = shop.GetCoin();
        Commands.Tap(Commands.Find("PanelList/SkillPanel/BtnBuyHealthBar"));
        Commands.Tap(Commands.Find("PanelList/SkillPanel/BtnBuyHealthBar"));
        Assert.Equal(99, shop.GetHealthBarNum());
        Assert.Equal(coins - shop.GetHealthBarPrice(), shop.GetCoin());
        shop.ConsumeOnceHealthBar();
        Assert.Equal(98, shop.GetHealthBarNum());

        // boost 4 (Max HP +50, limit 11): used after each buy, sold out after 10 buys
        int bought = 0;
        // Twelve tries against a limit of ten buys: the last two fail, and each successful buy's
        // UpPower adds 50 to max HP.
        for (int i = 0; i < 12; i++)
            if (shop.BuyPowerup("4")) { bought++; shop.UpPower("4"); }
        Assert.Equal(10, bought);
        Assert.Equal(10, shop.GetMyBoostList().Single(b => b.ID == 4).BuyCount);
        Assert.Equal(1000 + 10 * 50, shop.GetPlayerInfo().HP);

        // Twelve slot purchases stop at ten slots.
        for (int i = 0; i < 12; i++) shop.BuyOnceAccessorySlot();
        Assert.Equal(10, shop.GetAccessorySlotCount());
        Play.NoErrors();
    }

    [Fact]
    public void LevelKillsAchievementsTutorialsAndSettingsAreKept()
    {
        string dir = Started();
        Arrive("Shop");
        ShopData shop = ShopData.Instance;
        shop.SetLevel(3);
        shop.SetExp(100);
        // 630 frames run between the two SetExp calls; the later value, 450, is the one the
        // restart reads back.
        EngineHost.Step(21 * 30);
        shop.SetExp(450);
        shop.SaveKilledEmeny(120);
        // The first call reports a first opening and records it, so the second call and IsFirst
        // after the restart report false; FirstSkill was never opened and stays true.
        Assert.True(shop.IsFirstOpen("FirstShop"));
        Assert.False(shop.IsFirstOpen("FirstShop"));
        // Music stays off while sound is turned off and on again, so the restart reads music off
        // and sound on.
        shop.CloseMusic();
        shop.CloseSound();
        shop.OpenSound();

        Started(dir);
        shop = ShopData.Instance;
        PlayerData p = shop.GetPlayerInfo();
        Assert.Equal(new[] { 3, 450, 900, 1200 }, new[] { p.Level, p.EXP, p.UpgradEXP, p.HP });
        Assert.Equal(120, shop.GetKilledCount());
        Assert.Equal(new[] { "NewHunter", "FirstBlood", "ImProfessional" }, shop.GetAchievementListReport().Select(a => a.Name));
        Assert.False(shop.IsFirst("FirstShop"));
        Assert.True(shop.IsFirst("FirstSkill"));
        Assert.False(shop.IsMusicOn());
        Assert.True(shop.IsSoundOn());
        Play.NoErrors();
    }

    // The battle's kill counter goes on from the saved total after a restart.
    [Fact]
    public void TwoWonGatesOnTwoStartsAddUpTheirKills()
    {
        string dir = Started();
        // The first pass comes from the first start straight into the battle. The second pass
        // restarts on the same save, goes through the shop and enters gate 1 by GoFight.
        for (int start = 0; start < 2; start++)
        {
            if (start > 0)
            {
                Started(dir);
                Arrive("Shop");
                PlayerPrefs.SetInt("Gate", 1);
                GameGlobal.GoFight();
            }
            Arrive("HunterSpace");
            Commands.Tap(Commands.Find("UI/Tutorial/FirstGoFight/pic/close"));   // the tutorial's pause ends
            // 11 kills per pass: the 11 saved from the first pass plus 11 from the second give the
            // 22 checked below.
            SceneManager.EnemyKillCount += 11;   // the gate's kills
            GameGlobal.Victory();
            Play.Until("Shop");
            EngineHost.Step();   // the shop's start: no longer a first start
        }
        Assert.Equal(22, ShopData.Instance.GetKilledCount());
        Play.NoErrors();
    }

    // A paid pack removes the ads: no interstitial is requested in the battle, nor shown on leaving it.
    [Fact]
    public void NoInterstitialAfterAPaidPack()
    {
        Started();
        Arrive("Shop");
        StoreTestBilling.CompletePurchase("packcoin_one");
        // Cleared after the purchase, so only the battle and the return to the shop are checked
        // for ad lines.
        EngineHost.Logged.Clear();
        GameGlobal.GoFight();
        Arrive("HunterSpace");
        Commands.Tap(Commands.Find("FirstGoFight").transform.Find("pic").gameObject);
        // Pause, exit and confirm take the player from the battle back to the shop.
        foreach (string b in new[] { "UI/BtnPause", "UI/GameSet/BtnExit", "UI/Exit/BtnYes" }) Commands.Tap(Commands.Find(b));
        Arrive("Shop");
        Assert.DoesNotContain(EngineHost.Logged, l => l.StartsWith("ads:") || l.Contains("onShowInteristitial"));
        Play.NoErrors();
    }

    [Fact]
    public void FinishingAGateUnlocksTheNextAndOnlyTheLastOneFinishesTheGame()
    {
        Started();
        Arrive("HunterSpace");
        Commands.Tap(Commands.Find("FirstGoFight").transform.Find("pic").gameObject);   // the tutorial's pause ends
        GameGlobal.Victory();
        Play.Until("Shop");
        ShopData shop = ShopData.Instance;
        // Winning gate 1 unlocks gate 2, which makes 2 the highest gate.
        Assert.Equal(new[] { 1, 2 }, shop.GetUnlockFloorByGateID(1));
        shop.NextGate(1, 1);   // an older gate again: nothing new
        Assert.Equal(2, shop.GetMaxGate());

        // Finishing all ten gates of scene 1 unlocks only gate 1 of scene 2. Finishing gates 1 to
        // 9 of scene 2 raises the maximum to 20, and only finishing gate 10 of scene 2 earns
        // FightToTheEnd.
        for (int g = 2; g <= 10; g++) shop.NextGate(1, g);
        Assert.Equal(new[] { 1 }, shop.GetUnlockFloorByGateID(2));
        for (int g = 1; g < 10; g++) shop.NextGate(2, g);
        Assert.Equal(20, shop.GetMaxGate());
        Assert.DoesNotContain(shop.GetAchievementListReport(), a => a.Name == "FightToTheEnd");
        shop.NextGate(2, 10);
        Assert.Contains(shop.GetAchievementListReport(), a => a.Name == "FightToTheEnd");
        Play.NoErrors();
    }

    [Fact]
    public void TheChosenGatesBattleDataComeFromTheTables()
    {
        Started();
        // These two PlayerPrefs choose the battle data: S2G2 gives four waves, and wave 2 is two
        // huangyuanliulangzhe at x -3 and 3.
        PlayerPrefs.SetInt("Scene", 2);
        PlayerPrefs.SetInt("Gate", 2);
        ShopData shop = ShopData.Instance;
        Assert.Equal("Map/S2G2", shop.GetCurrentMapInfo().Name);
        Assert.Equal(Vector3.zero, shop.GetSpwanPosInMap());
        Assert.Equal(4, shop.GetMonsterWaveTotal());
        Monster[] wave = shop.GetMonsterListInWave(2).ToArray();
        Assert.Equal(new[] { "huangyuanliulangzhe", "huangyuanliulangzhe" }, wave.Select(m => m.Name));
        Assert.Equal(new[] { -3f, 3f }, wave.Select(m => m.PositionX));
        Assert.Equal(new[] { 1840, 2, 2 }, new[] { wave[0].BloodValue, wave[0].WeaponType, wave[0].OthersID });
        Assert.Equal(new[] { "duyeshou", "huangyuanliulangzhe", "skeleton", "huangyuanshouhuzhe" }, shop.GetMonsterTypeInCurrentGate().Keys);
        // Each monster kind in the gate must have a loaded prefab.
        Assert.All(shop.GetMonsterTypeInCurrentGate().Values, prefab => Assert.NotNull(prefab));
        Play.NoErrors();
    }

    [Fact]
    public void AMoneyPackIsCreditedOnlyWhenPaidRemovesAdsAndIsTakenBackOnRefund()
    {
        Started();
        Arrive("Shop");
        MoneyBar bar = ShopInit.Instance.Money;
        // Starting a purchase credits nothing: coins stay at the gift's 2000 and ads stay on until
        // the billing completes.
        ShopData.Instance.MoneyPurchase("packcoin_one");
        EngineHost.Step();
        Assert.Equal(2000, ShopData.Instance.GetCoin());
        Assert.Equal(2000, Coins());
        Assert.True(ZCStoreEventHandler.Instance.IsShowAds());
        Assert.DoesNotContain(EngineHost.Roots, g => g.name.StartsWith("LoadingTip"));

        // Completion adds the pack's 3000 coins and turns ads off; the money bar shows the new
        // total with +3000 flying.
        StoreTestBilling.CompletePurchase("packcoin_one");
        Assert.Equal(5000, ShopData.Instance.GetCoin());
        Assert.Equal(5000, Coins());
        Assert.Equal("5000", bar.CoinNum.text);
        Assert.Equal("+3000", bar.NumFly.text);
        Assert.False(ZCStoreEventHandler.Instance.IsShowAds());

        // The gem pack adds 80 to the gift's 20.
        StoreTestBilling.CompletePurchase("packgem_six");
        Assert.Equal(100, ShopData.Instance.GetStone());
        Assert.Equal("+80", bar.NumFly.text);

        // The refund takes the 3000 back, shows -3000 and turns ads on again.
        StoreTestBilling.Refund("packcoin_one");
        Assert.Equal(2000, ShopData.Instance.GetCoin());
        Assert.Equal(2000, Coins());
        Assert.Equal("2000", bar.CoinNum.text);
        Assert.Equal("-3000", bar.NumFly.text);
        Assert.True(ZCStoreEventHandler.Instance.IsShowAds());
        Play.NoErrors();
    }

    [Fact]
    public void TheNewPlayersGiftIsGivenOnce()
    {
        string dir = Started();
        // The gift reaches both the store and ShopData, and the shop's money bar shows it.
        Assert.Equal(new[] { 2000, 20 }, new[] { Coins(), Gems() });
        Assert.Equal(new[] { 2000, 20 }, new[] { ShopData.Instance.GetCoin(true), ShopData.Instance.GetStone(true) });
        Arrive("Shop");
        Assert.Equal("2000", ShopInit.Instance.Money.CoinNum.text);
        Assert.Equal("20", ShopInit.Instance.Money.StoneNum.text);

        // A restart on the same save leaves the balances at the gift amount rather than doubling
        // them.
        Started(dir);
        Assert.Equal(new[] { 2000, 20 }, new[] { Coins(), Gems() });
        Play.NoErrors();
    }
}
