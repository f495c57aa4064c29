/*
 * One entry in the knife selection list, holding a KnifeItemData. Clicking it raises
 * knifeButtonClickedEvent with itself and lights its outline, which DisableItem turns off again.
 * While enabled it listens for boss-discovery and high-score progress and, for a secret knife
 * whose unlocking requirement matches that kind of progress, raises secretKnifeUnlocked with its
 * ID once the value reaches the required amount. SetKnifeItemData must have run before those
 * events arrive, since the handlers read knifeData.
 */
using UnityEngine;
using UnityEngine.UI;
using KnnifeUnlockingRequirement = SecretKnifeUnlocker.KnnifeUnlockingRequirement;

public class KnifeItem : MonoBehaviour
{
    public string knifeName = "KnifeItem";
    public KnifeSelectionType knifeType;
    public bool isLocked;
    public bool isSelected;
    public int knifeID;

    public Image KnifeBG;
    public Image knifeImage;
    public Sprite knifeSprite;
    public Outline outline;

    [HideInInspector]
    public KnifeItemData knifeData;
    private EventMaster eventMaster;

    private void OnEnable()
    {
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();

        eventMaster.bossesDiscoveredEvent += BossesDiscovered;
        eventMaster.highScoreEvent += HighScoreReached;
        eventMaster.dailyRewardEvent += DailyRewardClaimed;
    }

    private void OnDisable()
    {
        eventMaster.bossesDiscoveredEvent -= BossesDiscovered;
        eventMaster.highScoreEvent -= HighScoreReached;
        eventMaster.dailyRewardEvent -= DailyRewardClaimed;
    }

    private void BossesDiscovered(int bossesDiscovered)
    {
        // Example: a secret knife needing 5 bosses raises the unlock event on a count of 5 or
        // more, and raises it again on every later event at or above that count.
        if(this.knifeData.KnifeType == KnifeSelectionType.SECRET)
        {
            if(knifeData.secretKnifeData.bossUnlockingRequirement == KnnifeUnlockingRequirement.BOSSES)
            {
                if(bossesDiscovered >= knifeData.secretKnifeData.requiredProgress)
                {
                    if(eventMaster.secretKnifeUnlocked != null)
                    {
                        eventMaster.secretKnifeUnlocked(knifeData.knifeID);
                    }
                }
            }
        }
    }

    private void HighScoreReached(int newHighScore)
    {
        if (this.knifeData.KnifeType == KnifeSelectionType.SECRET)
        {
            if (knifeData.secretKnifeData.bossUnlockingRequirement == KnnifeUnlockingRequirement.HIGHSCORE)
            {
                print("hs IS: " + newHighScore);
                if (newHighScore >= knifeData.secretKnifeData.requiredProgress)
                {
                    if (eventMaster.secretKnifeUnlocked != null)
                    {
                        eventMaster.secretKnifeUnlocked(knifeData.knifeID);
                    }
                }
            }
        }
    }

    private void DailyRewardClaimed(int dailyRewardClaimCount)
    {
    }

    public void KnifeButtonClicked()
    {
        eventMaster.knifeButtonClickedEvent(this);
        outline.enabled = true;
    }

    public void DisableItem()
    {
        outline.enabled = false;
    }

    /// <summary>
    /// Copies the data object's fields into this item's inspector-visible fields and keeps the data
    /// object itself as knifeData.
    /// </summary>
    public void SetKnifeItemData(KnifeItemData knifeItemData)
    {
        this.knifeData = knifeItemData;
        this.knifeID = knifeItemData.knifeID;
        this.knifeName = knifeItemData.knifeName;
        this.isLocked = knifeItemData.isLocked;
        this.isSelected = knifeItemData.isSelected;
        this.knifeType = knifeItemData.KnifeType;
        this.knifeSprite = knifeItemData.knifeSprite;
    }
}
