/*
 * Displays one task row and advances its progress from game events. While enabled, it listens to
 * seven EventMaster events. Each handler acts only when the row's TaskItemData has the matching
 * task type and is not yet completed; it may add to taskCurrentProgress, redraws the row through
 * SetData and then checks for completion. Completion clamps progress to the goal, marks the data
 * completed and reports it to TaskContainer and TrophiesScript. ClaimTask pays out taskReward
 * through EconomyManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskItem : MonoBehaviour
{
    [HideInInspector]
    public TaskItemData m_ItemData;

    public int itemID;
    public Text taskText;
    public Text progressText;
    public Text taskRewardText;

    public Image progressImage;

    public Image taskCompletedImage;
    public Button skipButton;

    EventMaster eventMaster;
    void OnEnable()
    {
        // Needs an active object tagged as the game controller that carries an EventMaster. The
        // same handlers are removed in OnDisable, so a disabled row stops counting.
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();

        eventMaster.coinCollectedEvent += AddToCoins;
        eventMaster.bossDefeatedEvent += IncrementDefeatedBossCount;
        eventMaster.stageCompleteEvent += IncrementCompletedLevelsCount;
        eventMaster.unlockKnifeEvent += IncrementUnlockedKnivesCount;
        eventMaster.isStreakOnEvent += IncrementSliceStreakCount;
        eventMaster.gamePlayedEvent += IncrementNumberOfGamesPlayed;
        eventMaster.ballSlicedEvent += IncrementEnemyBallsSlicedCount;
    }

    void OnDisable()
    {
        eventMaster.coinCollectedEvent -= AddToCoins;
        eventMaster.bossDefeatedEvent -= IncrementDefeatedBossCount;
        eventMaster.stageCompleteEvent -= IncrementCompletedLevelsCount;
        eventMaster.unlockKnifeEvent -= IncrementUnlockedKnivesCount;
        eventMaster.isStreakOnEvent -= IncrementSliceStreakCount;
        eventMaster.gamePlayedEvent -= IncrementNumberOfGamesPlayed;
        eventMaster.ballSlicedEvent -= IncrementEnemyBallsSlicedCount;
    }

    void SetTaskToSkip(TaskItemData taskItemData)
    {
        m_ItemData = taskItemData;
    }

    void AddToCoins(int coinsToAdd)
    {
        if (m_ItemData != null)
        {
            if (m_ItemData.taskType == TaskType.COLLECTCOINS)
            {
                if (!m_ItemData.isTaskCompleted)
                {
                    // Coins add their amount, not one: 8 of 10 plus 5 coins gives 13, which
                    // CompleteTaskIfProgressComplete then clamps to 10.
                    m_ItemData.taskCurrentProgress += coinsToAdd;
                    SetData(m_ItemData);

                    CompleteTaskIfProgressComplete();
                }
            }
        }
    }

    void IncrementDefeatedBossCount(GameObject bossBall)
    {
        if (m_ItemData != null)
        {
            if(m_ItemData.taskType == TaskType.DEFEATBOSS && !m_ItemData.isTaskCompleted)
            {
                m_ItemData.taskCurrentProgress++;
                SetData(m_ItemData);

                CompleteTaskIfProgressComplete();
            }
        }
    }

    void IncrementCompletedLevelsCount()
    {
        if (m_ItemData != null)
        {
            if (m_ItemData.taskType == TaskType.COMPLETEMISSION && !m_ItemData.isTaskCompleted)
            {
                m_ItemData.taskCurrentProgress++;
                SetData(m_ItemData);

                CompleteTaskIfProgressComplete();
            }
        }
    }

    void IncrementUnlockedKnivesCount()
    {
        if (m_ItemData != null)
        {
            if (m_ItemData.taskType == TaskType.UNLOCKKNIVES && !m_ItemData.isTaskCompleted)
            {
                m_ItemData.taskCurrentProgress++;
                SetData(m_ItemData);

                CompleteTaskIfProgressComplete();
            }
        }
    }

    /// <summary>
    /// Only events with isStreakOn true add progress, but completion is checked on every streak
    /// event until the task is complete.
    /// </summary>
    void IncrementSliceStreakCount(bool isStreakOn)
    {
        if (m_ItemData != null)
        {
            if (m_ItemData.taskType == TaskType.SLICESTREAK && !m_ItemData.isTaskCompleted)
            {
                if (isStreakOn)
                {
                    m_ItemData.taskCurrentProgress++;
                    SetData(m_ItemData);
                }

                CompleteTaskIfProgressComplete();
            }
        }
    }

    void IncrementNumberOfGamesPlayed(int gamePlayed)
    {
        if (m_ItemData != null)
        {
            if (m_ItemData.taskType == TaskType.PLAYGAMES && !m_ItemData.isTaskCompleted)
            {
                // The event's count argument is not used; each event adds exactly one.
                m_ItemData.taskCurrentProgress++;
                SetData(m_ItemData);

                CompleteTaskIfProgressComplete();
            }
        }
    }

    void IncrementEnemyBallsSlicedCount(GameObject slicedBall)
    {
        if (m_ItemData != null)
        {
            if (m_ItemData.taskType == TaskType.SLICEENEMYBALLS && !m_ItemData.isTaskCompleted)
            {
                m_ItemData.taskCurrentProgress++;
                SetData(m_ItemData);

                CompleteTaskIfProgressComplete();
            }
        }
    }

    void CompleteTaskIfProgressComplete()
    {
        // Reaching or passing the goal completes the task, and progress is clamped so the row
        // shows at most a full bar.
        if (m_ItemData.taskCurrentProgress >= m_ItemData.progressToCompleteTask)
        {
            m_ItemData.taskCurrentProgress = m_ItemData.progressToCompleteTask;
            m_ItemData.isTaskCompleted = true;

            CompleteTask(m_ItemData);
        }
    }

    public void SetData(TaskItemData itemData)
    {
        m_ItemData = itemData;

        itemID = itemData.itemID;

        taskText.text = itemData.taskText;
        progressText.text = itemData.taskCurrentProgress + " / " + itemData.progressToCompleteTask;
        taskRewardText.text = itemData.taskReward.ToString();
        // With 3 of 10 the fill is 0.3; the float cast makes the division fractional.
        progressImage.fillAmount = (float)itemData.taskCurrentProgress / itemData.progressToCompleteTask;

        // A completed row shows its completed mark and hides the skip button.
        taskCompletedImage.gameObject.SetActive(itemData.isTaskCompleted);
        skipButton.gameObject.SetActive(!itemData.isTaskCompleted);
    }

    public void CompleteTask(TaskItemData itemData)
    {
        // This checks the row's current data before it is replaced below, so the notification
        // depends on the previous data being completed and unclaimed.
        if(m_ItemData.isTaskCompleted && !m_ItemData.isRewardClaimed)
        {
            UIManager.instance.EnableNotification(m_ItemData);
        }

        m_ItemData = itemData;

        m_ItemData.isTaskCompleted = true;
        // Progress is forced to the goal here, so callers such as PopulateView can complete a row
        // whatever progress was stored.
        m_ItemData.taskCurrentProgress = m_ItemData.progressToCompleteTask;
        SetData(m_ItemData);

        // Both containers are told on every call; TrophiesScript ignores data it already lists as
        // completed.
        TaskContainer.instance.CompleteTask(m_ItemData);
        TrophiesScript.instance.AddTaskToCompletedList(m_ItemData);
    }

    public void ClaimTask()
    {
        // Marks the reward claimed before TaskContainer records it, then moves the coins parent to
        // this row and adds taskReward through EconomyManager.
        m_ItemData.isRewardClaimed = true;
        TaskContainer.instance.ClaimTask(m_ItemData);
        EconomyManager.instance.coinsData.coinsParentTransform.position = transform.position;
        EconomyManager.instance.AddToCoins(m_ItemData.taskReward);
    }

    public void SkipTask()
    {
        // If no rewarded video is loaded, only the no-video panel opens and the task stays as it
        // is.
        if (CustomAdsManager.isRewardedVideoLoaded())
        {
            CustomAdsManager.ShowRewardedVideo();

            // Completion is applied straight after ShowRewardedVideo returns, within the same
            // call.
            SkipAfterRewardedClosed();
        }
        else
        {
            UIManager.instance.EnableNoVideoPanel("No Video Available");
        }
    }

    void SkipAfterRewardedClosed()
    {
        // Setting isTaskCompleted first makes the check below depend only on whether the reward is
        // still unclaimed.
        m_ItemData.isTaskCompleted = true;
        if (m_ItemData.isTaskCompleted && !m_ItemData.isRewardClaimed)
        {
            UIManager.instance.EnableNotification(m_ItemData);
        }
        m_ItemData.taskCurrentProgress = m_ItemData.progressToCompleteTask;
        SetData(m_ItemData);

        // Reports the skip the same way CompleteTask does, so the task counts as completed in both
        // containers.
        TaskContainer.instance.CompleteTask(m_ItemData);
        TrophiesScript.instance.AddTaskToCompletedList(m_ItemData);
    }
}
