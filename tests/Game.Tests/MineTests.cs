/*
 * Checks shaft levelling, new shafts and obstacles, managers and the mine overview by clicking
 * through a fresh GameSession. StartWithShaft buys the first shaft before setting gold, so the
 * unlock price does not shift the gold totals the tests assert. LevelShaftToEleven takes shaft 1
 * from 1 to 11 in one 10-level step; several tests need that before the manager buttons appear.
 * Mine returns the current mine object. Its miningArea and elevatorWorker are read for asserts and
 * sometimes written to force a level or a timer.
 */
using Xunit;

/// <summary>Level up; new shaft and obstacles; managers; mine overview.</summary>
public class MineTests
{
    /// <summary>
    /// Path of the first row in the idle manager list; btnWorkState and btnSell clicks on it act on
    /// whichever manager that row shows.
    /// </summary>
    private const string IdleRow = "UIRoot/AdministratorsView/GroupBackGround/GroupIdle/GroupList/Scroll View/Viewport/Content/AdministratorsItem(Clone)";

    /// <summary>A new game with its first shaft bought and the given gold.</summary>
    private static GameSession StartWithShaft(double gold)
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        game.Singleton("Playerinfo").Gold = gold;
        return game;
    }

    /// <summary>Plays shaft 1 to level 11, which shows the manager and top level-up buttons.</summary>
    private static void LevelShaftToEleven(GameSession game)
    {
        game.Run("click MineItem1/btnLevelUp");
        game.Run("click lblLevel_10");
        game.Run("click btnLevel");
        game.Run("click LevelUpView/picMask");
    }

    private static dynamic Mine(GameSession game)
    {
        return game.Game("GameTools", "GetNowMine");
    }

    [Fact]
    public void LevelUpSpendsGoldRaisesTheLevelAndHoldingRepeats()
    {
        var game = StartWithShaft(1e6);
        game.Run("click MineItem1/btnLevelUp");
        // One single-step click from level 1 costs exactly 5 gold and retitles the view for level
        // 2.
        game.Run("click btnLevel");
        Assert.Equal("Farmer Shaft1 Level2", game.Label("LevelUpView/GroupBackGround/lblTitle"));
        Assert.Equal(1e6 - 5, (double)game.Singleton("Playerinfo").Gold);

        // The 10-step takes the shaft from 2 to 12; passing level 10 pays the 5 diamonds asserted.
        game.Run("click lblLevel_10");
        game.Run("click btnLevel");
        Assert.Equal("12", game.Label("MineItem1/btnLevelUp/lbllevel"));
        Assert.Equal(5, (int)game.Singleton("Playerinfo").Diamond);

        game.Run("click lblLevel_1");
        game.Run("frames 1");
        // Holding the button for just over a second and then releasing it repeats the level-up:
        // the miner ends at 18, six levels past 12.
        game.Run("down GroupLevelUp/btnLevel");
        game.Run("wait 1.02");
        game.Run("up GroupLevelUp/btnLevel");
        game.Run("wait 1");
        Assert.Equal(18, (int)Mine(game).miningArea.GetMinerByLayer(1).Level);
        // By now the shaft's manager button and the elevator's level-up button are shown.
        Assert.Contains("btnAdmin", game.Tree("MineItem1/GroupAdmin"));
        Assert.Contains("btnLevelUp", game.Tree("GroupMine/GroupElevator"));
    }

    [Fact]
    public void LevelUpStopsAtTheCapAndChargesOnlyUpToItAndShortGoldShowsATip()
    {
        var game = StartWithShaft(0);
        game.Run("click MineItem1/btnLevelUp");
        // With 0 gold the level button is drawn off; pressing it only shows the tip and leaves the
        // level at 1.
        Assert.Contains("btnLevel button(off)", game.Tree("LevelUpView/GroupBackGround/GroupBottom/GroupLevelUp"));
        game.Run("frames 1");
        game.Run("down GroupLevelUp/btnLevel");
        Assert.Equal("Not enough gold", game.Label("TipsView/picBg/lblTips"));
        Assert.Equal(1, (int)Mine(game).miningArea.GetMinerByLayer(1).Level);
        game.Run("click LevelUpView/picMask");
        game.Run("wait 2");

        game.Singleton("Playerinfo").Gold = 1e30;
        LevelShaftToEleven(game);
        dynamic elevator = Mine(game).elevatorWorker;
        // The elevator is forced to 495, five levels below the 500 cap the 50-step must stop at.
        elevator.Level = 495;
        double spend = 0;
        int diamonds = 0;
        // The expected charge sums LevelUpSpend for levels 495 to 499, and the expected diamonds
        // come from the data of levels 496 to 500, so only the five levels up to the cap count.
        for (int level = 495; level < 500; level++)
        {
            spend += elevator.DataTemp.GetDataByLevel(level).LevelUpSpend;
            diamonds += elevator.DataTemp.GetDataByLevel(level + 1).Data.Diamond;
        }
        double gold = game.Singleton("Playerinfo").Gold;
        diamonds += game.Singleton("Playerinfo").Diamond;
        game.Run("click GroupElevator/btnLevelUp");
        game.Run("click lblLevel_50");
        game.Run("click btnLevel");
        Assert.Equal(500, (int)elevator.Level);
        // At 1e30 gold the small sums vanish in double precision, so the tolerance is scaled to
        // the gold.
        Assert.Equal(gold - spend, (double)game.Singleton("Playerinfo").Gold, 1e-9 * gold);
        Assert.Equal(diamonds, (int)game.Singleton("Playerinfo").Diamond);
        // At the cap the button is off, the price reads 0, and pressing it shows no tip.
        Assert.Contains("button(off)", game.Tree("LevelUpView/GroupBackGround/GroupBottom/GroupLevelUp/btnLevel"));
        Assert.Equal("0", game.Label("LevelUpView/GroupBackGround/GroupBottom/GroupLevelUp/LevelGold/lblGoldValue"));
        game.Run("down GroupLevelUp/btnLevel");
        Assert.DoesNotContain("lblTips", game.Tree("UIRoot/TipsView"));
    }

    [Fact]
    public void TwoLevelUpsInOneFrameAddOnlyTheWorkersTheLevelGives()
    {
        var game = StartWithShaft(1e30);
        LevelShaftToEleven(game);
        game.Run("wait 1");
        // Shaft 11 -> 61 -> 111 (2 -> 4 -> 5 miners), warehouse 1 -> 51 -> 101 (1 -> 2 -> 3).
        foreach (string button in new[] { "MineItem1/btnLevelUp", "GroupWarehouse/btnLevelUp" })
        {
            game.Run("click " + button);
            game.Run("click lblLevel_50");
            game.Run("click btnLevel");
            game.Run("click btnLevel");
            game.Run("click LevelUpView/picMask");
        }
        game.Run("wait 2");
        // Splitting on the clone name gives one more piece than there are matches, so subtracting
        // one counts the miners.
        Assert.Equal(5, game.Tree("MineItem1/GroupPoint").Split("WorkerItem(Clone)").Length - 1);
        dynamic warehouse = game.Static("UnityEngine", "UnityEngine.Engine", "FindByPath", "GroupMine/GroupWarehouseItem");
        // Its start and end points, then the workers.
        Assert.Equal(2 + 3, (int)warehouse.transform.childCount);
    }

    [Fact]
    public void OnTheSecondMainlandTheMaxStepIsAffordableAndCostsTheMainlandFactorOnce()
    {
        var game = StartWithShaft(1e30);
        game.Run("click btnMap");
        // The first click on Mine6 buys it and the second travels there; the 3 s wait covers the
        // switch.
        game.Run("click Mine6/btnMine");
        game.Run("click Mine6/btnMine");
        game.Run("wait 3");
        dynamic player = game.Singleton("Playerinfo");
        player.Gold = 1e6;
        game.Run("click btnGoldUnlock");
        // Gold is cut to 1000 after the shaft unlock, so the Max step must still be affordable
        // with little gold.
        player.Gold = 1000.0;
        game.Run("click MineItem1/btnLevelUp");
        // The first level here costs 7.5 where mine 1 charged 5, that is 1.5 times as much.
        Assert.Equal("7.5", game.Label("GroupLevelUp/LevelGold/lblGoldValue"));
        game.Run("click lblLevel_Max");
        Assert.DoesNotContain("button(off)", game.Tree("LevelUpView/GroupBackGround/GroupBottom/GroupLevelUp/btnLevel"));
    }

    [Fact]
    public void NewShaftsOpenForGoldOrDiamondsAndAnObstacleClearsAfterAVideo()
    {
        var game = StartWithShaft(0);
        // With 0 diamonds the diamond unlock fails and the mine still has one layer.
        game.Run("click GroupObsItem/GroupButton/btnDiamondUnlock");
        Assert.Equal("Not enough diamonds", game.Label("TipsView/picBg/lblTips"));
        Assert.Equal(1, (int)Mine(game).NowLayerCount);

        game.Singleton("Playerinfo").Gold = 1e6;
        game.Singleton("Playerinfo").Diamond = 45;
        game.Run("click GroupObsItem/GroupButton/btnGoldUnlock");
        game.Run("click GroupObsItem/GroupButton/btnDiamondUnlock");
        game.Run("click GroupObsItem/GroupButton/btnGoldUnlock");
        game.Run("click GroupObsItem/GroupTime/picRemoveObj/btnRemoveObs");
        game.Run("wait 2");
        // Two seconds after removal starts, the obstacle timer reads 00:09:58, a ten-minute timer.
        Assert.Equal("00:09:58", game.Label("GroupObsItem/GroupTime/picTimeSliderBg/sldTime/lblTime"));
        // The video ends the timer, and clicking picUnlockBg clears the obstacle so the last gold
        // unlock can open shaft 5.
        game.Run("click GroupObsItem/GroupTime/picTimeSliderBg/btnVideo");
        game.Run("click GroupObsItem/GroupTime/picUnlockBg");
        game.Run("click GroupObsItem/GroupButton/btnGoldUnlock");

        Assert.Equal(5, (int)Mine(game).NowLayerCount);
        Assert.Equal("5", game.Label("MineItem5/GroupElevator/GroupLayer/picBg/lblLayer"));
        // Gold falls by exactly the four listed prices and diamonds go from 45 to 5; the next
        // shaft is then priced at 625K.
        Assert.Equal(1e6 - 1000 - 25000 - 62500 - 125000, (double)game.Singleton("Playerinfo").Gold);
        Assert.Equal(5, (int)game.Singleton("Playerinfo").Diamond);
        Assert.Equal("625K", game.Label("GroupObsItem/GroupButton/btnGoldUnlock/lblGoldValue"));
    }

    [Fact]
    public void AnObstacleTimerEndsByItselfAndADiamondSpeedUpNeedsTheDiamonds()
    {
        var game = StartWithShaft(1e6);
        for (int i = 0; i < 4; i++)
        {
            game.Run("click GroupObsItem/GroupButton/btnGoldUnlock");
        }
        game.Run("click GroupObsItem/GroupTime/picRemoveObj/btnRemoveObs");
        // A new game has no diamonds, so the speed-up only shows the tip and its button stays.
        game.Run("click GroupObsItem/GroupTime/picTimeSliderBg/btnDiamond");
        Assert.Equal("Not enough diamonds", game.Label("TipsView/picBg/lblTips"));
        Assert.Contains("btnDiamond", game.Tree("GroupObsItem/GroupTime"));

        // Shaft 5's unlock time is cut to 3 s so the 4 s wait outlasts it; picUnlockBg becomes a
        // button, but the layer count stays 4 until it is clicked.
        Mine(game).miningArea.GetMinerByLayer(5).UnLockTime = 3;
        game.Run("wait 4");
        Assert.Contains("picUnlockBg button", game.Tree("GroupObsItem/GroupTime"));
        Assert.Equal(4, (int)Mine(game).NowLayerCount);
    }

    [Fact]
    public void AManagerIsHiredAssignedWorksByItselfAndIsSoldForHalf()
    {
        var game = StartWithShaft(1e6);
        LevelShaftToEleven(game);
        game.Run("click MineItem1/GroupAdmin/btnAdmin");
        game.Run("click btnCreateAdmin");
        game.Run("click " + IdleRow + "/btnWorkState");
        // The hired manager is assigned, so its work-state button now offers Unassign.
        Assert.Equal("Unassign", game.Label("GroupWork/AdministratorsItem/btnWorkState/lblText"));
        double gold = game.Singleton("Playerinfo").Gold;
        // A second hire costs 1000, and selling it for half returns 500.
        game.Run("click btnCreateAdmin");
        Assert.Equal(gold - 1000, (double)game.Singleton("Playerinfo").Gold);
        game.Run("click " + IdleRow + "/btnSell");
        game.Run("click btnHalfSell");
        Assert.Equal(gold - 500, (double)game.Singleton("Playerinfo").Gold);
        Assert.Equal("5K", game.Label("GroupBackGround/GroupIdle/lblGoldValue"));
        game.Run("click AdministratorsView/picMask");

        Assert.Contains("btnUseSkill", game.Tree("MineItem1/GroupAdmin"));
        game.Run("wait 10");
        // Ten seconds with an assigned manager and no taps leave ore in shaft 1's box.
        Assert.True((double)Mine(game).miningArea.GetMinerByLayer(1).CumulativeMine > 0);
        game.Quit();
        Assert.Contains("1,11,4,0,", game.Prefs());

        // The save string brings back the same shaft, hire count and working manager.
        dynamic area = Mine(new GameSession(game.DataDir)).miningArea;
        Assert.Equal(11, (int)area.GetMinerByLayer(1).Level);
        Assert.Equal(2, (int)area.CreateAdminCount);
        Assert.Equal(1, (int)area.ListAdmin.Count);
        Assert.True((bool)area.GetMinerByLayer(1).NowWorkAdmin.IsWork);
    }

    [Fact]
    public void ASkillRunsThenCoolsDownAndAVideoSellsForTheFullPrice()
    {
        var game = StartWithShaft(1e6);
        LevelShaftToEleven(game);
        game.Run("click GroupElevator/btnAdmin");
        game.Run("click btnCreateAdmin");
        game.Run("click " + IdleRow + "/btnWorkState");
        double gold = game.Singleton("Playerinfo").Gold;
        game.Run("click btnCreateAdmin");
        // The second elevator hire is sold with btnAllSell, which returns its whole price, so gold
        // ends where it was before the hire.
        Assert.Equal("16K", game.Label("GroupBackGround/GroupIdle/lblGoldValue"));
        game.Run("click " + IdleRow + "/btnSell");
        game.Run("click btnAllSell");
        Assert.Equal(gold, (double)game.Singleton("Playerinfo").Gold);
        game.Run("click AdministratorsView/picMask");

        dynamic admin = Mine(game).elevatorWorker.NowWorkAdmin;
        // The skill time and cooldown come from the manager's data, so the waits below follow the
        // data rather than fixed numbers.
        int skillTime = admin.AdministratorsTemp.SkillTime;
        int skillCD = admin.AdministratorsTemp.SkillCD;
        game.Run("click GroupElevator/btnUseSkill");
        Assert.True((bool)admin.IsUseSkill);
        Assert.DoesNotContain("btnUseSkill", game.Tree("GroupMine/GroupElevator"));
        // The manager's row shows the skill's own time bar, not the cooldown's.
        game.Run("click GroupElevator/btnAdmin");
        string bars = game.Tree("GroupWork/AdministratorsItem/GroupInfo");
        Assert.Contains("SliderTime", bars);
        Assert.DoesNotContain("SliderCd", bars);
        game.Run("click AdministratorsView/picMask");
        // One second past the skill time the skill is over, the cooldown runs, a new use is
        // refused, and the label starts with CD:.
        game.Run("wait " + (skillTime + 1));
        Assert.True((bool)admin.IsCD);
        Assert.False((bool)admin.OnUseSkill());
        Assert.StartsWith("CD:", game.Label("GroupElevator/lblSkillTime"));
        // After the full cooldown the skill is usable again and its button is back.
        game.Run("wait " + skillCD);
        Assert.True((bool)admin.IsCanUseSkill);
        Assert.Contains("btnUseSkill", game.Tree("GroupMine/GroupElevator"));
    }

    [Fact]
    public void TenIdleShaftManagersAreSplitIntoSkillTabsThatTogetherShowEveryOne()
    {
        var game = StartWithShaft(1e12);
        LevelShaftToEleven(game);
        game.Run("click MineItem1/GroupAdmin/btnAdmin");
        for (int i = 0; i < 12; i++)
        {
            game.Run("click btnCreateAdmin");
        }
        int shown = 0;
        // The counts from the three skill tabs must add up to all twelve managers, and shaft
        // managers get no WorkerAbility tab.
        foreach (string tab in new[] { "btnMoveSpeed", "btnLevelUpSpend", "btnWorkSpeed" })
        {
            game.Run("click GroupList/GroupButton/" + tab);
            shown += game.Tree("GroupList/Scroll View/Viewport/Content").Split("AdministratorsItem(Clone)").Length - 1;
        }
        Assert.Equal(12, shown);
        Assert.DoesNotContain("btnWorkerAbility", game.Tree("GroupList/GroupButton"));
    }

    [Fact]
    public void TheMineOverviewListsEachWorkerKindWithItsManagerSkillAndOutput()
    {
        var game = StartWithShaft(1e6);
        // A second shaft is unlocked so the overview has a Layer2 row; with no manager it shows
        // lblPrompt, like the elevator row.
        game.Run("click GroupObsItem/GroupButton/btnGoldUnlock");
        LevelShaftToEleven(game);
        game.Run("click MineItem1/GroupAdmin/btnAdmin");
        game.Run("click btnCreateAdmin");
        game.Run("click " + IdleRow + "/btnWorkState");
        game.Run("click AdministratorsView/picMask");
        // The assigned manager's name is read from its data to compare with the overview row.
        string name = Mine(game).miningArea.GetMinerByLayer(1).NowWorkAdmin.AdministratorsTemp.Data.Name;

        game.Run("click btnMineOver");
        string rows = "MineOverView/GroupView/Scroll View/Viewport/Content/";
        Assert.Equal("Warehouse Level 1", game.Label(rows + "WarehouseWorker/lblActor"));
        Assert.Contains("lblPrompt", game.Tree(rows + "ElevatorWorker"));
        Assert.Equal("Miner 1 Level 11", game.Label(rows + "Layer1/lblActor"));
        Assert.Equal(name, game.Label(rows + "Layer1/GroupInfo/lblName"));
        Assert.Contains("lblPrompt", game.Tree(rows + "Layer2"));
        // The output label must equal GoldToString of the shaft's total ability at level 11,
        // followed by /s.
        double output = game.Game("NumericalFormula", "GetAllWorkerAbility", game.Enum("ActorType", "MiningArea"), 1, 11, -1);
        Assert.Equal(game.Game("GameTools", "GoldToString", output) + "/s", game.Label(rows + "Layer1/GroupAllWorkerAbility/picBg/lblValue"));

        // Using the skill from the overview row starts it on the shaft's manager; 1.1 s later the
        // row shows the remaining effect time.
        game.Run("click " + rows + "Layer1/GroupInfo/btnSkill");
        game.Run("wait 1.1");
        Assert.StartsWith("Effect：", game.Label(rows + "Layer1/GroupInfo/GroupInfo/lblSkillTime"));
        Assert.True((bool)Mine(game).miningArea.GetMinerByLayer(1).NowWorkAdmin.IsUseSkill);
    }
}
