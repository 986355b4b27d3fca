/*
 * Tests role cards and the boxes that hold them by driving a GameSession with scripted "click" and
 * "wait" commands and reading the Playerinfo singleton through dynamic access. OpenRoleCards
 * prepares each test: it gives one selected normal card per worker kind, adds boxes, and navigates
 * to RoleCardView. Copies adds up the copy counts written on the opened tiles, and Owned rebuilds
 * how many copies a card has absorbed from its level and current count. Persistence checks quit a
 * session and start a new one on the same DataDir.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Boxes and role cards.</summary>
public class CardTests
{
    /// <summary>
    /// Tree is given the full path from UIRoot, while Run and Label take paths that start at
    /// RoleCardView.
    /// </summary>
    private const string View = "UIRoot/RoleCardView";

    [Fact]
    public void OpeningBoxesDrawsCardsAndSelectingOneChangesTheMinersSkinAndBonus()
    {
        var game = new GameSession();
        dynamic player = OpenRoleCards(game, 2004, 5);
        Assert.Equal("x5", game.Label("RoleCardView/GroupBox/Box0/lblNum"));

        // A legendary box: 4 rare, 2 epic and 1 legendary copies, shown as tiles.
        game.Run("click RoleCardView/GroupBox/Box0/btnOpen");
        Assert.Equal(7, Copies(game.Tree(View + "/GroupOpenCard/Content")));
        Assert.Equal("x4", game.Label("RoleCardView/GroupBox/Box0/lblNum"));
        game.Run("click RoleCardView/GroupOpenCard/btnClose");
        // The first open plus these four uses up all five boxes, so the Box0 row disappears from
        // GroupBox.
        for (int i = 0; i < 4; i++)
        {
            game.Run("click RoleCardView/GroupBox/Box0/btnOpen");
        }
        Assert.DoesNotContain("Box0", game.Tree(View + "/GroupBox"));

        // Card0 is the normal miner in use; select the first other miner card drawn.
        int k = 1;
        // Stops at the first card after Card0 whose subtree shows a btnSelect.
        while (!game.Tree(View + "/GroupCard/Card" + k).Contains("btnSelect"))
        {
            k++;
        }
        game.Run("click RoleCardView/GroupCard/Card" + k + "/btnSelect");
        Assert.Contains("picUse", game.Tree(View + "/GroupCard/Card" + k));
        Assert.DoesNotContain("picUse", game.Tree(View + "/GroupCard/Card0"));
        dynamic card = player.DicNowSelectCard[(dynamic)game.Enum("ActorType", "MiningArea")];
        // The test expects GroupCard to list miner cards in ID order from 1001, so Card k holds ID
        // 1001 + k; for example, Card1 holds ID 1002.
        Assert.Equal(1001 + k, (int)card.DataTemp.Data.ID);

        game.Run("click RoleCardView/GroupTop/btnClose");
        dynamic spine = game.Static("UnityEngine", "UnityEngine.Engine", "FindByPath", "MineItem1/GroupPoint/WorkerItem(Clone)/Spine");
        // The skin name follows the card position, so Card1 (ID 1002) gives the skin "miner2".
        Assert.Equal("miner" + (k + 1), (string)spine.GetComponent(ShopTests.GameType(game, "SpineOrderInView")).GetSkinName);
        game.Run("click MineItem1/btnLevelUp");
        // The head label shows the selected card's level addition as "x" followed by the value.
        Assert.Equal("x" + card.LevelDataTemp.Data.AdditionValue, game.Label("GroupHead/picAdd/lblAddValue"));
        game.Quit();

        var second = new GameSession(game.DataDir);
        dynamic again = second.Singleton("Playerinfo");
        Assert.Equal(1001 + k, (int)again.DicNowSelectCard[(dynamic)second.Enum("ActorType", "MiningArea")].DataTemp.Data.ID);
        // All five boxes were opened, so the saved count for box 2004 is 0.
        Assert.Equal(0, (int)again.DicBoxItem[2004]);
    }

    [Fact]
    public void ABoxDrawsItsGradesByItsOdds()
    {
        var game = new GameSession();
        // The single legendary box is listed as Box0, ahead of the 40 normal boxes, so it is
        // opened first.
        game.Singleton("Playerinfo").AddBoxItem(2004, 1);
        dynamic player = OpenRoleCards(game, 2001, 40);
        // The legendary box (listed first) gives exact grades: 4 rare, 2 epic, 1 legendary.
        game.Run("click RoleCardView/GroupBox/Box0/btnOpen");
        Assert.Equal(4, Owned(player, 1002, 1012, 1022));
        Assert.Equal(2, Owned(player, 1003, 1013, 1023));
        Assert.Equal(1, Owned(player, 1004, 1014, 1024));

        // A normal box: 2 normal draws for sure (a draw may be the one-of-each row), 1 rare at 20%.
        for (int i = 0; i < 40; i++)
        {
            game.Run("click RoleCardView/GroupBox/Box0/btnOpen");
            Assert.InRange(Copies(game.Tree(View + "/GroupOpenCard/Content")), 2, 7);
        }
        // The legendary box's 4 rare copies are subtracted, so the range covers only what the 40
        // normal boxes added.
        Assert.InRange(Owned(player, 1002, 1012, 1022) - 4, 1, 20);
        // The 3 comes from the normal cards given by OpenRoleCards, and the 80 is 40 boxes times
        // the 2 sure normal draws.
        Assert.InRange(Owned(player, 1001, 1011, 1021), 3 + 80, 3 + 240);
        // Epic and legendary copies stay at the legendary box's 2 + 1, so normal boxes add none.
        Assert.Equal(3, Owned(player, 1003, 1013, 1023, 1004, 1014, 1024));
        Assert.DoesNotContain("Box0", game.Tree(View + "/GroupBox"));
    }

    [Fact]
    public void CardsLevelUpByCopiesUpToTheTopLevelAndKeepItAfterARestart()
    {
        var game = new GameSession();
        dynamic player = game.Singleton("Playerinfo");
        dynamic card = player.GetRoleCard(1002);
        player.AddRoleCard(1002, 1);
        // The first copy pays level 0's count, so one copy gives level 1 with 0 of 2.
        Assert.Equal("1 0/2", card.Level + " " + card.NowNum + "/" + card.MaxNum);
        player.AddRoleCard(1002, 5);
        // Six copies in all: 1 reaches level 1, 2 more reach level 2, and 3 of 4 remain.
        Assert.Equal("2 3/4", card.Level + " " + card.NowNum + "/" + card.MaxNum);
        player.AddRoleCard(1002, 1000);
        // However many copies are added, the card stops at level 10 with its count full at 20/20.
        Assert.Equal("10 20/20", card.Level + " " + card.NowNum + "/" + card.MaxNum);
        game.Quit();

        dynamic again = new GameSession(game.DataDir).Singleton("Playerinfo").GetRoleCard(1002);
        Assert.Equal("10 20/20", again.Level + " " + again.NowNum + "/" + again.MaxNum);
    }

    /// <summary>
    /// Gives what the 10th shaft gives (one selected card per worker kind, GroupObsItem) and boxes,
    /// then opens the miner's role cards from its level-up view.
    /// </summary>
    private static dynamic OpenRoleCards(GameSession game, int boxID, int boxes)
    {
        dynamic player = game.Singleton("Playerinfo");
        string[] kinds = { "MiningArea", "ElevatorWorker", "WarehouseWorker" };
        for (int i = 0; i < 3; i++)
        {
            // IDs 1001, 1011 and 1021 are the normal cards of the three kinds, spaced 10 apart.
            player.AddRoleCard(1001 + 10 * i, 1);
            player.OnSelectRoleCard((dynamic)game.Enum("ActorType", kinds[i]), (dynamic)game.Enum("GradeType", "Normal"), 1001 + 10 * i);
        }
        player.AddBoxItem(boxID, boxes);
        // Unlocks the first shaft, waits, opens its level-up view, then taps the head icon to
        // reach RoleCardView.
        game.Run("click btnGoldUnlock");
        game.Run("wait 1");
        game.Run("click MineItem1/btnLevelUp");
        game.Run("click GroupHead/picIconBg/picIcon");
        Assert.Contains("RoleCardView", game.Tree("UIRoot"));
        return player;
    }

    /// <summary>The copies the shown tiles add up to.</summary>
    private static int Copies(string tiles)
    {
        int sum = 0;
        // Reads the number in the text attribute of every lblAddNum in the Tree dump.
        foreach (Match m in Regex.Matches(tiles, "lblAddNum text=\"(\\d+)\""))
        {
            sum += int.Parse(m.Groups[1].Value);
        }
        return sum;
    }

    /// <summary>Copies the cards hold: each level up spends its level's count (level 0's is the first copy).</summary>
    private static int Owned(dynamic player, params int[] ids)
    {
        int sum = 0;
        foreach (int id in ids)
        {
            dynamic card = player.GetRoleCard(id);
            sum += (int)card.NowNum;
            // Adds each passed level's count; for example, level 2 with NowNum 3 owns 3 + 1 + 2 =
            // 6 copies.
            for (int l = 0; l < (int)card.Level; l++)
            {
                sum += (int)card.GetLevelDataTemp(l).Data.Count;
            }
        }
        return sum;
    }
}
