/*
 * Exercises the home menu: page slides, knife visibility and scale, toggles, and sound playback.
 * It also covers the buttons that call ads, links, billing and analytics. Buttons and toggles are
 * driven by name through Session.Run. The returned log is matched for "[ads]", "[link]",
 * "[billing]", "[analytics]" and "[sound]" entries. Two tests build their own objects to check a
 * component outside the scene: an inactive menu and an ad toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuAndButtonTests
{
    [Fact]
    public void TheMenuSlidesToEachPageShowsTheKnifeOnlyAtHomeAndTheKnifeTakesItsMenuOrGameSize()
    {
        var session = Session.AtHome();
        Transform menu = UIManager.instance.panelsUI.mainMenuPanel.transform;
        Knife knife = Session.One<Knife>();
        SpriteRenderer knifeSprite = knife.GetComponent<SpriteRenderer>();
        Assert.Equal(knife.mainMenuScale, knife.transform.localScale.x);

        // Each button must slide the menu to its page's x within 0.6 seconds. The knife sprite
        // shows only when the menu rests at x 0.
        foreach (var (button, x) in new[] { ("KnifeShopButton", 6f), ("KnifeShopBackButton", 0f), ("BossShopButton", -6f), ("BossShopBackButton", 0f), ("TrophiesButton", -12f) })
        {
            session.Run("click " + button, "wait 0.6");
            Assert.Equal(x, menu.localPosition.x, 2);
            Assert.Equal(x == 0f, knifeSprite.enabled);
        }
        session.Run("click TrophiesBackButton", "wait 0.6", "click PlayButton");
        // Play switches the knife to gameplayScale, and going Home after a failure switches it
        // back to mainMenuScale.
        Assert.Equal(knife.gameplayScale, knife.transform.localScale.x);

        session.Run("throw miss", "wait 0.2", "throw miss", "wait 0.2", "throw miss", "wait 0.6", "click HomeButton");
        Assert.Equal(knife.mainMenuScale, knife.transform.localScale.x);
    }

    [Fact]
    public void AMenuFirstSlidWhileInactiveWakesHidesTheKnifeAwayFromHomeAndMoves()
    {
        var session = Session.AtHome();
        // The menu object is inactive when the slide is requested, and positionData index 0 holds
        // 6.
        var go = new GameObject("OtherMenu");
        go.SetActive(false);
        MenuAnimatorScript menu = go.AddComponent<MenuAnimatorScript>();
        menu.positionData.AddRange(new[] { 6f, 0f });

        menu.LerpToPosition(0);

        // The first position, 6, is away from home, so the knife is hidden at once. The inactive
        // menu still reaches x 6 within 1.1 seconds.
        Assert.False(GameManager.instance.player.GetComponent<SpriteRenderer>().enabled);
        session.Run("wait 1.1");
        Assert.Equal(6f, go.transform.localPosition.x, 2);
    }

    [Fact]
    public void AdLinkAndAnalyticsButtonsCallTheirServices()
    {
        var session = Session.AtHome();

        // Each home page button logs its own ad. The trophies page needs its 0.6-second slide back
        // before the next click.
        Assert.Contains("[ads] daily reward ad", session.Run("click DailyRewardButton"));
        Assert.Contains("[ads] knife shop ad", session.Run("click KnifeShopButton", "click KnifeShopBackButton"));
        Assert.Contains("[ads] boss shop ad", session.Run("click BossShopButton", "click BossShopBackButton"));
        Assert.Contains("[ads] trophies shop ad", session.Run("click TrophiesButton", "click TrophiesBackButton", "wait 0.6"));
        // Rate-us, more-games and remove-ads each log their own link or billing call plus one
        // analytics click event.
        string rate = session.Run("click RateUsButton");
        Assert.Contains("[link] " + GlobalStringsContainer.RATEUS, rate);
        Assert.Contains("[analytics] RATEUSButton Clicked 1", rate);
        string more = session.Run("click MoreGamesButton");
        Assert.Contains("[link] " + GlobalStringsContainer.MOREGAMES, more);
        Assert.Contains("[analytics] MOREGAMESButton Clicked 1", more);
        string removeAds = session.Run("click RemoveAdsButton");
        Assert.Contains("[billing] " + GlobalStringsContainer.REMOVEADS + ": not paid", removeAds);
        Assert.Contains("[analytics] REMOVEADSButton Clicked 1", removeAds);

        Assert.Contains("[ads] gameplay start ad", session.Run("click PlayButton"));
        // With a video available, the second failure offers a revive. Declining it with NoThanks
        // shows the gameplay end ad.
        session.Run("video yes", "throw miss", "wait 0.2", "throw miss", "wait 0.2", "throw miss", "wait 0.6", "click RestartButton");
        session.Run("throw miss", "wait 0.2", "throw miss", "wait 0.2", "throw miss", "wait 0.6");
        Assert.Contains("[ads] gameplay end ad", session.Run("click NoThanksButton"));
        Assert.Contains("[ads] main menu ad", session.Run("click HomeButton"));
    }

    [Fact]
    public void OnAToggleTheAdAndAnalyticsButtonsReportOnlySwitchingOn()
    {
        var session = Session.AtHome();
        var go = new GameObject("AdToggle");
        Toggle toggle = go.AddComponent<Toggle>();
        go.AddComponent<ShowAdButton>().adButtonType = AdButtonType.MAINMENU_AD;
        go.AddComponent<FBEventLogger>().eventType = FBAnalyticsEvent.MOREGAMES;

        // Only the second toggle of the new object logs an ad or an analytics event.
        string off = session.Run("toggle AdToggle");
        string on = session.Run("toggle AdToggle");

        Assert.DoesNotContain("[ads]", off);
        Assert.DoesNotContain("[analytics]", off);
        Assert.Contains("[ads] main menu ad", on);
        Assert.Contains("[analytics] MOREGAMESButton Clicked 1", on);
    }

    [Fact]
    public void EachEventPlaysItsClipOnAFreeSourceAndEveryButtonAndToggleClicks()
    {
        var session = Session.AtHome();
        SoundManager sounds = Session.One<SoundManager>();

        Assert.Contains("[sound] ButtonClick", session.Run("click PlayButton"));
        string slice = session.Run("throw hit");
        Assert.Contains("[sound] KnifeFired", slice);
        Assert.Contains("[sound] BallSliced", slice);
        // The Victory clip is logged during the third miss.
        Assert.Contains("[sound] Victory", session.Run("wait 0.3", "throw miss", "wait 0.2", "throw miss", "wait 0.2", "throw miss"));
        Assert.Contains("[sound] ButtonClick", session.Run("wait 0.6", "click HomeButton"));
        Assert.Contains("[sound] ButtonClick", session.Run("toggle VibrationToggle", "toggle VibrationToggle"));

        // Two idle seconds come first, then the victory clip is played once per effects source to
        // keep every source busy. The next PlaySingle therefore logs no sound.
        session.Run("wait 2");
        foreach (AudioSource source in sounds.efxSources) sounds.PlaySingle(sounds.audioClipData.victoryClip);
        Assert.DoesNotContain("[sound]", session.Run(() => sounds.PlaySingle(sounds.audioClipData.bossHitClip)));
    }
}
