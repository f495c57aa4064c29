/*
 * Covers progress that lasts beyond a single throw. It checks task rows and the trophies title,
 * claiming rewards, and skipping a task by video. It also checks the settings toggles, and saving
 * on quit then restoring in a new session. Row looks up the live TaskItem for a task type. Tests
 * compare the row's on-screen text with the matching entry in TaskContainer's saved task list,
 * found by item ID.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests
{
    /// <summary>
    /// Single throws unless exactly one live row has the given task type.
    /// </summary>
    static TaskItem Row(TaskType type) => Session.Live<TaskItem>().Single(t => t.m_ItemData.taskType == type);

    [Fact]
    public void TaskRowsCountTheGamesEventsTickAndNotifyWhenDoneAndClaimingPaysAndMovesThem()
    {
        var session = Session.AtHome();
        // The title counts completed tasks out of seven and starts at 0/7.
        Assert.Equal("0/7", TrophiesScript.instance.titleText.text);
        session.Run("click PlayButton", "throw hit", "wait 0.2", "throw hit", "wait 0.2");

        // Two hits give 2 of 3 slices but only 1 of 5 coins, since the first slice pays nothing.
        Assert.Equal("2 / 3", Row(TaskType.SLICEENEMYBALLS).progressText.text);
        Assert.Equal("1 / 5", Row(TaskType.COLLECTCOINS).progressText.text);

        // The third hit completes both the slice task and the slice-streak task. The title becomes
        // 2/7, the skip button hides and the saved entry is marked complete.
        string done = session.Run("throw hit");
        TaskItem sliced = Row(TaskType.SLICEENEMYBALLS);
        Assert.Equal("3 / 3", sliced.progressText.text);
        Assert.True(sliced.taskCompletedImage.gameObject.activeSelf);
        Assert.False(sliced.skipButton.gameObject.activeSelf);
        Assert.Contains("NotificationText \"SUCCESS COMPLETE!    Slice 3 fruits\"", done);
        Assert.True(Row(TaskType.SLICESTREAK).m_ItemData.isTaskCompleted);
        Assert.Equal("2/7", TrophiesScript.instance.titleText.text);
        Assert.True(TaskContainer.instance.taskPersistentData.allTasks.Single(s => s.ID == sliced.itemID).isComplete);

        // The claim button becomes usable only after the 2.5-second wait.
        session.Run("wait 2.5");
        Assert.True(TrophiesScript.instance.claimRewardButton.interactable);
        int coins = PlayerPrefManager.Coins;
        session.Run("click ClaimRewardButton");
        // One claim pays both done tasks, moves the row under completedTasksParent, marks it
        // claimed and disables the button.
        Assert.Equal(coins + sliced.m_ItemData.taskReward + Row(TaskType.SLICESTREAK).m_ItemData.taskReward, PlayerPrefManager.Coins);
        Assert.Same(TrophiesScript.instance.completedTasksParent, sliced.transform.parent);
        Assert.True(TaskContainer.instance.taskPersistentData.allTasks.Single(s => s.ID == sliced.itemID).isClaimed);
        Assert.False(TrophiesScript.instance.claimRewardButton.interactable);
    }

    [Fact]
    public void ClaimingPaysEveryDoneTaskAlsoWhenTheClaimButtonHasNoTween()
    {
        var session = Session.AtHome();
        // Unity destroys the component at the end of the frame. The 0.1-second wait lets that
        // happen before Awake runs again without the tween.
        Object.Destroy(TrophiesScript.instance.claimRewardButton.GetComponent<DG.Tweening.DOTweenAnimation>());
        session.Run("wait 0.1");
        Engine.SendMessage(TrophiesScript.instance.gameObject, "Awake", null);
        session.Run("click PlayButton", "throw hit", "wait 0.2", "throw hit", "wait 0.2", "throw hit", "wait 2.5");
        int coins = PlayerPrefManager.Coins;

        session.Run("click ClaimRewardButton");

        Assert.Equal(coins + Row(TaskType.SLICEENEMYBALLS).m_ItemData.taskReward + Row(TaskType.SLICESTREAK).m_ItemData.taskReward, PlayerPrefManager.Coins);
        Assert.False(TrophiesScript.instance.trophiesNotificationImage.gameObject.activeSelf);
    }

    [Fact]
    public void SkipFinishesATaskByRewardedVideoOrSaysNoVideoIsAvailable()
    {
        var session = Session.AtHome();
        session.Run("click TrophiesButton", "wait 1");

        // With no video available, skipping shows the notice and completes nothing, so the title
        // stays 0/7.
        session.Run("click SkipTaskButton 1");
        Assert.True(UIManager.instance.panelsUI.noVideoAvailablePanel.activeSelf);
        Assert.Equal("No Video Available", UIManager.instance.panelsUI.videoPanelText.text);
        Assert.Equal("0/7", TrophiesScript.instance.titleText.text);

        session.Run("video yes");
        // With a video, skipping completes the coin task outright at 5 / 5 and raises the title to
        // 1/7.
        string skipped = session.Run("click SkipTaskButton 1");
        Assert.Contains("[ads] rewarded video", skipped);
        Assert.True(Row(TaskType.COLLECTCOINS).m_ItemData.isTaskCompleted);
        Assert.Equal("5 / 5", Row(TaskType.COLLECTCOINS).progressText.text);
        Assert.Equal("1/7", TrophiesScript.instance.titleText.text);
    }

    [Fact]
    public void SettingsTogglesChangeTheirImagesAreSavedAndSoundOffMutesEverything()
    {
        var session = Session.AtHome();
        SettingsScript settings = Session.One<SettingsScript>();

        // Turning both toggles off must change their images and colours, save 0 for each, and mute
        // the audio listener.
        session.Run("toggle SoundToggle", "toggle VibrationToggle");

        Assert.Equal(settings.soundToggleOffImage, settings.soundImage.sprite);
        Assert.Equal(settings.vibrationToggleOffImage, settings.vibrationImage.sprite);
        Assert.Equal(0, PlayerPrefManager.SOUND);
        Assert.Equal(0, PlayerPrefManager.VIBRATION);
        ToggleButtonEvents soundEvents = settings.soundToggle.GetComponent<ToggleButtonEvents>();
        Assert.Equal(soundEvents.toggleOffColor, soundEvents.toggleText.color);
        Assert.Equal(soundEvents.toggleOffColor, soundEvents.toggleImage.color);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Contains("[sound] ButtonClick (muted)", session.Run("click DailyRewardButton"));

        // Turning sound back on restores the listener volume to 1.
        session.Run("toggle SoundToggle");
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void QuittingSavesTheProgressThatTheNextStartRestores()
    {
        var first = Session.AtHome();
        // The first session turns vibration off, plays two hits and a miss, and unlocks knife 11
        // directly before quitting.
        first.Run("toggle VibrationToggle", "click PlayButton", "throw hit", "wait 0.2", "throw hit", "wait 0.2", "throw miss", "wait 0.2");
        KnifeSelection.instance.UnlockKnifeByID(11);
        int coins = PlayerPrefManager.Coins;
        int highScore = PlayerPrefManager.HighScore;
        first.Run("quit");

        // A new session on the same data folder must restore all of it. Restored state appears
        // within 6.5 seconds, including the unlock-knives task and the secret boss that needs it.
        var session = new Session(first.DataDir);
        string start = session.Run("wait 6.5");

        Assert.Contains("CoinsText \"" + coins + "\"", start);
        Assert.Contains("HomeHighScoreText \"" + highScore + "\"", start);
        Assert.False(KnifeContainer.instance.GetKnifeByID(11).isLocked);
        Assert.Equal("2 / 3", Row(TaskType.SLICEENEMYBALLS).progressText.text);
        Assert.Equal("1 / 1", Row(TaskType.UNLOCKKNIVES).progressText.text);
        Assert.Equal(1, PlayerPrefManager.GamesPlayed);
        Assert.False(Session.One<SettingsScript>().vibrationToggle.isOn);
        Assert.False(BossContainer.instance.secretBoss.Single(b => b.secretBossData.bossUnlockingRequirement == BossUnlockingRequirement.UNLOCKKNIVES).ballSpecificData.isLocked);
    }

    [Fact]
    public void ASaveFromBeforeNewBossesKnivesAndTasksLoadsAndKeepsTheirNewStates()
    {
        var first = Session.AtHome();
        BossSerializableData bosses = BossContainer.instance.bossPersistentData;
        // Dropping the last saved entry of each list before quitting mimics a save made before
        // those entries existed.
        bosses.commonBossDataList.RemoveAt(bosses.commonBossDataList.Count - 1);
        KnifeContainer.instance.knifePersistentData.commonKnives.RemoveAt(KnifeContainer.instance.knifePersistentData.commonKnives.Count - 1);
        TaskContainer.instance.taskPersistentData.allTasks.RemoveAt(TaskContainer.instance.taskPersistentData.allTasks.Count - 1);
        first.Host.Quit();

        Session.AtHome(first.DataDir);
        BossItemData newBoss = BossContainer.instance.commonBoss.Last();
        // On load the saved lists must grow back to the catalogue sizes. Unlocking the missing
        // boss must be recorded in the saved common list.
        BossSelection.instance.UnlockSecretBossByID(newBoss.ballSpecificData.ballID);

        Assert.Contains(BossContainer.instance.bossPersistentData.commonBossDataList, s => s.ID == newBoss.ballSpecificData.ballID && !s.isLocked);
        Assert.Equal(KnifeContainer.instance.commonKnives.Count, KnifeContainer.instance.knifePersistentData.commonKnives.Count);
        Assert.Equal(TaskContainer.instance.taskItemsList.Count, TaskContainer.instance.taskPersistentData.allTasks.Count);
    }

    [Fact]
    public void TheHighScoreShowsAtHomeAndInPlayAndNeverFalls()
    {
        var session = Session.AtHome();
        session.Run("click PlayButton");
        // Three hits clear the first wave. After 1 second a fourth hit makes the streak 1 + 2 + 3
        // + 4 = 10, which becomes the high score.
        for (int i = 0; i < 3; i++) session.Run("throw hit", "wait 0.2");
        session.Run("wait 1", "throw hit", "wait 0.2");
        Assert.Equal(10, PlayerPrefManager.HighScore);
        Assert.Equal("10", UIManager.instance.streakUI.highScoreText.text);
        session.Run("throw miss", "wait 0.2", "throw miss", "wait 0.2", "throw miss", "wait 0.6", "click RestartButton");

        // After a restart, two hits give a streak of only 3, and the high score must stay 10.
        session.Run("throw hit", "wait 0.2", "throw hit", "wait 0.2");

        Assert.Equal(3, GameManager.instance.streakScript.streakCounter);
        Assert.Equal(10, PlayerPrefManager.HighScore);
        session.Run("throw miss", "wait 0.2", "throw miss", "wait 0.2", "throw miss", "wait 0.6", "click HomeButton");
        // The home screen shows the best score, 10, not the last run's 3.
        Assert.Equal("10", Session.Named("HomeHighScoreText").GetComponent<Text>().text);
    }
}
