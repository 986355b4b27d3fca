/*
 * Drives the research view of a GameSession by clicking UI paths, then checks labels, fields of
 * the Playerinfo singleton and the saved prefs. OpenResearch builds each test's start: it sets the
 * OpenFiveMiner pref through the engine's PlayerPrefs, gives enough gold for the unlock, then
 * opens and unlocks the view. Raise selects one node and presses the bottom unlock button once.
 * Clicks act on whatever views are open at that moment, so the order of Run calls matters.
 */
using System.Globalization;
using Xunit;

/// <summary>Research (ScienceCoinView).</summary>
public class ResearchTests
{
    /// <summary>
    /// Ends with a slash so label paths can be appended directly; the tree check near the end trims
    /// it off.
    /// </summary>
    private const string View = "UIRoot/ScienceCoinView/";

    /// <summary>A fresh game that reached shaft 5 with the gold the research unlock asks; the view open and unlocked.</summary>
    private static GameSession OpenResearch()
    {
        var game = new GameSession();
        // The pref is written before the view is opened, so opening the view already finds it set.
        game.Static("UnityEngine", "UnityEngine.PlayerPrefs", "SetInt", "OpenFiveMiner", 1);
        // The first test asserts the gold left after the unlock as "700aa".
        game.Singleton("Playerinfo").Gold = 6e18;
        game.Run("click btnScienceCoin");
        // This button lives inside the research view, so it only resolves after btnScienceCoin has
        // opened it.
        game.Run("click GroupLock/btnUnlock");
        return game;
    }

    private static void Raise(GameSession game, int id)
    {
        // The id is joined into the item name, so 101 selects ScienceCoinItem101.
        game.Run("click ScienceCoinView/GroupScienceCoin/ScienceCoin/ScienceCoinItem" + id + "/btnSelect");
        // One click raises the selected node by one level; pressing it again raises the next
        // level.
        game.Run("click GroupBottom/btnUnlock");
    }

    [Fact]
    public void UnlockingTheSystemAndRaisingANodeSpendsGoldAndCoins()
    {
        var game = OpenResearch();
        Assert.Equal("700aa", game.Label("UIRoot/MainView/GroupTop/lblGold"));
        // The first argument is the coin kind and the second the count, so this adds three coins
        // of kind 1, and two levels of 101 use all of them.
        game.Singleton("Playerinfo").AddScienceCoin(1, 3);

        Raise(game, 101);
        game.Run("click GroupBottom/btnUnlock");
        Assert.Equal("Level2", game.Label(View + "GroupBottom/ScienceCoinItem/picLevelBg/lblLevel"));
        Assert.Equal("Farm income +16%", game.Label(View + "GroupBottom/lblDes"));
        Assert.Equal("0", game.Label(View + "GroupTop/GroupScienceCoin1/picBg/lblValue"));
        // One level of 101 gives 0.08, as the restart test shows, so two levels give 0.16.
        Assert.Equal(0.16f, (float)game.Singleton("Playerinfo").ScienceCoinAttribute.DicMineIncome[1], 3);
        game.Quit();
        // The saved entry for node 101 ends with its level, 2.
        Assert.Contains("101,1,2;", game.Prefs());
    }

    [Fact]
    public void ResearchBonusesSurviveARestartOnADeviceWithADecimalComma()
    {
        var culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, so the bonus must still read back as 0.08 after
        // being saved and loaded under that culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var game = OpenResearch();
            game.Singleton("Playerinfo").AddScienceCoin(1, 3);
            Raise(game, 101);
            game.Quit();
            // A new session on the same data directory loads what Quit saved.
            var again = new GameSession(game.DataDir);
            Assert.Equal(0.08f, (float)again.Singleton("Playerinfo").ScienceCoinAttribute.DicMineIncome[1], 3);
        }
        finally
        {
            // Restored in finally so a failed assertion does not leave later tests running under
            // de-DE.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void PrerequisitesShortCoinsAndResetUndoEveryEffect()
    {
        var game = OpenResearch();
        // Dynamic, so the player's members are resolved at run time.
        dynamic player = game.Singleton("Playerinfo");
        player.Diamond = 1000;
        player.AddScienceCoin(2, 9);

        // 204 needs 201 first.
        game.Run("click ScienceCoinView/GroupScienceCoin/ScienceCoin/ScienceCoinItem204/btnSelect");
        // Without 201 raised, the bottom group offers no unlock button for 204.
        Assert.DoesNotContain("btnUnlock", game.Tree(View + "GroupBottom"));
        Raise(game, 201);
        Raise(game, 204);
        game.Run("click GroupBottom/btnUnlock");
        Raise(game, 205);
        // After the reset the multiple goes back to 2, so one level of 205 adds 0.08 here.
        Assert.Equal(2.08f, (float)player.IncomeMultiple, 3);
        // Two levels of 204 make a video add 14400 × 1.16, not the sum of both levels' times.
        Assert.Equal(16704, (int)player.AddDoubleIncomeTimeValue);

        // Too few coins: the buy panel offers the shortfall for 200 diamonds each.
        Raise(game, 101);
        Assert.Equal("Buy the missing 1", game.Label(View + "GroupBuy/GroupInfo/lblBuyCount"));
        game.Run("click GroupBuy/GroupInfo/btnBuy");
        Assert.Equal("Level1", game.Label(View + "GroupBottom/ScienceCoinItem/picLevelBg/lblLevel"));
        // One missing coin at 200 diamonds: 1000 - 200 = 800.
        Assert.Equal(800, (int)player.Diamond);

        game.Run("click GroupTop/btnReset");
        game.Run("click GroupReset/GroupInfo/btnYes");
        Assert.DoesNotContain("GroupReset", game.Tree(View.TrimEnd('/')));
        // The reset gives back every spent coin: the one bought coin of kind 1 and all nine of
        // kind 2.
        Assert.Equal("1", game.Label(View + "GroupTop/GroupScienceCoin1/picBg/lblValue"));
        Assert.Equal("9", game.Label(View + "GroupTop/GroupScienceCoin2/picBg/lblValue"));
        Assert.False((bool)player.GetScienceCoinDataByID(205).IsUnlock);
        Assert.Equal(2f, (float)player.IncomeMultiple);
        Assert.Equal(14400, (int)player.AddDoubleIncomeTimeValue);
        Assert.Equal(0f, (float)player.ScienceCoinAttribute.DicMineIncome[1]);

        // 399 is below what the reset asks here, so the tip appears and node 101 keeps its level.
        player.Diamond = 399;
        Raise(game, 101);
        game.Run("click ScienceCoinView/GroupTop/btnReset");
        game.Run("click GroupReset/GroupInfo/btnYes");
        Assert.Equal("Not enough diamonds", game.Label("UIRoot/TipsView/picBg/lblTips"));
        Assert.True((bool)player.GetScienceCoinDataByID(101).IsUnlock);
    }
}
