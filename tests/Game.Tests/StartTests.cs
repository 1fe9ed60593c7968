/*
 * Drives the game through the test host: each test starts it with Play.Start, moves it on frame by
 * frame with EngineHost.Step, and checks the current scene, Time.timeScale, store balances and
 * PlayerPrefs. Fight is the shared way into the battle: it arrives and taps past the tutorial that
 * holds time at zero, so later steps run with the battle going. After a GameGlobal scene wrapper,
 * one Step shows the Loading scene, and Arrive then reaches the target. Play.NoErrors ends each
 * test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The start, the loading screen and the way between scenes, through the host's scene builders.
public class StartTests
{
    // Into a scene and through its first frame (its Start).
    static void Arrive(string scene) { Play.Until(scene); EngineHost.Step(); }

    // Gate 1's first-fight tutorial pauses the battle until its picture is tapped.
    static void Fight()
    {
        Arrive("HunterSpace");
        // Time stays at 0 until the tap, so any check that needs the battle running must come
        // after Fight.
        Assert.Equal(0f, Time.timeScale);
        Commands.Tap(Commands.Find("FirstGoFight").transform.Find("pic").gameObject);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// Finds a shop tab under TabList by its child name; the tests read its Value to see which page
    /// is open.
    /// </summary>
    static UIPanelTab Tab(string name) { return Commands.Find("TabList/" + name).GetComponent<UIPanelTab>(); }

    [Fact]
    public void FirstStartGivesTheGiftChoosesGateOneShowsProgressAndLoadsTheBattle()
    {
        Play.Start();
        EngineHost.Step();
        Loading loading = Commands.Find("Loading").GetComponent<Loading>();
        // The bars are listed in the order of the progress they stand for, so shown[b] lines up
        // with the expected array below.
        GameObject[] bars = { loading.Loading20, loading.Loading30, loading.Loading40, loading.Loading50, loading.Loading60, loading.Loading70, loading.Loading90 };
        bool[] shown = new bool[bars.Length];
        // The loop stops after 300 frames, so a Loading that never ends fails on the scene
        // assertion instead of hanging.
        for (int i = 0; i < 300 && EngineHost.CurrentScene == "Loading"; i++)
        {
            EngineHost.Step();
            for (int b = 0; b < bars.Length; b++) shown[b] |= bars[b].activeSelf;   // the last ones light up as Loading goes
        }
        Assert.Equal("HunterSpace", EngineHost.CurrentScene);
        // the progress goes 25..65: the bars up to 60 light up
        Assert.Equal(new[] { true, true, true, true, true, false, false }, shown);
        // The first-start gift is 2000 coins and 20 gems.
        Assert.Equal(2000, Soomla.Store.StoreInventory.GetItemBalance("currency_coin"));
        Assert.Equal(20, Soomla.Store.StoreInventory.GetItemBalance("currency_gem"));
        // The first start sets scene 1 and gate 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Scene"));
        Assert.Equal(1, PlayerPrefs.GetInt("Gate"));
        Play.NoErrors();
    }

    [Fact]
    public void ALaterStartWithTheSameDataGoesToTheShopWithoutASecondGift()
    {
        string dir = Play.Start();
        Fight();
        GameGlobal.ReturnShop();
        Arrive("Shop");

        // This restarts from the data folder that the first Start returned; the unchanged 2000
        // coins show that no second gift was given.
        Play.Start(dir);
        Arrive("Shop");
        Assert.Equal(2000, Soomla.Store.StoreInventory.GetItemBalance("currency_coin"));
        Play.NoErrors();
    }

    // Each wrapper goes through Loading to its scene; the shop opens the page its GoShop choice names.
    [Fact]
    public void EachSceneChangePassesThroughLoadingAndKeepsTheShopPage()
    {
        Play.Start();
        Fight();
        GameGlobal.ReturnSkill();
        // One Step after a wrapper is enough to land in Loading, before the target scene opens.
        EngineHost.Step();
        Assert.Equal("Loading", EngineHost.CurrentScene);
        Arrive("Shop");
        Assert.True(Tab("Tab3").Value);
        Assert.False(Tab("Tab5").Value);
        // GoShop reads 0 once the shop has opened.
        Assert.Equal(0, PlayerPrefs.GetInt("GoShop"));

        GameGlobal.GoFight();
        EngineHost.Step();
        Assert.Equal("Loading", EngineHost.CurrentScene);
        Fight();

        // Here the test does not check for Loading; ReturnGate still ends in Shop, this time on
        // Tab5.
        GameGlobal.ReturnGate();
        Arrive("Shop");
        Assert.True(Tab("Tab5").Value);
        Assert.False(Tab("Tab3").Value);

        // ReturnShop opens Tab2 and neither of the pages chosen by the other wrappers.
        GameGlobal.ReturnShop();
        EngineHost.Step();
        Assert.Equal("Loading", EngineHost.CurrentScene);
        Arrive("Shop");
        Assert.True(Tab("Tab2").Value);
        Assert.False(Tab("Tab3").Value || Tab("Tab5").Value);
        Play.NoErrors();
    }

    /// <summary>
    /// The prompt is found among the root objects by its name prefix, so the clone suffix does not
    /// matter; null means no prompt is open.
    /// </summary>
    static GameObject ExitPrompt() { return EngineHost.Roots.FirstOrDefault(g => g.name.StartsWith("ExitGame")); }

    [Fact]
    public void BackKeyOpensTheExitPromptAndStopsTimeInBattleAndShopButNotInLoading()
    {
        Play.Start();
        EngineHost.Step();
        // Back pressed during Loading right after the start brings no prompt, and time keeps
        // running.
        EngineHost.KeyDown(KeyCode.Escape);
        EngineHost.Step();
        Assert.Null(ExitPrompt());
        Assert.Equal(1f, Time.timeScale);

        Fight();
        EngineHost.KeyDown(KeyCode.Escape);
        EngineHost.Step();
        Assert.Equal(0f, Time.timeScale);
        // The prompt's position depends on the scene: z is 50 in battle and -500 in Shop.
        Assert.Equal(new Vector3(0, 0, 50), ExitPrompt().transform.position);

        // A fresh start goes straight to Shop through GoSence, without the battle.
        Play.Start();
        EngineHost.Step();
        GameGlobal.GoSence("Shop");
        Arrive("Shop");
        EngineHost.KeyDown(KeyCode.Escape);
        EngineHost.Step();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new Vector3(0, 0, -500), ExitPrompt().transform.position);
        Play.NoErrors();
    }

    // No closes the prompt and lets the fight go on (and Back opens it again); Yes ends the program.
    [Fact]
    public void ExitPromptNoGoesOnAndYesQuits()
    {
        Play.Start();
        Fight();
        EngineHost.KeyDown(KeyCode.Escape);
        EngineHost.Step();
        // BtnNo closes the prompt and sets time back to 1 without quitting.
        Commands.Tap(Commands.Find("ExitGame(Clone)/BtnNo"));
        EngineHost.Step();
        Assert.Null(ExitPrompt());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(EngineHost.Quit);

        EngineHost.KeyDown(KeyCode.Escape);
        EngineHost.Step();
        // No Step follows Yes, because the tap itself sets the quit flag.
        Commands.Tap(Commands.Find("ExitGame(Clone)/BtnYes"));
        Assert.True(EngineHost.Quit);
        Play.NoErrors();
    }
}
