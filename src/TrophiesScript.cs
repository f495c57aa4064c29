/*
 * Builds and maintains the trophies screen of task rows. When EventMaster raises
 * trophiesDataLoadedEvent, PopulateView pulls the remaining, completed and claimed task lists from
 * TaskContainer. It creates a TaskItem row for each task and starts a repeating check that drives
 * the claim button, its tween and a notification badge. TaskItem reports completions back through
 * the static instance and AddTaskToCompletedList, which keeps completedTasksCount and the
 * completed/total title current.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TrophiesScript : MonoBehaviour
{
    public static TrophiesScript instance;

    public Transform inProgressContentParent;
    public Transform completedTasksParent;
    public TaskItem taskItem;
    public Text titleText;
    int totalTasks;
    int completedTasksCount;
    int claimedTaskCount;

    public Button claimRewardButton;
    DOTweenAnimation buttonTween;
    public Image trophiesNotificationImage;

    List<TaskItemData> itemRemainingTasks;
    List<TaskItemData> allTasks;
    List<TaskItemData> remainingTasks;
    List<TaskItemData> completedTasks;
    List<TaskItemData> claimedTasks;

    /// <summary>
    /// Every row PopulateView creates, in both sections; ClaimReward walks this list.
    /// </summary>
    List<TaskItem> instantiatedTaskObjects;

    public TaskItem taskToSkip;

    EventMaster eventMaster;

    void OnEnable()
    {
        // Requires the object tagged as the game controller, with its EventMaster; both handlers
        // are removed again in OnDisable.
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
        eventMaster.trophiesDataLoadedEvent += PopulateView;
        eventMaster.taskSkipButtonClicked += SetTaskToSkip;
    }

    void OnDisable()
    {
        eventMaster.trophiesDataLoadedEvent -= PopulateView;
        eventMaster.taskSkipButtonClicked -= SetTaskToSkip;
    }

    void SetTaskToSkip(TaskItem task)
    {
        taskToSkip = task;
    }

    private void Awake()
    {
        // The first Awake sets the instance; later copies leave it pointing at the first.
        if(instance == null)
        {
            instance = this;
        }

        // The tween may be absent, and UpdateClaimButtonBasedOnReward and ClaimReward check for null.
        buttonTween = claimRewardButton.GetComponent<DOTweenAnimation>();
    }

    void PopulateView()
    {
        instantiatedTaskObjects = new List<TaskItem>();

        itemRemainingTasks = TaskContainer.instance.GetAllRemainingTasks();
        completedTasks = TaskContainer.instance.GetAllCompletedTasks();
        claimedTasks = TaskContainer.instance.GetAllClaimedTasks();

        totalTasks = TaskContainer.instance.totalTasksCount;

        // Counts start from the loaded lists, and AddTaskToCompletedList raises
        // completedTasksCount afterwards.
        completedTasksCount = completedTasks.Count;
        claimedTaskCount = claimedTasks.Count;

        UpdateTrophiesText();

        for (int i = 0; i < itemRemainingTasks.Count; i++)
        {
            TaskItem taskObject = Instantiate(taskItem, Vector3.zero, Quaternion.identity, inProgressContentParent);

            // Finished but unclaimed tasks go through CompleteTask so they show as completed;
            // other tasks are drawn from their stored state.
            if(itemRemainingTasks[i].isTaskCompleted && !itemRemainingTasks[i].isRewardClaimed)
            {
                taskObject.CompleteTask(itemRemainingTasks[i]);
            } else
            {
                taskObject.SetData(itemRemainingTasks[i]);
            }

            
            instantiatedTaskObjects.Add(taskObject);
        }

        for (int i = 0; i < completedTasksCount; i++)
        {
            TaskItem taskObject = null;
            // Only tasks that are both completed and claimed get a row in the completed section;
            // other entries are skipped.
            if (completedTasks[i].isTaskCompleted && completedTasks[i].isRewardClaimed)
            {
                taskObject = Instantiate(taskItem, Vector3.zero, Quaternion.identity, completedTasksParent);
                taskObject.CompleteTask(completedTasks[i]);
                taskObject.SetData(completedTasks[i]);

                instantiatedTaskObjects.Add(taskObject);
            }
        }

        // Re-evaluates the claim state every half second, starting two seconds from now.
        InvokeRepeating("UpdateClaimButtonBasedOnReward", 2f, 0.5f);
    }

    void UpdateClaimButtonBasedOnReward()
    {
        // Claiming is offered while the completed count is positive and differs from the claimed
        // count. For example, 3 completed and 1 claimed enables the button, tween and badge, while
        // 2 and 2 disables them.
        claimRewardButton.interactable = (completedTasksCount > 0 && completedTasksCount != claimedTasks.Count) ? true : false;

        if(buttonTween != null)
        {
            if (completedTasksCount > 0 && completedTasksCount != claimedTasks.Count)
            {
                buttonTween.DOPlay();
            }
            else
            {
                buttonTween.DOPause();
            }
        }

        
        trophiesNotificationImage.gameObject.SetActive(completedTasksCount > 0 && completedTasksCount != claimedTasks.Count ? true : false);
    }

    void UpdateTrophiesText()
    {
        // Shows, for example, 4/12: completed tasks out of TaskContainer's total.
        titleText.text = completedTasksCount+"/"+totalTasks;
    }

    public void ClaimReward()
    {
        foreach(var task in instantiatedTaskObjects)
        {
            // Claims only completed, unclaimed rows, moving each under the completed section and
            // adding its data to claimedTasks before TaskItem pays the reward.
            if(task.m_ItemData.isTaskCompleted && !task.m_ItemData.isRewardClaimed)
            {
                task.transform.parent = completedTasksParent;
                claimedTasks.Add(task.m_ItemData);
                task.ClaimTask();
            }
            completedTasks.Clear();
            claimRewardButton.interactable = false;
            if (buttonTween != null)
                buttonTween.DOPause();
            trophiesNotificationImage.gameObject.SetActive(false);
        }
    }

    public void AddTaskToCompletedList(TaskItemData itemData)
    {
        // Data already in the list is ignored, so it is counted once and the event fires once.
        if(completedTasks.Contains(itemData))
        {
            return;
        } else
        {
            completedTasks.Add(itemData);

            completedTasksCount++;
            // completeTrophiesEvent is raised only when something is subscribed, and it carries
            // the new completed count.
            if (eventMaster.completeTrophiesEvent != null)
            {
                eventMaster.completeTrophiesEvent(completedTasksCount);
            }

            UpdateTrophiesText();
        }
    }
}
