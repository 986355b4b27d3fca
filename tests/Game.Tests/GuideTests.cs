using System.Text.RegularExpressions;
using Xunit;

/// <summary>The tutorial guides (GuideManager with Config/Guide).</summary>
public class GuideTests
{
    private const string Work = "MineItem1/GroupPoint/btnWork";

    [Fact]
    public void FirstShaftGuidesLeadStepByStepAndAreNotShownAgain()
    {
        var game = new GameSession();
        AssertFingers(game, "GroupObsItem/GroupButton/btnGoldUnlock");

        game.Run("click btnGoldUnlock");
        AssertFingers(game, "MineItem1/GroupPoint/btnWork");
        game.Run("click MineItem1/GroupPoint/btnWork");
        game.Run("wait 10");
        AssertFingers(game, "ElevatorItem/btnWork");
        game.Run("click ElevatorItem/btnWork");
        game.Run("wait 10");
        AssertFingers(game, "GroupWarehouse/btnWork");
        game.Run("click GroupWarehouse/btnWork");
        game.Run("wait 10");
        AssertFingers(game, "MineItem1/btnLevelUp");
        game.Quit();

        var again = new GameSession(game.DataDir);
        AssertFingers(again);
        dynamic guides = again.Game("GuideManager", "instance");
        Assert.True(guides.CheckGuidePlay(1) && guides.CheckGuidePlay(4));
        Assert.False(guides.CheckGuidePlay(5));
    }

    [Fact]
    public void ClosingAGuideStartsItsNextAndShopAndResearchGuidesFollow()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        game.Singleton("Playerinfo").Gold = 1e6;

        // Guide 2 (the shaft's work button) stays while the others come and go. Levelling the first shaft ends guide 5 (next: 8, the boost) and reaching level 5 starts 6.
        game.Run("click MineItem1/btnLevelUp");
        game.Run("click lblLevel_10");
        game.Run("click GroupLevelUp/btnLevel");
        game.Run("click LevelUpView/picMask");
        AssertFingers(game, Work, "GroupTop/btnDouble", "MineItem1/GroupAdmin/btnAdmin");

        // The first manager is free during guide 6; hiring ends it and starts 7 (the shop).
        game.Run("click MineItem1/GroupAdmin/btnAdmin");
        game.Run("click btnCreateAdmin");
        game.Run("click AdministratorsView/picMask");
        Assert.Equal(1e6 - 5 - 6 - 6 - 7 - 8 - 9 - 10 - 11 - 12 - 14, (double)game.Singleton("Playerinfo").Gold);
        AssertFingers(game, Work, "GroupTop/btnDouble", "GroupBottom/btnShop");

        game.Run("click btnDouble");
        game.Run("click DoubleView/GroupBackGround/btnVideo");
        game.Run("click DoubleView/picMask");
        AssertFingers(game, Work, "GroupBottom/btnShop");

        // Guide 7's boost is free (the 5 diamonds of level 10 stay); buying it ends 7, and leaving the shop points at research (12).
        game.Run("click btnShop");
        game.Run("wait 1");
        game.Run("click ShopStrengthenItem3001/btnBuy");
        game.Run("click GroupBuyInfo/GroupInfo/btnYes");
        Assert.Equal(5, (int)game.Singleton("Playerinfo").Diamond);
        game.Run("click ShopView/GroupTop/btnClose");
        game.Run("wait 2");
        AssertFingers(game, Work, "GroupBottom/btnScienceCoin");

        // A finished guide is not started again by its trigger; shaft guides are kept per mine.
        game.Run("click MineItem1/btnLevelUp");
        game.Run("click LevelUpView/picMask");
        AssertFingers(game, Work, "GroupBottom/btnScienceCoin");
        game.Quit();
        string prefs = game.Prefs();
        foreach (string key in new[] { "Guide_5_1", "Guide_6_1", "Guide_7\"", "Guide_8\"" })
        {
            Assert.Contains(key, prefs);
        }
    }

    /// <summary>Asserts the visible fingers are exactly those under the given path tails.</summary>
    private static void AssertFingers(GameSession game, params string[] tails)
    {
        game.Run("frames 1");
        string tree = game.Tree("UIRoot");
        Assert.Equal(tails.Length, Regex.Matches(tree, "GuideFinger").Count);
        foreach (string tail in tails)
        {
            Assert.Contains("GuideFinger", game.Tree(tail));
        }
    }
}
