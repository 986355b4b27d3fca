/*
 * Tests the daily reward, the bought daily diamond gift, and the sound settings by driving a
 * GameSession with commands and reading Playerinfo, PlayerPrefs and private fields. NextDay fakes
 * a new calendar day: it quits, writes an old date into the saved DailyRewardDate, and starts a
 * new session on the same DataDir. Claim opens the daily reward view and collects. Field reads a
 * private instance field by reflection, and Today builds the date suffix of the gift keys.
 */
using System;
using System.Reflection;
using Xunit;

/// <summary>Daily reward; daily diamond gift; settings.</summary>
public class DailyTests
{
    /// <summary>
    /// Local date as yyyyMMdd, the same suffix the ToDayDiamondGiftDay key carries.
    /// </summary>
    private static string Today => DateTime.Now.ToString("yyyyMMdd");

    /// <summary>Quits, then starts again as on a later calendar day.</summary>
    private static GameSession NextDay(GameSession game)
    {
        game.Quit();
        // The value is written between Quit and the new session, so the new session starts by
        // reading this old date.
        SaveTests.SetPref(game.DataDir, "DailyRewardDate", "string", "20200101");
        return new GameSession(game.DataDir);
    }

    private static object Field(object target, string name)
    {
        // Finds only non-public instance fields; an unknown name makes GetField return null, and
        // the GetValue call then throws.
        return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    private static void Claim(GameSession game)
    {
        game.Run("click btnDailyReward");
        game.Run("click DailyRewardView/GroupBackGround/GroupList/btnCollect");
    }

    [Fact]
    public void TodaysRewardIsPaidOnceAndTheNextDayBringsTheNext()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        // The multiplier that scales the day's 3600 base cash into the gold actually paid.
        double rate = game.Game("NumericalFormula", "GetScendGoldByMine", 1, true);
        Claim(game);
        Assert.Equal("Cash x3.6K", game.Label("WindownBoxView/GroupInfo/picDes/lblDes"));
        Assert.Equal(3600 * rate, (double)game.Singleton("Playerinfo").Gold);
        // A second collect on the same day is refused; Run's reply says the button is not
        // interactable.
        Assert.Contains("not interactable", game.Run("click DailyRewardView/GroupBackGround/GroupList/btnCollect"));
        game.Run("click WindownBoxView/picMask");
        game.Run("click DailyRewardView/picMask");
        // Once the day is claimed the main view drops its button, both now and after a same-day
        // restart.
        Assert.DoesNotContain("btnDailyReward", game.Tree("UIRoot/MainView/GroupTop"));
        game.Quit();

        var sameDay = new GameSession(game.DataDir);
        Assert.DoesNotContain("btnDailyReward", sameDay.Tree("UIRoot/MainView/GroupTop"));
        var next = NextDay(sameDay);
        Claim(next);
        Assert.Equal("SuperCash x20", next.Label("WindownBoxView/GroupInfo/picDes/lblDes"));
        // A fresh game starts with 0 diamonds, so day 2's 20 SuperCash shows as exactly 20.
        Assert.Equal("20", next.Label("MainView/GroupTop/lblDiamond"));
    }

    [Fact]
    public void AnEarlierUnclaimedDayPaysItsOwnReward()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        var next = NextDay(game);
        next.Run("click btnDailyReward");
        // Days 1 and 2 can both be claimed; the player picks day 1's row (the view picks the last).
        dynamic rows = next.Static("UnityEngine", "UnityEngine.Engine", "FindByPath", "DailyRewardView/GroupBackGround/GroupList/Scroll View/Viewport/Content");
        // The Button type is taken from the game object's own assembly so the GetComponent lookup
        // uses the game's UI types.
        System.Type button = ((object)rows).GetType().Assembly.GetType("UnityEngine.UI.Button");
        ((dynamic)rows.transform.GetChild(0).Find("picBg").gameObject.GetComponent(button)).onClick.Invoke();
        next.Run("click DailyRewardView/GroupBackGround/GroupList/btnCollect");
        Assert.Equal("Cash x3.6K", next.Label("WindownBoxView/GroupInfo/picDes/lblDes"));
        // Day 1 pays cash only, so diamonds stay at 0.
        Assert.Equal(0, (int)next.Singleton("Playerinfo").Diamond);
    }

    [Fact]
    public void ScienceCoinsGoToTheShownStoreAndTheWeekStartsAgainAfterItsLastDay()
    {
        var game = new GameSession();
        // With days 2 and 3 listed, the next claim is the science coin day; starting from 7 coins,
        // the expected 12 means it pays 5 to store 1.
        game.Singleton("Playerinfo").ListDailyRewardDay.AddRange(new[] { 2, 3 });
        var next = NextDay(game);
        next.Singleton("Playerinfo").AddScienceCoin(1, 7);
        Claim(next);
        Assert.Equal(12, (int)next.Singleton("Playerinfo").GetScienceCoin(1));
        next.Run("click WindownBoxView/picMask");
        next.Run("click DailyRewardView/picMask");
        next.Run("click btnScienceCoin");
        Assert.Equal("12", next.Label("ScienceCoinView/GroupTop/GroupScienceCoin1/picBg/lblValue"));

        next.Singleton("Playerinfo").ListDailyRewardDay.AddRange(new[] { 5, 6, 7 });
        var week = NextDay(next);
        week.Run("pause");
        // After the week's last day, the saved list starts again with day 1 only, stored as "1;".
        Assert.Equal("1;", SaveTests.Pref(week.DataDir, "ListDailyRewardDay_"));
        Assert.Contains("btnDailyReward", week.Tree("UIRoot/MainView/GroupTop"));
    }

    [Fact]
    public void TheManagerDayHiresItsManagerForItsWorkerKind()
    {
        var game = new GameSession();
        game.Run("click btnGoldUnlock");
        // With days 2 to 5 listed, the claim pays a manager, and the label shows the manager's
        // name.
        game.Singleton("Playerinfo").ListDailyRewardDay.AddRange(new[] { 2, 3, 4, 5 });
        var next = NextDay(game);
        Claim(next);
        Assert.Equal("Rex", next.Label("WindownBoxView/GroupInfo/picDes/lblDes"));
        Assert.Contains("not interactable", next.Run("click DailyRewardView/GroupBackGround/GroupList/btnCollect"));
        next.Quit();

        // Row 1231 is a shaft manager: after a restart it is in the shaft's list and works there.
        var again = new GameSession(next.DataDir);
        IdleTests.LevelUpFirstShaftToEleven(again);
        again.Run("click MineItem1/GroupAdmin/btnAdmin");
        Assert.Equal("Rex", again.Label("Content/AdministratorsItem(Clone)/lblName"));
        again.Run("click Content/AdministratorsItem(Clone)/btnWorkState");
        again.Run("click AdministratorsView/picMask");
        again.Run("wait 10");
        // After 10 seconds the shaft's mined amount is no longer "0", which shows the hired
        // manager at work.
        Assert.NotEqual("0", again.Label("MineItem1/GroupCumulativeMine/lblGoldValue"));
    }

    [Fact]
    public void ABoughtDiamondGiftPaysOnceADay()
    {
        var game = new GameSession();
        Type payment = ((object)game.Singleton("Playerinfo")).GetType().Assembly.GetType("PaymentManager");
        game.Run("click btnShop");
        game.Run("click DiamondGift/btnBuy");
        // Without TestPaid the purchase does not go through, so the gift stays unbought.
        game.Run("click GroupHave8/btnBuy");
        Assert.False((bool)game.Singleton("Playerinfo").IsBuyDiamondGift);
        payment.GetField("TestPaid").SetValue(null, true);
        game.Run("click GroupHave8/btnBuy");
        game.Run("click ShopView/btnClose");
        game.Run("wait 1");
        int diamonds = game.Singleton("Playerinfo").Diamond;
        game.Run("click btnDiamondGift");
        // The counter starts at day 0 of 30 before the first gift is taken.
        Assert.EndsWith("0/30", game.Label("DailyDiamondView/GroupBackGround/lblNowDay"));
        game.Run("click DailyDiamondView/GroupBackGround/btnYes");
        Assert.Equal(diamonds + 100, (int)game.Singleton("Playerinfo").Diamond);
        // After today's claim, Run reports the gift button as inactive.
        Assert.Contains("inactive", game.Run("click btnDiamondGift"));
        game.Quit();
        Assert.Contains("ToDayDiamondGiftDay" + Today, game.Prefs());
    }

    [Fact]
    public void TheDiamondGiftEndsAfterThirtyDays()
    {
        var game = new GameSession();
        game.Singleton("Playerinfo").IsBuyDiamondGift = true;
        // Setting the day counter to 29 makes this claim the last of the 30 days.
        game.Static("UnityEngine", "UnityEngine.PlayerPrefs", "SetInt", "DiamondGiftDay", 29);
        game.Run("wait 1");
        game.Run("click btnDiamondGift");
        game.Run("click DailyDiamondView/GroupBackGround/btnYes");
        Assert.Equal(100, (int)game.Singleton("Playerinfo").Diamond);
        // Removing today's claim key lets the next check run as if on a fresh day; the button is
        // still missing, so the gift has ended.
        game.Static("UnityEngine", "UnityEngine.PlayerPrefs", "DeleteKey", "ToDayDiamondGiftDay" + Today);
        game.Run("wait 1");
        Assert.DoesNotContain("btnDiamondGift", game.Tree("UIRoot/MainView/GroupTop"));
    }

    [Fact]
    public void SoundAndMusicSwitchesReachThePlayerAndSurviveARestart()
    {
        var game = new GameSession();
        game.Run("click btnSetting");
        // Sound is toggled once (off), and music twice (off, then back on).
        game.Run("click btnSound/picBG");
        game.Run("click btnMusic/picBG");
        game.Run("click btnMusic/picBG");
        Assert.Equal("OFF", game.Label("SettingView/GroupBackGround/picBg/GroupList/btnSound/lblOff"));
        object sound = game.Game("PlaySoundManager", "Instance");
        // The manager's private "sound" and "music" objects carry the mute flags the switches set.
        Assert.True(((dynamic)Field(sound, "sound")).mute);
        Assert.False(((dynamic)Field(sound, "music")).mute);
        game.Quit();

        var again = new GameSession(game.DataDir);
        sound = again.Game("PlaySoundManager", "Instance");
        Assert.True(((dynamic)Field(sound, "sound")).mute);
        Assert.False(((dynamic)Field(sound, "music")).mute);
        again.Run("click btnSetting");
        Assert.Equal("OFF", again.Label("SettingView/GroupBackGround/picBg/GroupList/btnSound/lblOff"));
        Assert.Equal("ON", again.Label("SettingView/GroupBackGround/picBg/GroupList/btnMusic/lblOff"));
    }
}
