/*
 * Exercises the shop through clicks: boost items, boxes and science coins bought for diamonds,
 * store purchases with and without a paid result, a limited gift, and boosts used from the
 * warehouse badge. The helpers find game types through the assembly of the Playerinfo singleton's
 * type, to call PlayerPrefsTools.SetData and to set PaymentManager's static TestPaid field. Each
 * test sets its flags before it opens the shop. Counts of bought items are checked in the prefs
 * after Quit.
 */
using System;
using System.Reflection;
using Xunit;

/// <summary>The shop; boost items.</summary>
public class ShopTests
{
    /// <summary>
    /// The shop's root, for tree checks.
    /// </summary>
    private const string Shop = "UIRoot/ShopView";
    /// <summary>
    /// The diamond balance shown in the shop's top bar.
    /// </summary>
    private const string Diamonds = "ShopView/GroupTop/GroupDiamond/picBg/lblValue";

    [Fact]
    public void ShopSellsBoostsBoxesAndCoinsForDiamondsAndTheStoreAnswersUnpaid()
    {
        var game = new GameSession();
        dynamic player = game.Singleton("Playerinfo");
        // The box and science coin sections open with the 10th and 5th shafts.
        SetFlag(game, "OpenTenMiner");
        SetFlag(game, "OpenFiveMiner");
        player.Diamond = 500;
        game.Run("click MainView/GroupBottom/btnShop");
        game.Run("wait 1");
        // No buy or box panel is open when the shop first shows.
        Assert.DoesNotContain("GroupBuyInfo", game.Tree(Shop));
        Assert.DoesNotContain("GroupBoxInfo", game.Tree(Shop));

        game.Run("click ShopStrengthenItem3002/btnBuy");
        // Item 3002 costs 60 diamonds; the label keeps the spacing of the game's text.
        Assert.Equal("Buy for          60?", game.Label("GroupBuyInfo/GroupInfo/lblBuy"));
        game.Run("click GroupBuyInfo/GroupInfo/btnYes");
        game.Run("click WindownBoxView/picMask");
        // Declining the use prompt keeps the item in stock, which the saved "3002,1;" shows after
        // Quit.
        game.Run("click ShopView/GroupUsePrompt/GroupInfo/btnNo");
        // 500 - 60 = 440.
        Assert.Equal("440", game.Label(Diamonds));

        game.Run("click ShopBoxItem2001/btnBuy");
        Assert.Equal("20%: 1 x Rare", game.Label("GroupBoxInfo/GroupInfo/GroupDes/lblDes1"));
        game.Run("click ShopView/GroupBoxInfo/GroupInfo/btnBuy");
        // Buying from the box panel closes it.
        Assert.DoesNotContain("GroupBoxInfo", game.Tree(Shop));

        game.Run("click ShopScienceCoinItem0/btnBuy");
        game.Run("click GroupBuyInfo/GroupInfo/btnYes");
        Assert.Equal(1, (int)player.GetScienceCoin(1));
        // The box and one coin of kind 1 together take 250, leaving 190.
        Assert.Equal("190", game.Label(Diamonds));

        // Ten coins cost 2000: a tip, nothing spent.
        game.Run("click ShopScienceCoinItem1/btnBuy");
        game.Run("click GroupBuyInfo/GroupInfo/btnYes");
        Assert.Equal("Not enough diamonds", game.Label("TipsView/picBg/lblTips"));
        // Closes the buy panel through its mask.
        game.Run("click GroupBuyInfo/picMask");

        // Store packs and gifts: the stand-in answers unpaid, nothing is given.
        game.Run("click ShopDiamondItem1/btnBuy");
        game.Run("click DiamondGift/btnBuy");
        // Without a paid result neither the store pack nor the gift gives anything: diamonds stay
        // at 190 and the gift view stays open.
        game.Run("click GiftInfoView/GameObject/GroupInfo/GroupHave8/btnBuy");
        Assert.Contains("GiftInfoView", game.Tree("UIRoot"));
        Assert.Equal("190", game.Label(Diamonds));
        game.Quit();
        Assert.Contains("3002,1;", game.Prefs());
        Assert.Contains("2001,1;", game.Prefs());
    }

    [Fact]
    public void APaidGiftCountsDownThenGivesItsRewardsAndLeavesTheShop()
    {
        var game = new GameSession();
        dynamic player = game.Singleton("Playerinfo");
        // Set before the shop opens, where the limited gift is then clicked.
        SetFlag(game, "OpenThirdMiner");
        game.Run("click MainView/GroupBottom/btnShop");
        game.Run("click LimitedTimeGift/btnBuy");
        string before = game.Label("GiftInfoView/GameObject/lblTime");
        game.Run("wait 2");
        // After two seconds the gift's countdown text has changed.
        Assert.NotEqual(before, game.Label("GiftInfoView/GameObject/lblTime"));

        // Set on the type itself, with no instance, so the purchase below comes back paid.
        PaymentType(game).GetField("TestPaid").SetValue(null, true);
        game.Run("click GiftInfoView/GameObject/GroupInfo/GroupHave8/btnBuy");
        game.Run("wait 1");
        Assert.DoesNotContain("GiftInfoView", game.Tree("UIRoot"));
        // The paid gift gives diamonds and one item 3007, closes its view and leaves the shop.
        Assert.Equal(500, (int)player.Diamond);
        Assert.Equal(1, (int)player.DicStrengthenItem[3007]);
        Assert.DoesNotContain("LimitedTimeGift", game.Tree(Shop));
    }

    [Fact]
    public void ABoughtBoostMultipliesIncomeAndAnOwnedOneIsUsedFromTheWarehouseBadge()
    {
        var game = new GameSession();
        dynamic player = game.Singleton("Playerinfo");
        // Covers both purchases, with 3002 taking 60 of it.
        player.Diamond = 110;
        game.Run("click MainView/GroupBottom/btnShop");
        game.Run("click ShopStrengthenItem3002/btnBuy");
        game.Run("click GroupBuyInfo/GroupInfo/btnYes");
        game.Run("click WindownBoxView/picMask");
        // Uses 3002 at once; 3003 is kept through the No at the next prompt.
        game.Run("click ShopView/GroupUsePrompt/GroupInfo/btnYes");
        game.Run("click WindownBoxView/picMask");
        game.Run("click ShopStrengthenItem3003/btnBuy");
        game.Run("click GroupBuyInfo/GroupInfo/btnYes");
        game.Run("click WindownBoxView/picMask");
        game.Run("click ShopView/GroupUsePrompt/GroupInfo/btnNo");
        game.Run("click ShopView/GroupTop/btnClose");
        game.Run("wait 2");
        // The x2 comes from the 3002 in use.
        Assert.Equal("x2", game.Label("GroupWarehouse/GroupStrengthenItem/lblAllMultiple"));

        game.Run("click GroupWarehouse/GroupStrengthenItem/picBg");
        Assert.StartsWith("03:59:5", game.Label("StrengthenItemView/GroupUse/Item0/lblTime"));
        // The owned 3003 is listed as a x3 boost for one hour.
        Assert.Equal("x3 1h", game.Label("StrengthenItemView/GroupItem/Item0/lblName"));
        game.Run("click StrengthenItemView/GroupItem/Item0/btnUse");
        game.Run("click StrengthenItemView/GroupUsePrompt/GroupInfo/btnYes");
        game.Run("click WindownBoxView/picMask");
        game.Run("wait 1");
        // Multiples add: x2 and x3 give x5, not x6.
        Assert.Equal("x5", game.Label("StrengthenItemView/GroupUse/lblAllMultiple"));
        Assert.StartsWith("00:59:5", game.Label("StrengthenItemView/GroupUse/Item1/lblTime"));
        // Using the only 3003 takes it off the owned list.
        Assert.DoesNotContain("Item0", game.Tree("UIRoot/StrengthenItemView/GroupItem"));
        Assert.Equal(5f, (float)player.AllMultiple);
    }

    [Fact]
    public void BoostsOfOneMultipleStackAndOneForGoodOutlastsTimeAndRestarts()
    {
        var game = new GameSession();
        dynamic player = game.Singleton("Playerinfo");
        player.AddStrengthenItem(3003, 2);
        player.AddStrengthenItem(3007, 1);
        player.AddStrengthenItem(3001, 1);
        // Two uses of the one-hour 3003 give 3600 × 2 = 7200 under multiple 3.
        player.UseStrengthenItem(3003);
        player.UseStrengthenItem(3003);
        player.UseStrengthenItem(3003);   // none left: nothing changes
        Assert.Equal(7200, (int)player.DicUseStrengthenItem[3]);

        player.UseStrengthenItem(3007);
        player.UseStrengthenItem(3001);   // timed use onto a boost for good keeps it for good
        // The slot for multiple 2 holds -10 after 3007 is used, and the timed 3001 leaves it so.
        Assert.Equal(-10, (int)player.DicUseStrengthenItem[2]);
        // 2 + 3 = 5.
        Assert.Equal(5f, (float)player.AllMultiple);

        // Ten minutes in the background.
        game.Run("pause");
        // The current time minus 600 seconds, saved as the quit stamp so the resume counts ten
        // minutes away.
        long away = (long)game.Game("GameTools", "GetTime", true, false) - 600;
        game.Static("UnityEngine", "UnityEngine.PlayerPrefs", "SetString", "Application_Quit_Time_", away.ToString());
        game.Run("resume");
        game.Run("wait 1");
        Assert.Equal(-10, (int)player.DicUseStrengthenItem[2]);
        // 7200 - 600 = 6600, less a few seconds of running time.
        Assert.InRange((int)player.DicUseStrengthenItem[3], 6590, 6600);
        game.Quit();

        dynamic again = new GameSession(game.DataDir).Singleton("Playerinfo");
        // After a restart the slot still holds -10 and the multiple is still 5.
        Assert.Equal(-10, (int)again.DicUseStrengthenItem[2]);
        Assert.Equal(5f, (float)again.AllMultiple);
    }

    /// <summary>Saves a guide flag as the game does (PlayerPrefsTools.SetData(key, true)).</summary>
    internal static void SetFlag(GameSession game, string key)
    {
        Type tools = GameType(game, "PlayerPrefsTools");
        // Names the (string, bool) overload of SetData and calls it statically with a null target.
        tools.GetMethod("SetData", new[] { typeof(string), typeof(bool) }).Invoke(null, new object[] { key, true });
    }

    private static Type PaymentType(GameSession game)
    {
        return GameType(game, "PaymentManager");
    }

    internal static Type GameType(GameSession game, string name)
    {
        object player = game.Singleton("Playerinfo");
        // GetType with true throws if the type is not in that assembly.
        return player.GetType().Assembly.GetType(name, true);
    }
}
