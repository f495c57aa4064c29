/*
 * Starts the game as a player would and checks two things: the home screen after the splash, read
 * from an earlier session's data folder, and the state of stage 1 just after Play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheSplashThenTheHomeScreenWithSavedCoinsAndShopsBuilt()
    {
        var first = Session.AtHome();
        // These values are set in the first session, and a second session on the same data folder
        // must show them on its home screen.
        PlayerPrefManager.Coins = 40;
        PlayerPrefManager.HighScore = 12;

        var session = new Session(first.DataDir);
        string printed = session.Run("wait 6.5");

        Assert.Contains("\"GATHERING ASSETS\"", printed);
        Assert.Contains("\"SHARPENING KNIFE\"", printed);
        Assert.Contains("\"GETTING FRUITS READY\"", printed);
        Assert.Contains("CoinsText \"40\"", printed);
        Assert.Contains("HomeHighScoreText \"12\"", printed);
        Assert.Contains("[ads] banner ad", printed);
        Assert.Contains("[ads] main menu ad", printed);
        // Nine knife cells, sixteen boss cells and seven tasks are already built while the home
        // screen is showing.
        Assert.Equal(9, Session.Live<KnifeItem>().Length);
        Assert.Equal(16, Session.Live<BossItem>().Length);
        Assert.Equal(7, Session.Live<TaskItem>().Length);
        Assert.Equal("Kitchen Knife", Session.One<Knife>().knifeData.knifeName);
    }

    [Fact]
    public void PlayStartsStageOneWithTheFirstWaveAndThreeLives()
    {
        var session = Session.AtHome();

        string printed = session.Run("click PlayButton");

        Assert.Contains("LevelNameText \"STAGE 1\"", printed);
        // The first wave puts one live ball on screen for each entry in Catalogue.Stages[0][0].
        Assert.Equal(Catalogue.Stages[0][0].Length, Session.Live<SimpleBall>().Length);
        Assert.Equal(3, Session.Live<LifeKnife>().Length);
        Assert.Equal(3, GameManager.instance.levelManager.levelInfo.totalLives);
        // On fresh data, the first Play counts as one game played.
        Assert.Equal(1, PlayerPrefManager.GamesPlayed);
        Assert.False(Session.Named("Home").activeInHierarchy);
    }
}
