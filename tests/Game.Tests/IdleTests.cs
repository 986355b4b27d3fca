using Xunit;

/// <summary>Idle production, shaft to elevator to warehouse to gold.</summary>
public class IdleTests
{
    private const string Box = "UIRoot/MainView/GroupMine/MineItem1/GroupCumulativeMine/lblGoldValue";
    private const string Gold = "UIRoot/MainView/GroupTop/lblGold";

    [Fact]
    public void EachTapRunsOneCycleAndTheOreBecomesGold()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        Assert.Equal("0", game.Label(Gold));

        // A trip is a walk there, the dig and a walk back. A level-1 miner walks a leg in
        // 2 / MoveSpeed 2.0 = 1 s and digs ability / speed = 2 s; the box fills as it gets back.
        double dig = game.Game("NumericalFormula", "GetWorkerAbility", game.Enum("ActorType", "MiningArea"), 1, 1, -1)
            / game.Game("NumericalFormula", "GetWorkSpeed", game.Enum("ActorType", "MiningArea"), 1, 1, false);
        Assert.Equal(2.0, dig);
        game.Run("click MineItem1/GroupPoint/btnWork");
        game.Run("wait 3.9");
        Assert.Equal("0", game.Label(Box));
        game.Run("wait 20");
        Assert.Equal("10", game.Label(Box));

        game.Run("click ElevatorItem/btnWork");
        game.Run("wait 20");
        Assert.Equal("0", game.Label(Box));
        Assert.Equal("0", game.Label("UIRoot/MainView/GroupMine/ElevatorItem/lblGoldValue"));

        // A level-1 warehouse worker walks a leg in 10 / MoveSpeed 4.0 = 2.5 s (less the 3 units
        // that count as arrived) and loads and unloads 10 at 20/s.
        game.Run("click GroupWarehouse/btnWork");
        game.Run("wait 5.5");
        Assert.Equal("0", game.Label(Gold));
        game.Run("wait 20");
        Assert.Equal("10", game.Label(Gold));

        // A long first walking frame (0.5 s, after the tap's 0.1 s) takes only its own share of
        // the walk: the trip still takes 4 s.
        game.Run("click MineItem1/GroupPoint/btnWork");
        game.Run("frames 2");
        game.Static("UnityEngine", "UnityEngine.Engine", "Step", 0.5f);
        game.Run("wait 3.3");
        Assert.Equal("0", game.Label(Box));
        game.Run("wait 0.5");
        Assert.Equal("10", game.Label(Box));
    }

    [Fact]
    public void LoadsFollowTheFormulasUpToEachCarriersAbility()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        LevelUpFirstShaftToEleven(game);
        dynamic player = game.Singleton("Playerinfo");
        double dig = game.Game("NumericalFormula", "GetWorkerAbility", game.Enum("ActorType", "MiningArea"), 1, 11, -1);
        double lift = game.Game("NumericalFormula", "GetWorkerAbility", game.Enum("ActorType", "ElevatorWorker"), 1, 1, -1);
        Assert.Equal(26.0, dig);
        Assert.Equal(40.0, lift);

        // Two miners at level 11 dig 26 each; the elevator takes what it can hold, 40 of 52.
        game.Run("click MineItem1/GroupPoint/btnWork");
        game.Run("wait 10");
        Assert.Equal("52", game.Label(Box));
        game.Run("click ElevatorItem/btnWork");
        game.Run("wait 10");
        Assert.Equal("12", game.Label(Box));

        // The warehouse sells its 40 at the income multiple: doubled while a video boost runs.
        game.Run("click btnDouble");
        game.Run("click DoubleView/GroupBackGround/btnVideo");
        game.Run("click DoubleView/picMask");
        Assert.Equal(2f, (float)player.AllMultiple);
        double before = player.Gold;
        game.Run("click GroupWarehouse/btnWork");
        game.Run("wait 10");
        Assert.Equal(before + 2 * lift, (double)player.Gold);
    }

    [Fact]
    public void ManagersKeepShaftElevatorAndWarehouseWorking()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        LevelUpFirstShaftToEleven(game);
        Hire(game, "MineItem1/GroupAdmin/btnAdmin");
        Hire(game, "GroupElevator/btnAdmin");
        Hire(game, "GroupWarehouse/btnAdmin");
        dynamic player = game.Singleton("Playerinfo");
        double before = player.Gold;

        // No taps: the three managers keep ore moving; each half minute brings more gold.
        for (int i = 0; i < 2; i++)
        {
            game.Run("wait 30");
            Assert.True((double)player.Gold - before >= 80, "earned " + ((double)player.Gold - before));
            before = player.Gold;
        }
    }

    internal static void LevelUpFirstShaftToEleven(GameSession game)
    {
        game.Singleton("Playerinfo").Gold = 1e6;
        game.Run("click MineItem1/btnLevelUp");
        game.Run("click lblLevel_10");
        game.Run("click GroupLevelUp/btnLevel");
        game.Run("click LevelUpView/picMask");
        game.Run("wait 1");
        Assert.Equal("11", game.Label("UIRoot/MainView/GroupMine/MineItem1/btnLevelUp/lbllevel"));
    }

    private static void Hire(GameSession game, string adminButton)
    {
        Assert.StartsWith("clicked", game.Run("click " + adminButton));
        game.Run("click btnCreateAdmin");
        Assert.StartsWith("clicked", game.Run("click Content/AdministratorsItem(Clone)/btnWorkState"));
        game.Run("click AdministratorsView/picMask");
        game.Run("wait 0.5");
    }
}
