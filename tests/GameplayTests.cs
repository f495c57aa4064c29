/*
 * Plays scripted sessions through slicing balls, clearing waves, the stage-end boss fight and
 * moving on to the next stage. After each step it checks scores, coins, lives, UI text and physics
 * state. Commands such as "throw hit", "throw miss", "throw boss" and "wait" run through
 * Session.Run. Its returned log is matched for sounds, tweens, shown objects and displayed text.
 * ClearWave, ReachBoss and DefeatBoss chain those commands so a test can start from a boss fight
 * or a later stage.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests
{
    [Fact]
    public void SlicesAddTheRunLengthAndFromTheSecondGiveCoinsAndStreakEffects()
    {
        var session = Session.Playing();
        Vector3 start = GameManager.instance.player.position;

        // The first slice is run on its own so its log can be checked apart from the later ones.
        string first = session.Run("throw hit");
        string rest = session.Run("throw hit", "throw hit");

        // Each slice adds the current run length, so three hits give 1 + 2 + 3 = 6. Coins start
        // only from the second slice, giving 2 after three hits.
        Assert.Equal(6, GameManager.instance.streakScript.streakCounter);
        Assert.Equal(2, PlayerPrefManager.Coins);
        Assert.Contains("[sound] BallSliced", first);
        Assert.Contains("[vibrate]", first);
        // The camera restart tween and the streak text come only from the second slice onward.
        Assert.DoesNotContain("Main Camera restarts", first);
        Assert.Contains("[tween] Main Camera restarts", rest);
        Assert.Contains("SliceStreakText \"SLICE STREAK X3\"", rest);
        Assert.Contains("shown: Coin", rest);
        // After the throws the player knife is back at its start position and no SimpleBall is
        // left live.
        Assert.Equal(start, GameManager.instance.player.position);
        Assert.Empty(Session.Live<SimpleBall>());
    }

    [Fact]
    public void ATapLaunchesTheKnifeAtItsMoveSpeed()
    {
        var session = Session.Playing();
        Knife knife = Session.One<Knife>();

        // One frame after the tap is enough for the launch velocity to be set and read.
        session.Run(() => { Engine.Tap(); session.Host.Frame(); });

        Assert.Equal(knife.moveSpeed, knife.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
    }

    [Fact]
    public void NoVibrationWhenItIsOff()
    {
        var session = Session.Playing();
        // Vibration is switched off through the preference value, so a slice must not log a
        // vibrate entry.
        PlayerPrefManager.VIBRATION = 0;

        Assert.DoesNotContain("[vibrate]", session.Run("throw hit"));
    }

    [Fact]
    public void AMissHidesTheLastLifeKnifeAndEndsTheRunButKeepsTheScore()
    {
        var session = Session.Playing();
        session.Run("throw hit", "throw hit");

        // This miss comes after two hits. Lives drop from 3 to 2 and the life knife at index 2 is
        // hidden. The slice counter resets, but the streak keeps 1 + 2 = 3 and the single coin
        // from the second slice stays.
        session.Run("throw miss");

        Assert.Equal(2, Play.Level.totalLives);
        Assert.False(UIManager.instance.levelUI.lifeKnivesList[2].activeSelf);
        Assert.True(UIManager.instance.levelUI.lifeKnivesList[1].activeSelf);
        Assert.Equal(0, GameManager.instance.streakScript.sliceCounter);
        Assert.Equal(3, GameManager.instance.streakScript.streakCounter);
        Assert.Equal(1, PlayerPrefManager.Coins);
    }

    [Fact]
    public void AClearedWaveFillsTheSliderThenTheCircleLeadsToTheNextWaveFaster()
    {
        var session = Session.Playing();
        // Three hits clear the first wave, filling the progress slider to 1 and starting the
        // Circle1 animation.
        session.Run("throw hit", "throw hit", "throw hit");

        Assert.Equal(1, Play.Level.levelProgressSlider.value);
        Assert.Equal("Circle1", Play.Level.circleAnimator.currentStateName);
        // After 1.1 seconds the second wave is spawned and the knife can fire again, with knife
        // and ball speeds raised to 115 and 62.5.
        session.Run("wait 1.1");

        Assert.Equal(Catalogue.Stages[0][1].Length, Session.Live<SimpleBall>().Length);
        Assert.Same(Play.Level.wavesList[1], Play.Level.currentWave);
        Assert.True(GameManager.instance.player.GetComponent<Knife>().canFire);
        Assert.Equal(115f, GameManager.instance.knifeSpeed);
        Assert.Equal(62.5f, GameManager.instance.ballSpeed);
    }

    [Fact]
    public void AClearedStageStartsTheBossFightWithItsTitleHealthAndFaces()
    {
        var session = Session.Playing();
        // ClearWave is called once per wave of stage one, and the level number moves to 2 as soon
        // as the last wave is cleared.
        foreach (int[] wave in Catalogue.Stages[0]) session.ClearWave();
        Assert.Equal(2, Play.Level.levelNumber);

        // At 2.5 seconds the boss name is logged but the in-battle UI is still hidden. It appears
        // within 3 more seconds with one health image per point of health.
        string title = session.Run("wait 2.5");
        BossBall boss = GameManager.instance.bossFightManager.bossBall;
        int health = boss.bossItemData.ballSpecificData.healthCount;
        Assert.Contains("BossNameTitle \"" + boss.bossItemData.ballSpecificData.ballName + "\"", title);
        Assert.False(UIManager.instance.bossFightUI.bossFightInBattleUI.activeSelf);

        session.Run("wait 3");
        Assert.Equal(health, UIManager.instance.bossFightUI.bossHealthImages.Count(i => i.gameObject.activeSelf));
        // Five idle seconds with no throw turn the boss face to Bored.
        session.Run("wait 5");
        Assert.StartsWith("Bored", boss.reactionSpriteImage.sprite.name);

        // A hit empties only the last health image, leaves one knife child tagged as a boss knife
        // in the boss, and shows a Sad face.
        session.Run("throw boss");
        Assert.False(UIManager.instance.bossFightUI.bossHealthImages[health - 1].transform.GetChild(0).GetComponent<Image>().enabled);
        Assert.True(UIManager.instance.bossFightUI.bossHealthImages[health - 2].transform.GetChild(0).GetComponent<Image>().enabled);
        Assert.Single(boss.transform.Cast<Transform>(), c => c.gameObject.tag == GlobalStringsContainer.BOSSKNIFE);
        Assert.StartsWith("Sad", boss.reactionSpriteImage.sprite.name);

        // A miss after the hit turns the face to Happy.
        session.Run("wait 0.2", "throw miss");
        Assert.StartsWith("Happy", boss.reactionSpriteImage.sprite.name);
    }

    [Fact]
    public void ADefeatedBossPaysUnlocksAndLeadsToTheNextStageWithThreeLives()
    {
        var session = Session.Playing();
        BossBall boss = session.ReachBoss();
        int id = boss.ballID;
        int coins = PlayerPrefManager.Coins;
        // Two misses before the win lower the lives, so the later check of three lives shows the
        // next stage restores them.
        session.Run("throw miss", "wait 0.2", "throw miss", "wait 0.2");

        session.DefeatBoss(boss);

        // Every knife stuck in the boss must still be active, one per health point, and falling
        // under a non-kinematic 3D Rigidbody.
        GameObject[] stuckKnives = Engine.Objects.Where(o => o.tag == GlobalStringsContainer.BOSSKNIFE && o.activeInHierarchy).ToArray();
        Assert.Equal(boss.bossItemData.ballSpecificData.healthCount, stuckKnives.Length);
        Assert.All(stuckKnives, k => Assert.False(k.GetComponent<Rigidbody>().isKinematic));
        // The defeat pays between 10 and 60 coins and unlocks the boss in both the catalogue and
        // the saved lists.
        Assert.InRange(PlayerPrefManager.Coins - coins, 10, 60);
        Assert.False(BossContainer.instance.GetBossByID(id).ballSpecificData.isLocked);
        Assert.Contains(BossContainer.instance.bossPersistentData.commonBossDataList
            .Concat(BossContainer.instance.bossPersistentData.epicBossDataList)
            .Concat(BossContainer.instance.bossPersistentData.rareBossDataList), s => s.ID == id && !s.isLocked);
        Assert.Equal(1, PlayerPrefManager.DefeatedBoss);
        Assert.True(UIManager.instance.panelsUI.levelCompletePanel.activeSelf);

        // Three seconds close the level-complete panel and start stage 2 with its first wave,
        // three lives and a slider sized to that stage's wave count.
        session.Run("wait 3");
        Assert.False(UIManager.instance.panelsUI.levelCompletePanel.activeSelf);
        Assert.Equal("STAGE 2", UIManager.instance.levelUI.levelNameText.text);
        Assert.Equal(Catalogue.Stages[1][0].Length, Session.Live<SimpleBall>().Length);
        Assert.Equal(3, Play.Level.totalLives);
        Assert.Equal(Catalogue.Stages[1].Length, Play.Level.levelProgressSlider.maxValue);
        // Clearing two waves leaves currentWaveIndex at 2 with the level still running, and by
        // then no stuck boss knife is still active.
        session.ClearWave();
        session.ClearWave();
        Assert.Equal(2, Play.Level.currentWaveIndex);
        Assert.False(Play.Level.isLevelComplete);
        Assert.DoesNotContain(Engine.Objects, o => o.tag == GlobalStringsContainer.BOSSKNIFE && o.activeInHierarchy);
    }

    [Fact]
    public async System.Threading.Tasks.Task OnceEveryLockedBossWasMetThisSessionTheFightBringsOneAgain()
    {
        var session = Session.AtHome();
        // With every common and epic boss unlocked, three fights in a row must each meet a
        // different boss. The fourth must then be a rare one.
        foreach (BossItemData boss in BossContainer.instance.commonBoss.Concat(BossContainer.instance.epicBoss)) boss.ballSpecificData.isLocked = false;
        session.Run("click PlayButton");
        var met = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 3; i++)
        {
            met.Add(session.ReachBoss().bossItemData.ballSpecificData.ballName);
            session.Run("throw miss", "wait 0.2", "throw miss", "wait 0.2", "throw miss", "wait 0.6", "click RestartButton");
        }
        Assert.Equal(3, met.Count);

        // ReachBoss runs on a worker task with a 60-second limit, so a fight that never arrives
        // fails the test instead of hanging it.
        BossBall again = await System.Threading.Tasks.Task.Run(() => session.ReachBoss()).WaitAsync(System.TimeSpan.FromSeconds(60));

        Assert.Equal(BossSelectionType.RARE, again.bossItemData.bossType);
    }

    [Fact]
    public void AHitHideAndSeekBossGoesOnWithOneRoutineFromTheHit()
    {
        var session = Session.AtHome();
        // Every locked boss is made HIDEANDSEEK, so whichever one is chosen hides.
        foreach (BossItemData boss in BossContainer.instance.GetAllLockedBosses()) boss.ballSpecificData.bossBallType = BossBallType.HIDEANDSEEK;
        session.Run("click PlayButton");
        BossBall hidden = session.ReachBoss();

        // Four seconds after the hit the boss is visible. By 1.2 seconds later it is hidden again,
        // so the hit started a single new routine.
        session.Run("wait 1", "throw boss", "wait 4");

        Assert.True(hidden.GetComponent<SpriteRenderer>().enabled);
        session.Run("wait 1.2");
        Assert.False(hidden.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void WithNoBossLeftLockedTheFightStartsWithAnUnlockedOne()
    {
        var session = Session.AtHome();
        // Unlocking every boss leaves none to choose from the locked set. The fight must still
        // start, and never with a secret boss.
        foreach (BossItemData locked in BossContainer.instance.GetAllLockedBosses()) locked.ballSpecificData.isLocked = false;
        session.Run("click PlayButton");

        BossBall boss = session.ReachBoss();

        Assert.NotEqual(BossSelectionType.SECRET, boss.bossItemData.bossType);
    }

    [Fact]
    public void AfterTheLastStagesBossTheHomeScreenAndPlayStartsStageOneAgain()
    {
        var session = Session.Playing();
        // Each round defeats the boss and waits 3.2 seconds, just past the 3-second level-complete
        // panel, until the home screen shows.
        while (true)
        {
            session.DefeatBoss(session.ReachBoss());
            session.Run("wait 3.2");
            if (UIManager.instance.panelsUI.homeUI.activeSelf) break;
        }
        Assert.False(GameManager.instance.player.GetComponent<Knife>().canFire);

        // Play after the last stage starts stage one again with its first wave, a streak of 0 and
        // the progress slider visible.
        session.Run("click PlayButton");

        Assert.Equal(1, Play.Level.levelNumber);
        Assert.Equal("STAGE 1", UIManager.instance.levelUI.levelNameText.text);
        Assert.Equal(Catalogue.Stages[0][0].Length, Session.Live<SimpleBall>().Length);
        Assert.Equal(0, GameManager.instance.streakScript.streakCounter);
        Assert.True(Play.Level.levelProgressSlider.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AKnifeStuckInTheBossBouncesTheKnifeWhichFallsOutAsAMissAndFiresAgain()
    {
        var session = Session.Playing();
        session.ReachBoss();
        // A knife is first stuck in the boss so the next throw can strike that knife.
        session.Run("wait 0.5", "throw boss", "wait 0.2");

        // Striking a stuck knife logs the knife-on-knife sound and costs the third life knife. The
        // thrown knife becomes kinematic and can fire again.
        string bounce = session.Run("throw bossknife");
        Knife knife = GameManager.instance.player.GetComponent<Knife>();
        Assert.Contains("[sound] KnifeHitKnife", bounce);
        Assert.Contains("hidden: LifeKnife3", bounce);
        Assert.True(knife.canFire);
        Assert.Equal(RigidbodyType2D.Kinematic, knife.GetComponent<Rigidbody2D>().bodyType);
        Assert.Contains("KnifeFired", session.Run("wait 0.2", "throw miss"));
    }
}
