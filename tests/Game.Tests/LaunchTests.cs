/*
 * Starts sessions without automatic consent and checks the launch flow. The GDPR screen blocks
 * MainView until btnGdpr is clicked, after which the mine opens with 10 gold. A second session on
 * the same data folder goes straight to MainView.
 */
using Xunit;

/// <summary>Launch and consent; idle production.</summary>
public class LaunchTests
{
    [Fact]
    public void FirstStartAsksConsentThenOpensTheMineAndALaterStartSkipsIt()
    {
        var game = new GameSession(consent: false);
        Assert.Contains("btnGdpr", game.Tree("Loading/GDPR"));
        Assert.Contains("missing", game.Run("click MainView"));

        game.Run("click btnPrivacyPolicy");
        game.Run("click btnGdpr");
        game.Run("wait 3");
        Assert.Equal("10", game.Label("UIRoot/MainView/GroupTop/lblGold"));
        Assert.Contains("GroupObsItem", game.Tree("UIRoot/MainView/GroupMine"));
        game.Quit();

        var again = new GameSession(game.DataDir, consent: false);
        Assert.Contains("MainView", again.Tree("UIRoot"));
    }
}
