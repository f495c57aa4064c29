/*
 * Keeps the Inspector task list in step with a saved status record. TaskItemData holds each task's
 * text, goal and reward plus its live status, and TaskSerializableData holds one TaskStatus per
 * task and is what SaveGame writes. Awake indexes tasks by itemID and OnEnable finds the
 * EventMaster; LoadData needs both, copies saved status into the tasks or writes a first save,
 * then raises trophiesDataLoadedEvent. Complete and claim calls change only the saved record, and
 * SaveData copies each task's progress into it before writing.
 */
using System.Collections.Generic;
using System;
using BayatGames.SaveGamePro;

using UnityEngine;

[Serializable]
public class TaskItemData
{
    public int itemID;
    public TaskType taskType;

    public bool isTaskCompleted;

    public bool isRewardClaimed;
    public string taskText;
    public int taskCurrentProgress;
    public int progressToCompleteTask;

    public int taskReward;
}

[Serializable]
public class TaskSerializableData
{
    /// <summary>
    /// Matched to tasks by ID in the methods below, but by index in PopulateList.
    /// </summary>
    public List<TaskStatus> allTasks;

    /// <summary>
    /// Copies only progress, since completion and claim flags change through CompleteTask and
    /// ClaimTask. Every status with a matching ID is updated, and null entries are skipped.
    /// </summary>
    public void UpdateProgressData(TaskItemData taskItemData)
    {
        for (int i = 0; i < allTasks.Count; i++)
        {
            if (allTasks[i] != null)
            {
                if (allTasks[i].ID == taskItemData.itemID)
                {
                    allTasks[i].progress = taskItemData.taskCurrentProgress;
                }
            }
        }
    }

    /// <summary>
    /// Also raises progress to the required amount; a later SaveData overwrites it with the task's
    /// own taskCurrentProgress.
    /// </summary>
    public void CompleteTask(TaskItemData taskItemData)
    {
        for (int i = 0; i < allTasks.Count; i++)
        {
            if (allTasks[i] != null)
            {
                if (allTasks[i].ID == taskItemData.itemID)
                {
                    allTasks[i].Complete();
                }
            }
        }
    }

    public void ClaimTask(TaskItemData taskItemData)
    {
        for (int i = 0; i < allTasks.Count; i++)
        {
            if (allTasks[i] != null)
            {
                if (allTasks[i].ID == taskItemData.itemID)
                {
                    allTasks[i].Claim();
                }
            }
        }
    }

    private void UnlockItemFromList(List<KnifeLockedStatus> knifeList, int id)
    {
        for (int i = 0; i < knifeList.Count; i++)
        {
            if (knifeList[i] != null)
            {
                if (knifeList[i].ID == id)
                {
                    knifeList[i].Unlock();
                }
            }
        }
    }
}

[Serializable]
public class TaskStatus
{
    public int ID;
    public int progress;
    public int requiredProgress;
    public bool isComplete;
    public bool isClaimed;

    public void Complete()
    {
        isComplete = true;
        progress = requiredProgress;
    }
    public void Claim()
    {
        isClaimed = true;
    }
}

public class TaskContainer : MonoBehaviour
{
    #region Declerations
    /// <summary>
    /// Set by the first instance to wake; a later instance keeps running but does not replace it.
    /// </summary>
    public static TaskContainer instance;

    public TaskSerializableData taskPersistentData;

    [Space(10)]
    public List<TaskItemData> taskItemsList;
    /// <summary>
    /// Built in Awake; Add throws if two tasks share an itemID.
    /// </summary>
    Dictionary<int, TaskItemData> taskItemsDictionary;

    [HideInInspector]
    public int totalTasksCount;
    public int completedTasksCount;

    EventMaster eventMaster;
    #endregion

    #region Custom Methods
    public TaskItemData GetRandomTask()
    {
        TaskItemData task;
        // Draws a key from 0 to totalTasksCount - 1, because integer Random.Range excludes the
        // maximum, so it relies on IDs being 0..n-1 as UpdateIDS sets them. A missing key returns
        // null after the message.
        if (taskItemsDictionary.TryGetValue(UnityEngine.Random.Range(0, totalTasksCount), out task))
        {
            return (task);
        }
        else
        {
            MonoBehaviour.print("Item not found in dictionary");
            return task;
        }
    }

    public List<TaskItemData> GetAllCompletedTasks()
    {
        List<TaskItemData> allCompletedtasks = new List<TaskItemData>();

        foreach (var item in taskItemsDictionary)
        {
            if (item.Value.isTaskCompleted == true)
            {
                allCompletedtasks.Add(item.Value);
            }
        }

        return allCompletedtasks;
    }

    public List<TaskItemData> GetAllClaimedTasks()
    {
        List<TaskItemData> allClaimedTasks = new List<TaskItemData>();

        foreach (var item in taskItemsDictionary)
        {
            if (item.Value.isTaskCompleted == true && item.Value.isRewardClaimed == true)
            {
                allClaimedTasks.Add(item.Value);
            }
        }

        return allClaimedTasks;
    }

    /// <summary>
    /// Holds any task that is not both completed and claimed, so a completed but unclaimed task
    /// counts here. Together with GetAllClaimedTasks, this puts every task into exactly one of the
    /// two lists.
    /// </summary>
    public List<TaskItemData> GetAllRemainingTasks()
    {
        List<TaskItemData> allRemainingTasks = new List<TaskItemData>();

        foreach (var item in taskItemsDictionary)
        {
            if (item.Value.isTaskCompleted == false || item.Value.isRewardClaimed == false)
            {
                allRemainingTasks.Add(item.Value);
            }
        }

        return allRemainingTasks;
    }
    #endregion

    #region Unity Methods
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        taskItemsDictionary = new Dictionary<int, TaskItemData>();

        foreach (TaskItemData item in taskItemsList)
        {
            taskItemsDictionary.Add(item.itemID, item);
        }

        totalTasksCount = taskItemsList.Count;
    }

    void OnEnable()
    {
        eventMaster = (GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER)).GetComponent<EventMaster>();
    }
    #endregion

    #region Task Data Methods

    /// <summary>
    /// Renumbers both lists by position, so allTasks must have at least as many entries as
    /// taskItemsList.
    /// </summary>
    public void UpdateIDS()
    {
        for (int i = 0; i < taskItemsList.Count; i++)
        {
            taskItemsList[i].itemID = i;

            taskPersistentData.allTasks[i].ID = i;
        }
    }

    /// <summary>
    /// Changes only the saved status; the task's isTaskCompleted flag is updated when LoadData next
    /// copies status back.
    /// </summary>
    public void CompleteTask(TaskItemData taskData)
    {
        taskPersistentData.CompleteTask(taskData);
    }

    public void ClaimTask(TaskItemData taskData)
    {
        taskPersistentData.ClaimTask(taskData);
    }
    #endregion

    #region Persistance Methods
    public void LoadData()
    {
        // A null result is treated as no save, and a new file is written from the current data.
        TaskSerializableData tempSerializableData = SaveGame.Load<TaskSerializableData>(GlobalStringsContainer.TASKCONTAINERFILE);

        if (tempSerializableData != null)
        {
            taskPersistentData = tempSerializableData;

            MonoBehaviour.print("All Tasks after load  : " + taskPersistentData.allTasks.Count);

           // Copies saved status into the tasks and refreshes each required amount.
           PopulateList(taskItemsList, taskPersistentData.allTasks);
        }
        else
        {
            SaveData();

            MonoBehaviour.print("file not found");
        }

        // Raised after either branch; eventMaster comes from OnEnable, so this must not run before
        // that.
        if (eventMaster.trophiesDataLoadedEvent != null)
        {
            eventMaster.trophiesDataLoadedEvent();
        }
    }

    /// <summary>
    /// Pairs entries by index, not ID, so both lists must share the same order; a task added after
    /// the save gets its status from the task list.
    /// </summary>
    void PopulateList(List<TaskItemData> listToPopulate, List<TaskStatus> newList)
    {
        for (int i = 0; i < listToPopulate.Count; i++)
        {
            if (i == newList.Count)
                newList.Add(new TaskStatus { ID = listToPopulate[i].itemID, progress = listToPopulate[i].taskCurrentProgress, isComplete = listToPopulate[i].isTaskCompleted, isClaimed = listToPopulate[i].isRewardClaimed });
            listToPopulate[i].isTaskCompleted = newList[i].isComplete;
            listToPopulate[i].isRewardClaimed = newList[i].isClaimed;
            listToPopulate[i].taskCurrentProgress = newList[i].progress;

            // The required amount comes from the task list on each load, so a changed goal applies
            // to old saves; saved entries beyond the list's length are left untouched.
            newList[i].requiredProgress = listToPopulate[i].progressToCompleteTask;
        }
    }

    public void SaveData()
    {
        // Pushes live progress into the record by ID first, so the file holds current progress
        // alongside the completion and claim flags set earlier.
        foreach (TaskItemData task in taskItemsList)
            taskPersistentData.UpdateProgressData(task);
        SaveGame.Save<TaskSerializableData>(GlobalStringsContainer.TASKCONTAINERFILE, taskPersistentData);
    }
    #endregion
}
