/*
 * Checks saving and resuming: quitting, restarting from the same data directory, offline gold, and
 * the video income boost with its countdown. MoveStampsBack shifts the two saved time stamps, the
 * quit time and the mine's offline stamp, backwards, either in the running engine's PlayerPrefs or
 * by editing PlayerPrefs.json in the data directory, so a test simulates time away without
 * waiting. Pref and SetPref read and rewrite that file, where each key maps to an object holding
 * its type under "t" and its value under "v". The file route only works after Quit has written the
 * file and before a new session reads it.
 */
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>Save, resume, offline gold; income boost by video.</summary>
public class SaveTests
{
    /// <summary>Moves the quit and mine-left stamps back, in the running game or (dir) in the saved file.</summary>
    internal static void MoveStampsBack(GameSession game, int seconds, string dir = null)
    {
        // Both stamps are moved back by the same number of seconds.
        foreach (string key in new[] { "MineOffLine_1", "Application_Quit_Time_" })
        {
            if (dir == null)
            {
                // Stamps are stored as strings of a long; long.Parse throws on the empty default,
                // so the keys must already be saved, as they are after pause.
                long stamp = long.Parse(game.Static("UnityEngine", "UnityEngine.PlayerPrefs", "GetString", key, ""));
                // A stamp S becomes S - seconds, e.g. S - 1000 for 1000 seconds away.
                game.Static("UnityEngine", "UnityEngine.PlayerPrefs", "SetString", key, (stamp - seconds).ToString());
            }
            else
            {
                // The file route, for a session that has quit.
                SetPref(dir, key, "string", (long.Parse(Pref(dir, key)) - seconds).ToString());
            }
        }
    }

    internal static string Pref(string dir, string key)
    {
        // A missing key gives a null node, and reading "v" from it throws.
        return JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")))[key]["v"].ToString();
    }

    internal static void SetPref(string dir, string key, string type, object value)
    {
        string path = Path.Combine(dir, "PlayerPrefs.json");
        JsonNode prefs = JsonNode.Parse(File.ReadAllText(path));
        // Replaces the whole entry, its type as well as its value.
        prefs[key] = new JsonObject { ["t"] = type, ["v"] = JsonValue.Create(value) };
        // The whole file is rewritten as compact JSON.
        File.WriteAllText(path, prefs.ToJsonString());
    }

    private static void Boost(GameSession game)
    {
        // Opens the boost view, watches the video, then closes the success box through its mask.
        game.Run("click btnDouble");
        game.Run("click DoubleView/GroupBackGround/btnVideo");
        game.Run("click WindownBoxView/picMask");
    }

    [Fact]
    public void QuitKeepsLevelsAndGoldAndTheTimeAwayPaysTwiceAfterAVideo()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        game.Singleton("Playerinfo").Gold = 1e5;
        game.Run("click MineItem1/btnLevelUp");
        // Choosing 10 levels and confirming takes shaft 1 from level 1 to the 11 checked after the
        // restart.
        game.Run("click lblLevel_10");
        game.Run("click btnLevel");
        game.Run("click LevelUpView/picMask");
        double gold = game.Singleton("Playerinfo").Gold;
        game.Quit();
        // Run after Quit, so the file exists; one hour back gives the 01:00:0 shown on the offline
        // reward.
        MoveStampsBack(game, 3600, game.DataDir);

        var again = new GameSession(game.DataDir);
        Assert.Equal("11", again.Label("MineItem1/btnLevelUp/lbllevel"));
        Assert.StartsWith("01:00:0", again.Label("OffLineRewardView/GroupInfo/lblTime"));
        // Gold per second of mine 1, read after the restart.
        double rate = again.Game("NumericalFormula", "GetScendGoldByMine", 1, true);
        again.Run("click OffLineRewardView/GroupInfo/btnVideo");
        // The video pays twice the offline gold: gold + 2 × rate × 3600, with up to six extra
        // seconds allowed for time spent running the test.
        Assert.InRange((double)again.Singleton("Playerinfo").Gold, gold + 2 * rate * 3600, gold + 2 * rate * 3606);
        Assert.DoesNotContain("OffLineRewardView", again.Tree("UIRoot"));
        // Once the view has closed, its collect button reports itself inactive.
        Assert.Contains("inactive", again.Run("click OffLineRewardView/GroupInfo/btnCollect"));
    }

    [Fact]
    public void TimeAwayIsTakenOffTimersOnceAndClampedAtZero()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        Boost(game);
        dynamic player = game.Singleton("Playerinfo");
        // A 100-second cooldown that 1000 seconds away must bring down to zero, not below.
        player.RerollExpeditionsCDTime = 100;
        game.Run("pause");
        MoveStampsBack(game, 1000);
        game.Run("resume");
        // 14400 - 1000 = 13400, less a few seconds of running time.
        Assert.InRange((int)player.DoubleIncomeTime, 13395, 13400);
        Assert.Equal(0, (int)player.RerollExpeditionsCDTime);
        Assert.Contains("btnCollect", game.Tree("UIRoot/OffLineRewardView"));
        game.Quit();
        // The clamped zero is what gets saved.
        Assert.Equal("0", Pref(game.DataDir, "RerollExpeditionsCDTime_"));

        // A start takes the time away off once (the engine's first resume is skipped).
        MoveStampsBack(game, 1000, game.DataDir);
        var again = new GameSession(game.DataDir);
        player = again.Singleton("Playerinfo");
        // 13400 - 1000 = 12400, so the start took the time away off a single time.
        Assert.InRange((int)player.DoubleIncomeTime, 12390, 12400);
        again.Run("pause");
        // 20000 seconds is more than is left, so the boost stops at 0.
        MoveStampsBack(again, 20000);
        again.Run("resume");
        Assert.Equal(0, (int)player.DoubleIncomeTime);
    }

    [Fact]
    public void AMineSwitchDoesNotTakeTheTimeAwayOffAgain()
    {
        var game = new GameSession();
        game.Run("pause");
        MoveStampsBack(game, 1000);
        game.Run("resume");
        int gift = game.Singleton("Playerinfo").LimitedTimeGiftTime;
        // Unlocks mine 2 directly so the switch can happen without earning it.
        game.Game("GameTools", "GetMineByID", 2).IsUnlock = true;
        game.Game("GameManager", "Instance").ChangeMine(2);
        game.Run("wait 5");
        Assert.Equal(2, (int)game.Game("GameTools", "GetNowMine").Data.ID);
        // The gift timer drops by at most the seconds waited, so the earlier 1000 seconds away is
        // not taken off a second time.
        Assert.InRange((int)game.Singleton("Playerinfo").LimitedTimeGiftTime, gift - 10, gift);
    }

    [Fact]
    public void AVideoBoostsIncomeAndCountsDown()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        double rate = game.Game("NumericalFormula", "GetScendGoldByMine", 1, true);
        game.Run("click btnDouble");
        // Four hours, the 14400 seconds checked below.
        Assert.Contains("in the Farm 1 for 04:00:00", game.Label("DoubleView/GroupBackGround/GroupInfo/lblText"));
        game.Run("click DoubleView/GroupBackGround/btnVideo");
        Assert.Equal("Boost Succeeded", game.Label("WindownBoxView/GroupInfo/lblTitle"));
        Assert.Equal(14400, (int)game.Singleton("Playerinfo").DoubleIncomeTime);
        // While the boost runs, the rate of mine 1 is doubled.
        Assert.Equal(2 * rate, (double)game.Game("NumericalFormula", "GetScendGoldByMine", 1, true));
        game.Run("click WindownBoxView/picMask");
        game.Run("wait 3");
        // Three seconds after the 04:00:00 start.
        Assert.StartsWith("03:59:5", game.Label("DoubleView/GroupBackGround/GroupInfo/lblTime"));
        game.Run("pause");
        // Pausing saves the remaining boost under this key.
        Assert.Contains("PlayerInfo_DoubleIncomeTime_1", game.Prefs());
    }

    [Fact]
    public void TheBoostStopsAtItsCap()
    {
        var game = new GameSession();
        game.Run("click btnDouble");
        // Six videos of 14400 seconds would make 86400, more than the 72000 cap.
        for (int i = 0; i < 6; i++)
        {
            game.Run("click DoubleView/GroupBackGround/btnVideo");
            game.Run("click WindownBoxView/picMask");
        }
        Assert.Equal(72000, (int)game.Singleton("Playerinfo").DoubleIncomeTime);
        game.Run("wait 1");
        // The slider shows the full cap.
        Assert.Contains("sldTime value=1", game.Tree("UIRoot/DoubleView"));
    }
}
