/*
 * Shows one boss on the selection screen and watches game progress to unlock it when it is a
 * secret boss. SetBossItemData copies the boss's data into the public fields that BossSelection
 * reads. While enabled, the item listens to EventMaster progress events. When the boss is secret
 * and its unlocking requirement matches the event, it raises secretBossUnlocked with the ball ID;
 * count-based requirements first wait for the reported count to reach requiredProgress. Clicking
 * raises bossButtonClickedEvent with the item itself, and DisableItem hides the outline again when
 * another item is picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossItem : MonoBehaviour
{
    public BossSelectionType knifeType;
    public bool isLocked;
    public bool isSelected;
    public int knifeID;
    public string knifeName = "KnifeItem";
    public Image KnifeBG;
    public Image knifeImage;
    public Sprite knifeSprite;
    public Outline outline;
    [HideInInspector]
    public BossItemData knifeData;

    private EventMaster eventMaster;

    private void OnEnable()
    {
        // The EventMaster is looked up on the object with the game-controller tag at each enable.
        // OnDisable removes the same handlers from this reference, so each subscription is undone
        // while the item is inactive.
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
        //subscribe to events
        eventMaster.playedWithEpicPirateKnifeEvent += PlayedWithEpicKnife; //tıkla
        eventMaster.unlockKnifeEvent += KnifeUnlocked; //unlock anahtarı
        eventMaster.completeTrophiesEvent += TrophiesCompleted;
        eventMaster.gamePlayedEvent += GamePlayed; //oyun sayısı
        eventMaster.defeatedBossCountEvent += BossDefeated;
        eventMaster.highScoreEvent += HighScoreReached; //skor
        eventMaster.dailyRewardEvent += DailyRewardClaimed; //daily reward
    }

    private void OnDisable()
    {
        //unsubscribe to events
        eventMaster.playedWithEpicPirateKnifeEvent -= PlayedWithEpicKnife;
        eventMaster.unlockKnifeEvent -= KnifeUnlocked;
        eventMaster.completeTrophiesEvent -= TrophiesCompleted;
        eventMaster.gamePlayedEvent -= GamePlayed;
        eventMaster.defeatedBossCountEvent -= BossDefeated;
        eventMaster.highScoreEvent -= HighScoreReached;
        eventMaster.dailyRewardEvent -= DailyRewardClaimed;
    }

    /// <summary>
    /// A secret boss with the CLICK requirement needs no count. The first epic-knife event fills
    /// its progress to the required value and announces the unlock.
    /// </summary>
    private void PlayedWithEpicKnife()
    {
        if (knifeData.bossType == BossSelectionType.SECRET)
        {
            if (knifeData.secretBossData.bossUnlockingRequirement == BossUnlockingRequirement.CLICK)
            {
                knifeData.secretBossData.unlockingProgress = knifeData.secretBossData.requiredProgress;
                eventMaster.secretBossUnlocked?.Invoke(knifeData.ballSpecificData.ballID);
            }
        }
    }

    /// <summary>
    /// Same immediate unlock as PlayedWithEpicKnife, but for the UNLOCKKNIVES requirement on any
    /// knife-unlock event.
    /// </summary>
    private void KnifeUnlocked()
    {
        if (knifeData.bossType == BossSelectionType.SECRET)
        {
            if (knifeData.secretBossData.bossUnlockingRequirement == BossUnlockingRequirement.UNLOCKKNIVES)
            {
                knifeData.secretBossData.unlockingProgress = knifeData.secretBossData.requiredProgress;
                eventMaster.secretBossUnlocked?.Invoke(knifeData.ballSpecificData.ballID);
            }
        }
    }

    /// <summary>
    /// Threshold check: with requiredProgress 5, a reported trophy total of 5 or more raises
    /// secretBossUnlocked, and 4 does nothing. The event can fire again on every later report while
    /// the item stays subscribed.
    /// </summary>
    private void TrophiesCompleted(int completedTrophiesCount)
    {
        if (knifeData.bossType == BossSelectionType.SECRET)
        {
            if (knifeData.secretBossData.bossUnlockingRequirement == BossUnlockingRequirement.COMPLETETROPHIES)
            {
                if (completedTrophiesCount >= knifeData.secretBossData.requiredProgress)
                {
                    eventMaster.secretBossUnlocked?.Invoke(knifeData.ballSpecificData.ballID);
                }
            }
        }
    }

    /// <summary>
    /// Same threshold rule as TrophiesCompleted, compared against the number of games played.
    /// </summary>
    private void GamePlayed(int gamePlayedCount)
    {
        if (knifeData.bossType == BossSelectionType.SECRET)
        {
            if (knifeData.secretBossData.bossUnlockingRequirement == BossUnlockingRequirement.PLAYGAMES)
            {
                if (gamePlayedCount >= knifeData.secretBossData.requiredProgress)
                {
                    eventMaster.secretBossUnlocked?.Invoke(knifeData.ballSpecificData.ballID);
                }
            }
        }
    }

    /// <summary>
    /// Same threshold rule, compared against the count of defeated bosses.
    /// </summary>
    private void BossDefeated(int defeatedBossCount)
    {
        if (knifeData.bossType == BossSelectionType.SECRET)
        {
            if (knifeData.secretBossData.bossUnlockingRequirement == BossUnlockingRequirement.DEFEATBOSS)
            {
                if (defeatedBossCount >= knifeData.secretBossData.requiredProgress)
                {
                    eventMaster.secretBossUnlocked?.Invoke(knifeData.ballSpecificData.ballID);
                }
            }
        }
    }

    /// <summary>
    /// Same threshold rule, compared against the new high score.
    /// </summary>
    private void HighScoreReached(int newHighScore)
    {
        if (knifeData.bossType == BossSelectionType.SECRET)
        {
            if (knifeData.secretBossData.bossUnlockingRequirement == BossUnlockingRequirement.HIGHSCORE)
            {
                print("hs IS: " + newHighScore);
                if (newHighScore >= knifeData.secretBossData.requiredProgress)
                {
                    eventMaster.secretBossUnlocked?.Invoke(knifeData.ballSpecificData.ballID);
                }
            }
        }
    }

    private void DailyRewardClaimed(int dailyRewardClaimCount)
    {

    }

    /// <summary>
    /// BossSelection handles the event by updating the preview and hiding the previous item's
    /// outline. This item's outline is then turned on.
    /// </summary>
    public void BossButtonClicked()
    {
        eventMaster.bossButtonClickedEvent?.Invoke(this);
        outline.enabled = true;
    }

    public void DisableItem()
    {
        outline.enabled = false;
    }

    /// <summary>
    /// BossSelection finds items by knifeID and reads isLocked, knifeType and knifeSprite, so this
    /// has to be called again whenever the boss data changes.
    /// </summary>
    public void SetBossItemData(BossItemData bossItemData)
    {
        knifeData = bossItemData;
        knifeID = bossItemData.ballSpecificData.ballID;
        knifeName = bossItemData.ballSpecificData.ballName;
        isLocked = bossItemData.ballSpecificData.isLocked;
        isSelected = bossItemData.ballSpecificData.isSelected;
        knifeType = bossItemData.bossType;
        knifeSprite = bossItemData.ballSpecificData.fullBallSprite;
    }
}
