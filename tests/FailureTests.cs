/*
 * Drives sessions through losing a level and checks the failed, revive and rate-us panels that
 * follow. Fail throws three misses, which the tests rely on to use up the three lives. Its
 * returned log is searched for display text, sounds and effects. Which panel appears depends on
 * how many failures the session has had so far. It also depends on whether "video yes" reported a
 * rewarded video as available.
 */
using UnityEngine;
using Xunit;

public class FailureTests
{
    /// <summary>
    /// The 0.2-second waits between misses and the closing 0.6 seconds are the time the tests allow
    /// for each miss to land and for the failure screen to appear.
    /// </summary>
    static string Fail(Session session) => session.Run("throw miss", "wait 0.2", "throw miss", "wait 0.2", "throw miss", "wait 0.6");

    [Fact]
    public void TheThirdMissFailsTheLevelThenRestartPlaysStageOneAndHomeGoesHome()
    {
        var session = Session.Playing();
        // One hit before failing gives a score of 1, which the failed panel must show.
        session.Run("throw hit", "wait 0.2");

        string failed = Fail(session);

        PanelsUI panels = UIManager.instance.panelsUI;
        Assert.True(panels.levelFailedPanel.activeSelf);
        Assert.True(Play.Level.isLevelFailed);
        Assert.Contains("CurrentScoreText \"1\"", failed);
        Assert.Contains("LevelNumberText \"STAGE 1\"", failed);
        // A time scale of 0 freezes the game while the failed panel is up. Restart must set it
        // back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("shown: FailedParticles", failed);

        // Restart must hide the panel, stop its animator and restore time, lives, stage 1 and all
        // three life knives.
        session.Run("click RestartButton");
        Assert.False(panels.levelFailedPanel.activeSelf);
        Assert.False(panels.panelAnimator.enabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(3, Play.Level.totalLives);
        Assert.Equal(1, Play.Level.levelNumber);
        Assert.Equal(3, Session.Live<LifeKnife>().Length);

        Fail(session);
        session.Run("click HomeButton");
        Assert.True(panels.homeUI.activeInHierarchy);
        Assert.False(panels.gameplayUI.activeSelf);
    }

    [Fact]
    public void EveryFourthFailureStopsTimeForRateUsAndEverySecondOffersARevive()
    {
        var session = Session.Playing();
        // A video is reported available from the start, yet the first failure still offers no
        // revive. Only the second failure does.
        session.Run("video yes");
        Fail(session);
        Assert.False(UIManager.instance.panelsUI.revivePanel.activeSelf);
        session.Run("click RestartButton");

        Fail(session);
        Assert.True(UIManager.instance.panelsUI.revivePanel.activeSelf);
        session.Run("click NoThanksButton", "click RestartButton");
        Fail(session);
        session.Run("click RestartButton");

        // The fourth failure shows rate-us first, with time stopped and the revive panel held back
        // until rate-us is dismissed.
        Fail(session);
        Assert.True(UIManager.instance.panelsUI.rateUsPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(UIManager.instance.panelsUI.revivePanel.activeSelf);

        // Continuing opens the rate-us link, restores time and only then reveals the revive offer.
        string continued = session.Run("click RateUsContinueButton");
        Assert.Contains("[link] " + GlobalStringsContainer.RATEUS, continued);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(UIManager.instance.panelsUI.revivePanel.activeSelf);

        // Watching the video revives in place: the failure clears, three lives return, the knife
        // can fire and the gameplay objects show again.
        Assert.Contains("[ads] rewarded video", session.Run("click WatchVideoButton"));
        Assert.False(Play.Level.isLevelFailed);
        Assert.Equal(3, Play.Level.totalLives);
        Assert.True(GameManager.instance.player.GetComponent<Knife>().canFire);
        Assert.True(UIManager.instance.panelsUI.gameplayObjects.activeSelf);
    }

    [Fact]
    public void WithoutAVideoTheSecondFailureOffersAReviveForFiftyCoinsOnlyToThoseWhoHaveThem()
    {
        var session = Session.Playing();
        Fail(session);
        session.Run("click RestartButton");
        Fail(session);
        Assert.False(UIManager.instance.panelsUI.revivePanel.activeSelf);
        session.Run("click RestartButton");

        // Coins are set to 60 before the fourth failure. Without a video only the coin button is
        // offered, and spending it takes 50 coins, leaving 10.
        PlayerPrefManager.Coins = 60;
        Fail(session);
        session.Run("click RestartButton");
        Fail(session);
        session.Run("click RateUsContinueButton");
        Assert.True(UIManager.instance.panelsUI.coinButtonObject.activeSelf);
        Assert.False(UIManager.instance.panelsUI.rewardedButtonObject.activeSelf);

        session.Run("click SpendCoinsButton");
        Assert.Equal(10, PlayerPrefManager.Coins);
        Assert.Equal("10", UIManager.instance.overLayUI.coinsText.text);
        Assert.Equal(3, Play.Level.totalLives);
        Assert.False(Play.Level.isLevelFailed);
    }

    [Fact]
    public void AReviveOfferNotTakenEndsInTheFailedPanelWhenItsCountdownEnds()
    {
        var session = Session.Playing();
        session.Run("video yes");
        Fail(session);
        session.Run("click RestartButton");
        // The failure that leads to a revive offer also logs the KnifeFall sound.
        string offered = Fail(session);
        Assert.Contains("[sound] KnifeFall", offered);

        // Five idle seconds let the revive countdown run out, so the offer closes into the
        // ordinary failed panel.
        session.Run("wait 5");

        Assert.False(UIManager.instance.panelsUI.revivePanel.activeSelf);
        Assert.True(UIManager.instance.panelsUI.levelFailedPanel.activeSelf);
    }
}
