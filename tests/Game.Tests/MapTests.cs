/*
 * Checks the map screen and the prestige reset by clicking through MapView and reading labels and
 * Playerinfo. Gold is written straight into Playerinfo to reach unlock and reset prices without
 * playing. NowMine reads the current mine's ID so a test can tell which mine a Go click switched
 * to.
 */
using Xunit;

/// <summary>Map and mines (MapView); prestige reset (GameManager.ResetGame).</summary>
public class MapTests
{
    private const string Map = "UIRoot/MapView/Map/";

    private static int NowMine(GameSession game)
    {
        return (int)game.Game("GameTools", "GetNowMine").Data.ID;
    }

    [Fact]
    public void UnlockingASecondMineAndSwitchingKeepsEachMinesState()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        // 1e6 covers Mine2's 500K price but not Mine3's 50M, so clicking Mine3 only shows the tip.
        game.Singleton("Playerinfo").Gold = 1e6;
        game.Run("click btnMap");
        Assert.Equal("Unlock: $500K", game.Label(Map + "Mine2/btnMine/lblValue"));
        game.Run("click Mine3/btnMine");
        Assert.Equal("Not enough gold", game.Label("UIRoot/TipsView/picBg/lblTips"));
        Assert.Equal("Unlock: $50M", game.Label(Map + "Mine3/btnMine/lblValue"));

        // The first click on Mine2 buys it, leaving 500K, and turns its label to Go; the second
        // click travels there, and the 3 s wait covers the switch.
        game.Run("click Mine2/btnMine");
        Assert.Equal("Go", game.Label(Map + "Mine2/btnMine/lblValue"));
        Assert.Equal("500K", game.Label("UIRoot/MapView/GroupTop/MapGroupGold1/picBg/lblValue"));
        game.Run("click Mine2/btnMine");
        game.Run("wait 3");
        Assert.Equal(2, NowMine(game));
        // The new mine starts unbuilt, with its first shaft's unlock priced at 10.
        Assert.Equal("10", game.Label("UIRoot/MainView/GroupMine/GroupObsItem/GroupButton/btnGoldUnlock/lblGoldValue"));

        game.Run("click btnMap");
        Assert.Equal("Current", game.Label(Map + "Mine2/btnMine/lblValue"));
        // Going back to mine 1 finds its workers still in place, so each mine keeps its own state.
        game.Run("click Mine1/btnMine");
        game.Run("wait 3");
        Assert.Equal(1, NowMine(game));
        Assert.Contains("WorkerItem", game.Tree("UIRoot/MainView/GroupMine"));
    }

    [Fact]
    public void OtherMinesGoldIsCollectedAndAllAreBoostedAfterAVideo()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        // 500010 leaves 10 after Mine2's 500K; the collected 3.6K below brings the total to 3.61K.
        game.Singleton("Playerinfo").Gold = 500010.0;
        game.Run("click btnMap");
        game.Run("click Mine2/btnMine");
        game.Run("click Mine2/btnMine");
        game.Run("wait 3");
        long now = game.Game("GameTools", "GetTime", true, false);
        // Dating mine 1's offline mark an hour back gives it 3600 s of gathered gold, shown as
        // 3.6K in its collect item.
        game.Static("UnityEngine", "UnityEngine.PlayerPrefs", "SetString", "MineOffLine_1", (now - 3600).ToString());

        game.Run("click btnMap");
        // A wide pinch zooms the map up to the maxScale its prefab gives.
        game.Run("touch Began 100 100 200 200");
        // The two fingers spread from 100 apart to 1000 apart, far beyond the limit, so the map
        // scale stops at 2 on x and z.
        game.Run("touch Moved 0 0 1000 1000");
        game.Run("touch Ended 0 0 1000 1000");
        dynamic scale = game.Static("UnityEngine", "UnityEngine.Engine", "FindByPath", Map.TrimEnd('/')).transform.localScale;
        Assert.Equal(2f, (float)scale.x);
        Assert.Equal(2f, (float)scale.z);
        Assert.Equal("3.6K", game.Label(Map + "Mine1/CollectItem/lblGoldValue"));
        game.Run("click GroupBottom/btnCollect");
        Assert.Equal("3.61K", game.Label("UIRoot/MainView/GroupTop/lblGold"));
        Assert.Equal("0", game.Label(Map + "Mine1/CollectItem/lblGoldValue"));
        game.Run("click GroupBottom/btnUpAll");
        // After btnUpAll, the other mine's label shows a four-hour boost.
        Assert.Equal("Boost：04:00:00", game.Label(Map + "Mine2/CollectItem/lblUp"));
    }

    [Fact]
    public void AResetCostsItsTableRowAndRaisesTheMultiple()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        object miner = game.Enum("ActorType", "MiningArea");
        // The miner's ability is read at reset count 1 both here and after the reset, so the
        // comparison isolates the reset's multiple.
        double before = game.Game("NumericalFormula", "GetWorkerAbility", miner, 1, 1, 1);
        dynamic player = game.Singleton("Playerinfo");
        player.Gold = 3e9;
        game.Run("click btnMap");
        game.Run("click Mine1/btnReset");
        // The first reset costs 1B, so the 3e9 set above leaves the 2B asserted after the reset.
        Assert.EndsWith("Cost: $1B", game.Label("UIRoot/MapView/GroupPrompt/GroupInfo/lblDes"));
        game.Run("click GroupPrompt/GroupInfo/btnYes");
        game.Run("wait 3");

        Assert.Equal(1, (int)player.GetResetGameCount(1));
        Assert.Equal("2B", game.Label("UIRoot/MainView/GroupTop/lblGold"));
        Assert.Equal("10", game.Label("UIRoot/MainView/GroupMine/GroupObsItem/GroupButton/btnGoldUnlock/lblGoldValue"));
        // One reset multiplies the miner's ability by 1.5; the comparison is to 6 decimal places.
        Assert.Equal(before * 1.5, (double)game.Game("NumericalFormula", "GetWorkerAbility", miner, 1, 1, 1), 6);

        // The second reset costs the next row, less the research discount; 1.4B is then too little.
        player.ScienceCoinAttribute.ResetGameSpend = 0.75f;
        // With ResetGameSpend at 0.75 the price shown is 1.5B, so 1.4B falls short, the tip
        // appears and the reset count stays 1.
        player.Gold = 1.4e9;
        game.Run("click btnMap");
        game.Run("click Mine1/btnReset");
        Assert.EndsWith("Cost: $1.5B", game.Label("UIRoot/MapView/GroupPrompt/GroupInfo/lblDes"));
        game.Run("click GroupPrompt/GroupInfo/btnYes");
        Assert.Equal("Not enough gold", game.Label("UIRoot/TipsView/picBg/lblTips"));
        Assert.Equal(1, (int)player.GetResetGameCount(1));
    }
}
