/*
 * Gives other scripts one static access point to the scene's UI references, grouped into
 * serializable classes filled in the Inspector, and handles a few UI reactions. Awake stores the
 * first instance. OnEnable subscribes to the EventMaster so the level complete panel hides when
 * the next level starts and a flag records when trophies data has loaded. Notifications are shown
 * only after that flag is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public bool trophiesDataLoaded = false;
    /// <summary>
    /// Set only when empty, so a second UIManager leaves it pointing at the first one.
    /// </summary>
    public static UIManager instance;
    public NotificationUI notificationUI;
    /// <summary>
    /// [Space] only adds a vertical gap between these groups in the Inspector.
    /// </summary>
    [Space(10)]
    public StreakUI streakUI;
    [Space(10)]
    public OverLayUI overLayUI;
    [Space(10)]
    public LevelUI levelUI;
    [Space(10)]
    public PanelsUI panelsUI;
    [Space(10)]
    public BossFightUI bossFightUI;
    [Space(2)]
    public TestingUI testingUI;
    private EventMaster eventMaster;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Requires the tagged game controller with an EventMaster at enable time; OnDisable removes
    /// both handlers.
    /// </summary>
    private void OnEnable()
    {
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
        eventMaster.startNextLevelEvent += UpdateNextLevelUI;
        eventMaster.trophiesDataLoadedEvent += DataLoaded;
    }
    private void OnDisable()
    {
        eventMaster.startNextLevelEvent -= UpdateNextLevelUI;
        eventMaster.trophiesDataLoadedEvent -= DataLoaded;
    }

    private void DataLoaded()
    {
        trophiesDataLoaded = true;
    }

    private void UpdateNextLevelUI()
    {
        panelsUI.levelCompletePanel.SetActive(false);
    }
    /// <summary>
    /// Before trophies data has loaded, calls are ignored, so early task completions produce no
    /// popup. The text puts the task text on a second line.
    /// </summary>
    public void EnableNotification(TaskItemData taskData)
    {
        if (trophiesDataLoaded)
        {
            notificationUI.notificationText.text = "SUCCESS COMPLETE!  \n " + taskData.taskText;
            notificationUI.notificationObject.SetActive(true);
        }
    }
    /// <summary>
    /// Sets the message first, then shows the panel with it.
    /// </summary>
    public void EnableNoVideoPanel(string panelText)
    {
        panelsUI.videoPanelText.text= panelText;
        panelsUI.noVideoAvailablePanel.SetActive(true);
    }
}

[System.Serializable]
public class NotificationUI
{
    public GameObject notificationObject;
    public Text notificationText;
}
[System.Serializable]
public class StreakUI
{
    public Image streakBG;
    public Image electricityImage;
    public Text ballStreakText;
    public Text streakCounterText;
    public Text sliceStreakText;
    public Text highScoreText;
    public Material spriteStreakMat;
    public Material uiStreakMat;
}
[System.Serializable]
public class OverLayUI
{
    public Text coinsText;
}
[System.Serializable]
public class LevelUI
{
    public Slider progressSlider;
    public Text levelNameText;
    /// <summary>
    /// Life indicators; LevelManager turns one off per life lost.
    /// </summary>
    public GameObject[] lifeKnivesList;

    /// <summary>
    /// Shows or hides the progress slider, the level title and every life knife together; null
    /// entries in the knife array are skipped.
    /// </summary>
    public void EnableLevelUI(bool enable)
    {
        progressSlider.gameObject.SetActive(enable);
        levelNameText.gameObject.SetActive(enable);
        foreach(GameObject knife in lifeKnivesList)
        {
            if(knife!=null)
            {
                knife.SetActive(enable);
            }            
        }
    }
}

[System.Serializable]
public class PanelsUI
{  
    public Animator panelAnimator;
    public GameObject levelCompletePanel;
    public GameObject levelFailedPanel;
    public GameObject pausePanel;    
    public GameObject gameSpritesObject;
    public GameObject gameplayObjects;
    public GameObject mainMenuPanel;
    public GameObject noVideoAvailablePanel;    
    public GameObject revivePanel;
    public GameObject rateUsPanel;
    [Space(10)]
    public GameObject homeUI;
    [Space(10)]
    public GameObject gameplayUI;
    [Space(10)]
    public GameObject victoryParticles;
    [Space(10)]
    public GameObject rewardedButtonObject;
    [Space(10)]
    public GameObject coinButtonObject;
    [Space(10)]
    public Text levelNumberText;
    [Space(10)]
    public Text currentScoreText;
    [Space(10)]
    public Text maxScoreText;
    [Space(10)]
    public Text videoPanelText;
    [Space(10)]
    public Text revivePanelScoreText;
    [Space(10)]
    public Text rewardedHeaderText;
    [Space(10)]
    public Text rewardedPanelInfoText;
    [Space(10)]
    public Text levelCompleteScoreText;
    [Space(10)]
    public Text levelCompleteStageText;
}
[System.Serializable]
public class TestingUI
{
}
[System.Serializable]
public class BossFightUI
{
    public Image[] bossHealthImages;
    public GameObject bossFightBeforeBattleUI;
    public GameObject bossFightInBattleUI;   
    public Image playerFightImage;
    public Image bossFightImage;    
    public Text bossNameTextBeforeFight;
    public Text bossNameTextDuringFight;
    public Text bossCategoryText;
}
