/*
 * Plays expeditions through the ExploreView screens. OpenExplore builds a game with the expedition
 * system opened and the offer list shown. Away fakes time spent in the background by rewriting the
 * saved quit time between pause and resume. One test follows the guide expedition's countdown and
 * rewards; the other checks the reroll cooldown and timers that run out while the game is away.
 * Each test starts offer 0 right after OpenExplore.
 */
using Xunit;

/// <summary>Expeditions (ExploreView).</summary>
public class ExploreTests
{
    /// <summary>
    /// Prefix of the expedition view's UI paths, joined with the relative paths below.
    /// </summary>
    private const string View = "UIRoot/ExploreView/GroupView/";

    /// <summary>A fresh game with the first shaft bought and the expedition system open, as after reaching shaft 6.</summary>
    private static GameSession OpenExplore()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        // OpenSixMiner is set to 1 before btnExplore is clicked, so that GroupLock/btnUnlock can
        // open the system with only one shaft bought.
        game.Static("UnityEngine", "UnityEngine.PlayerPrefs", "SetInt", "OpenSixMiner", 1);
        game.Run("click btnExplore");
        game.Run("click GroupLock/btnUnlock");
        game.Run("click GroupNoExplore/picBg/btnSelect");
        return game;
    }

    /// <summary>Goes to the background, lets the given seconds pass there, and comes back.</summary>
    private static void Away(GameSession game, int seconds)
    {
        game.Run("pause");
        // Away writes the quit time as now minus seconds, so resume sees that much time as passed;
        // for example, 120 puts it two minutes back. The final one-second wait lets the views
        // refresh.
        long now = game.Game("GameTools", "GetTime", true, false);
        game.Static("UnityEngine", "UnityEngine.PlayerPrefs", "SetString", "Application_Quit_Time_", (now - seconds).ToString());
        game.Run("resume");
        game.Run("wait 1");
    }

    [Fact]
    public void TheGuideExpeditionCountsDownAndPaysGoldAndDiamonds()
    {
        var game = OpenExplore();
        game.Run("click ExploreSelectItem0/btnStart");
        game.Run("wait 1");
        // One second into the guide expedition the label reads 00:00:59, so the expedition lasts
        // 60 s; collecting is not offered yet.
        Assert.Equal("00:00:59", game.Label(View + "GroupBottom/GroupNowExplore/lblTime"));
        Assert.DoesNotContain("btnCollect", game.Tree(View + "GroupBottom/GroupNowExplore"));

        game.Run("wait 60");
        game.Run("click GroupNowExplore/btnCollect");
        // The reward window shows the gold first and, after 2.1 s, the diamonds; the HUD then
        // shows both credited and the no-expedition panel is back.
        Assert.Equal("Cash x1.8K", game.Label(View + "WindownBoxView/GroupInfo/picDes/lblDes"));
        game.Run("wait 2.1");
        Assert.Equal("SuperCash x10", game.Label(View + "WindownBoxView/GroupInfo/picDes/lblDes"));
        Assert.Equal("1.8K", game.Label("UIRoot/MainView/GroupTop/lblGold"));
        Assert.Equal("10", game.Label("UIRoot/MainView/GroupTop/lblDiamond"));
        Assert.Contains("GroupNoExplore", game.Tree(View + "GroupBottom"));
    }

    [Fact]
    public void RerollWaitsADayAndTimersThatRanOutWhileAwayEnd()
    {
        var game = OpenExplore();
        game.Run("click ExploreSelectItem0/btnStart");
        // 120 s away is longer than the 60 s expedition, so btnCollect is a live button on return.
        Away(game, 120);
        Assert.Contains("btnCollect button", game.Tree(View + "GroupBottom/GroupNowExplore"));
        game.Run("click GroupNowExplore/btnCollect");

        game.Run("click GroupNoExplore/picBg/btnSelect");
        string offers = game.Tree(View + "GroupList");
        Assert.Contains("ExploreSelectItem2", offers);
        // Confirming the reroll turns its button off with a 23:59:59 countdown one second later,
        // and Playerinfo still holds three offered expeditions.
        game.Run("click btnRerollExpeditions");
        game.Run("click GroupPrompt/GroupInfo/btnYes");
        game.Run("wait 1");
        Assert.Contains("btnRerollExpeditions button(off)", game.Tree(View + "GroupList"));
        Assert.Equal("23:59:59", game.Label(View + "GroupList/Scroll View/Viewport/Content/btnRerollExpeditions/Text"));
        Assert.Equal(3, game.Singleton("Playerinfo").ListSelectExploreItem.Count);

        // 86400 s is the full day, so the reroll button must no longer be marked (off); \r is
        // stripped so the name followed by a newline matches on any platform.
        Away(game, 86400);
        Assert.Contains("btnRerollExpeditions button\n", game.Tree(View + "GroupList").Replace("\r", ""));
    }
}
