/*
 * Builds and drives the boss selection screen. When bossDataLoadedEvent fires, PopulateView reads
 * the rarity lists from BossContainer, spawns one BossItem per boss under that rarity's parent,
 * and selects the first item. Clicks come back through bossButtonClickedEvent and set the preview
 * name, health icons, sprite and colours. A boss can be unlocked by a paid random roulette, by a
 * secret-boss event from a BossItem, or by defeating it in play; each path updates the data, the
 * matching item and the claim counter. That counter lets the player claim the secret knives in
 * list order, one for every 8 unlocked bosses.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossSelection : MonoBehaviour
{
    /// <summary>
    /// Awake sets this only when it is still null, so it keeps pointing at the first instance.
    /// </summary>
    public static BossSelection instance;
    public bool spawnSecretBosses;
    public Color unlockedColor = Color.white;
    public Color commonKnifeColor;
    public Color epicKnifeColor;
    public Color rareKnifeColor;
    public Color secretKnifeColor;
    [Space(20)]
    public BossItem BossItemPrefab;
    public Transform commonKnivesParent;
    public Transform epicKnivesParent;
    public Transform rareKnivesParent;
    public Transform secretKnivesParent;
    public Text knifeNameText;
    public Image knifeImage;
    public Image kinfeBGImage;
    public Sprite lockedSprite;
    public Button unlockKnifeButton;
    /// <summary>
    /// Normally holds the container's unlocked total; ClaimReward sets it to 0 for the counter
    /// text.
    /// </summary>
    private int unlockedBosses;
    [Space(10)]
    public GameObject unlockknifeUI;
    public float timeBeforeUnlocking = 5f;
    [Space(10)]
    public GameObject knifeUnlockedUI;
    public List<Sprite> KnifeDummySprites;
    public Text unlockingKnifeText;
    public Image unlockingKnifeImage;
    [Space(10)]
    public GameObject[] bossHealthImages;


    //Social Button Vars
    public List<KnifeItemData> secretKnifesToUnlock;
    public Image currentKnifeToUnlockImage;
    public GameObject claimRewardUI;
    public Button claimRewardButton;
    public Image notificationImage;
    public Text bossKilledText;
    /// <summary>
    /// Number of unlocked bosses needed for each secret-knife reward.
    /// </summary>
    private int unlockRequiredToClaim = 8;
    /// <summary>
    /// Index into secretKnifesToUnlock of the next knife to claim, which is also the number of
    /// rewards already claimed.
    /// </summary>
    private int currentKnifeToUnlockIndex;
    private DOTweenAnimation claimButtonTween;

    private List<BossItemData> commonBosses;
    private List<BossItemData> epicBosses;
    private List<BossItemData> rareBosses;
    private List<BossItemData> secretBosses;
    /// <summary>
    /// Every spawned item, in common, epic, rare, then secret order. The unlock paths search it by
    /// knifeID.
    /// </summary>
    private List<BossItem> instantiatedBosses;
    private BossItem currentItem;
    /// <summary>
    /// The item whose outline was last shown, so a later click can hide it.
    /// </summary>
    private BossItem previousItem;

    private EventMaster eventMaster;


    private void OnEnable()
    {
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
        eventMaster.bossButtonClickedEvent += BossButtonClicked;
        eventMaster.secretBossUnlocked += UnlockSecretBossByID;
        eventMaster.bossDefeatedEvent += UnlockNormalBossByName;
        eventMaster.bossDataLoadedEvent += PopulateView;
    }

    private void OnDisable()
    {
        eventMaster.bossButtonClickedEvent -= BossButtonClicked;
        eventMaster.secretBossUnlocked -= UnlockSecretBossByID;
        eventMaster.bossDefeatedEvent -= UnlockNormalBossByName;
        eventMaster.bossDataLoadedEvent -= PopulateView;
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // The claim button needs a DOTweenAnimation; playing or pausing it marks whether a reward
        // is waiting.
        claimButtonTween = claimRewardButton.GetComponent<DOTweenAnimation>();
    }


    private void PopulateView()
    {
        unlockedBosses = BossContainer.instance.GetAllUnlockedBossesCount();
        secretKnifesToUnlock = KnifeContainer.instance.GetAllKnivesByType(KnifeSelectionType.SECRET);
        // Shows the knife at the current claim index, so the secret-knife list has to be non-empty
        // here.
        currentKnifeToUnlockImage.sprite = secretKnifesToUnlock[currentKnifeToUnlockIndex].knifeSprite;
        // The starting counter shows the raw unlocked total, while UpdateUnlockedBosses later
        // leaves out the bosses of the rewards already claimed.
        bossKilledText.text = unlockedBosses.ToString() + "/" + unlockRequiredToClaim.ToString();

        // A new list on each load, so repeated loads do not keep searching items from an earlier
        // build.
        instantiatedBosses = new List<BossItem>();
        commonBosses = BossContainer.instance.commonBoss;
        epicBosses = BossContainer.instance.epicBoss;
        rareBosses = BossContainer.instance.rareBoss;
        secretBosses = BossContainer.instance.secretBoss;

        PopulateBossesView(commonBosses, commonKnivesParent);
        PopulateBossesView(epicBosses, epicKnivesParent);
        PopulateBossesView(rareBosses, rareKnivesParent);

        if (spawnSecretBosses)
        {
            PopulateBossesView(secretBosses, secretKnivesParent);
        }
        else
        {
            // Hides the parent of the secret container, not just the container, when secret bosses
            // are not spawned.
            secretKnivesParent.parent.gameObject.SetActive(false);
        }

        // Selects the first spawned item, which is the first common boss when that list has any,
        // so the preview is filled at once.
        instantiatedBosses[0].BossButtonClicked();
    }

    private void BossButtonClicked(BossItem clickedBossItem)
    {
        currentItem = clickedBossItem;

        //if previous is not assigned, assign it here.
        if (previousItem == null)
        {
            // On the first click there is no earlier outline to hide.
            previousItem = currentItem;
        }
        //if the previous is not null and the current is not equal to previous, then previous disable and assign it.
        else if (previousItem != null && previousItem != currentItem)
        {
            previousItem.DisableItem();
            previousItem = currentItem;
        }

        //if item is not locked
        if (!clickedBossItem.knifeData.ballSpecificData.isLocked)
        {
            knifeNameText.text = currentItem.knifeName;

            // One icon per health point: healthCount 3 with five icons turns on icons 0 to 2 and
            // hides 3 and 4.
            for (int i = 0; i < bossHealthImages.Length; i++)
            {
                bossHealthImages[i].SetActive(i < currentItem.knifeData.ballSpecificData.healthCount);
            }

            knifeImage.sprite = currentItem.knifeSprite;
            knifeImage.color = unlockedColor;
        }
        else //if item is locked
        {
            if (clickedBossItem.knifeData.bossType == BossSelectionType.SECRET)
            {
                knifeNameText.text = clickedBossItem.knifeData.secretBossData.secretBossUnlockingReqText;
            }
            else
            {
                knifeNameText.text = string.Empty;
            }

            for (int i = 0; i < bossHealthImages.Length; i++)
            {
                bossHealthImages[i].SetActive(false);
            }

            // Locked bosses show lockedSprite tinted with the rarity colour below. Black stays
            // only for a type outside the four cases.
            knifeImage.color = Color.black;
            knifeImage.sprite = lockedSprite;

            switch (currentItem.knifeType)
            {
                case BossSelectionType.COMMON:
                    knifeImage.color = commonKnifeColor;
                    break;
                case BossSelectionType.EPIC:
                    knifeImage.color = epicKnifeColor;
                    break;
                case BossSelectionType.RARE:
                    knifeImage.color = rareKnifeColor;
                    break;
                case BossSelectionType.SECRET:
                    knifeImage.color = secretKnifeColor;
                    break;
                default:
                    break;
            }
        }

        // The background takes the rarity colour whether or not the boss is locked.
        switch (currentItem.knifeType) //sınıfın renkleri
        {
            case BossSelectionType.COMMON:
                kinfeBGImage.color = commonKnifeColor;
                break;
            case BossSelectionType.EPIC:
                kinfeBGImage.color = epicKnifeColor;
                break;
            case BossSelectionType.RARE:
                kinfeBGImage.color = rareKnifeColor;
                break;
            case BossSelectionType.SECRET:
                kinfeBGImage.color = secretKnifeColor;
                break;
            default:
                break;
        }
    }

    private void PopulateBossesView(List<BossItemData> bossListToPopulate, Transform bossesParent)
    {
        for (int i = 0; i < bossListToPopulate.Count; i++)
        {
            BossItem tempBossItem = Instantiate(BossItemPrefab, Vector3.zero, Quaternion.identity, bossesParent);
            // Keeps the spawned item's x and y but sets local z to 0, so it lies on the parent's
            // plane.
            tempBossItem.gameObject.transform.localPosition = new Vector3(tempBossItem.gameObject.transform.localPosition.x, tempBossItem.gameObject.transform.localPosition.y, 0f);
            tempBossItem.SetBossItemData(bossListToPopulate[i]);
            UpdateBossImages(tempBossItem);
            instantiatedBosses.Add(tempBossItem);
        }

    }

    /// <summary>
    /// Unlocked items get the full sprite and unlockedColor. Locked items keep the prefab sprite
    /// and get the rarity tint. The preview knifeImage is recoloured the same way, so after
    /// population it holds the last item's colour until PopulateView's click replaces it.
    /// </summary>
    private void UpdateBossImages(BossItem boss)
    {
        if (!boss.isLocked)
        {
            boss.knifeImage.sprite = boss.knifeData.ballSpecificData.fullBallSprite;
        }

        switch (boss.knifeType)
        {
            case BossSelectionType.COMMON:
                knifeImage.color = !boss.isLocked ? unlockedColor : commonKnifeColor;
                boss.knifeImage.color = !boss.isLocked ? unlockedColor : commonKnifeColor;
                break;
            case BossSelectionType.EPIC:
                knifeImage.color = !boss.isLocked ? unlockedColor : epicKnifeColor;
                boss.knifeImage.color = !boss.isLocked ? unlockedColor : epicKnifeColor;
                break;
            case BossSelectionType.RARE:
                knifeImage.color = !boss.isLocked ? unlockedColor : rareKnifeColor;
                boss.knifeImage.color = !boss.isLocked ? unlockedColor : rareKnifeColor;
                break;
            case BossSelectionType.SECRET:
                knifeImage.color = !boss.isLocked ? unlockedColor : secretKnifeColor;
                boss.knifeImage.color = !boss.isLocked ? unlockedColor : secretKnifeColor;
                break;
            default:
                break;
        }
    }


    public void UnlockKnife()
    {
        // The unlock roulette starts only when a boss is left locked and the 500 coins are paid.
        if (PlayerPrefManager.Coins >= 500 && BossContainer.instance.GetAllLockedBossesCount() > 0)
        {
            PlayerPrefManager.Coins -= 500;
            EconomyManager.instance.UpdateCoinsText();
        }
        else return;

        // Shows the roulette panel; the coroutine then picks and unlocks the boss.
        unlockknifeUI.gameObject.SetActive(true);
        StartCoroutine(UnlockRandomBossRoutine(timeBeforeUnlocking));
    }

    /// <summary>
    /// Every 0.2 s of scaled time the panel shows a random rarity label and dummy sprite until
    /// unlockingTime has passed; 5 s gives about 25 flips. It then asks BossContainer for a random
    /// boss and unlocks it.
    /// </summary>
    IEnumerator UnlockRandomBossRoutine(float unlockingTime)
    {
        float elapsedTime = 0f;
        while (elapsedTime < unlockingTime)
        {
            elapsedTime += 0.2f;
            // Random.Range with int arguments leaves out the upper bound, so this yields 0, 1 or
            // 2, matching the three cases of SwitchTextAndImages.
            SwitchTextAndImages(Random.Range(0, 3));
            yield return new WaitForSeconds(0.2f);
        }

        BossItemData unlockedBoss = BossContainer.instance.GetRandomBoss();
        unlockingKnifeText.text = unlockedBoss.ballSpecificData.ballName;
        unlockingKnifeImage.sprite = unlockedBoss.ballSpecificData.fullBallSprite;

        // A secret boss matches no case and keeps the colours left by the last flip.
        switch (unlockedBoss.bossType)
        {
            case BossSelectionType.COMMON:
                unlockingKnifeText.color = commonKnifeColor;
                unlockingKnifeImage.color = commonKnifeColor;
                break;
            case BossSelectionType.EPIC:
                unlockingKnifeText.color = epicKnifeColor;
                unlockingKnifeImage.color = epicKnifeColor;
                break;
            case BossSelectionType.RARE:
                unlockingKnifeText.color = rareKnifeColor;
                unlockingKnifeImage.color = rareKnifeColor;
                break;
            default:
                break;
        }
        unlockedBoss.ballSpecificData.isLocked = false;
        unlockedBoss.ballSpecificData.isSelected = true;
        // Finds the spawned item with the same ID. If several match, the last one wins; if none
        // matches, currentItem stays the previously clicked item.
        foreach (BossItem boss in instantiatedBosses)
        {
            if (boss.knifeID == unlockedBoss.ballSpecificData.ballID)
            {
                currentItem = boss;
            }
        }
        currentItem.isLocked = false;
        currentItem.isSelected = true;
        // Copying the updated data back into the item refreshes its public fields, including
        // isLocked, from the now-unlocked record.
        currentItem.SetBossItemData(unlockedBoss);
        BossContainer.instance.UnlockBoss(unlockedBoss);
        // Unlocking happens before this call, so the recount includes the new boss and may enable
        // the claim button.
        UpdateUnlockedBosses();

        // The item is not reselected here. UseKnife does that when the player confirms.
        knifeUnlockedUI.SetActive(true);

        eventMaster.unlockBossEvent?.Invoke();
    }


    /// <summary>
    /// Handles secretBossUnlocked from a BossItem. It unlocks the boss in the same steps as the
    /// roulette but also selects the item and refreshes its image right away, without the roulette
    /// panel.
    /// </summary>
    public void UnlockSecretBossByID(int id)
    {
        BossItemData tempBossData = BossContainer.instance.GetBossByID(id);
        switch (tempBossData.bossType)
        {
            case BossSelectionType.COMMON:
                unlockingKnifeText.color = commonKnifeColor;
                unlockingKnifeImage.color = commonKnifeColor;
                break;
            case BossSelectionType.EPIC:
                unlockingKnifeText.color = epicKnifeColor;
                unlockingKnifeImage.color = epicKnifeColor;
                break;
            case BossSelectionType.RARE:
                unlockingKnifeText.color = rareKnifeColor;
                unlockingKnifeImage.color = rareKnifeColor;
                break;
            default:
                break;
        }

        tempBossData.ballSpecificData.isLocked = false;
        tempBossData.ballSpecificData.isSelected = true;
        foreach (BossItem boss in instantiatedBosses)
        {
            if (boss.knifeID == tempBossData.ballSpecificData.ballID)
            {
                currentItem = boss;
            }
        }
        currentItem.isLocked = false;
        currentItem.isSelected = true;
        currentItem.SetBossItemData(tempBossData);
        BossContainer.instance.UnlockBoss(tempBossData);
        // Going through the item raises bossButtonClickedEvent, so the preview switches to the
        // newly unlocked boss and the previous outline is hidden.
        currentItem.BossButtonClicked();
        UpdateBossImages(currentItem);
        UpdateUnlockedBosses();
    }

    /// <summary>
    /// Handles bossDefeatedEvent. The boss is looked up by the ballID of the BossBall component on
    /// the defeated object, which must therefore carry that component.
    /// </summary>
    public void UnlockNormalBossByName(GameObject bossBall)
    {
        BossItemData tempBossData = BossContainer.instance.GetBossByID(bossBall.GetComponent<BossBall>().ballID);
        switch (tempBossData.bossType)
        {
            case BossSelectionType.COMMON:
                unlockingKnifeText.color = commonKnifeColor;
                unlockingKnifeImage.color = commonKnifeColor;
                break;
            case BossSelectionType.EPIC:
                unlockingKnifeText.color = epicKnifeColor;
                unlockingKnifeImage.color = epicKnifeColor;
                break;
            case BossSelectionType.RARE:
                unlockingKnifeText.color = rareKnifeColor;
                unlockingKnifeImage.color = rareKnifeColor;
                break;
            default:
                break;
        }

        tempBossData.ballSpecificData.isLocked = false;
        tempBossData.ballSpecificData.isSelected = true;
        foreach (BossItem boss in instantiatedBosses)
        {
            if (boss.knifeID == tempBossData.ballSpecificData.ballID)
            {
                currentItem = boss;
            }
        }
        currentItem.isLocked = false;
        currentItem.isSelected = true;
        currentItem.SetBossItemData(tempBossData);
        currentItem.BossButtonClicked();
        UpdateBossImages(currentItem);
        UpdateUnlockedBosses();
        // The saved boss data is told of the unlock too.
        BossContainer.instance.UnlockBoss(currentItem.knifeData);
    }

    /// <summary>
    /// Closes the roulette panel and selects the item the roulette just set as currentItem.
    /// </summary>
    public void UseKnife()
    {
        unlockknifeUI.SetActive(false);
        currentItem.BossButtonClicked();
        UpdateBossImages(currentItem);
    }

    /// <summary>
    /// Adds a flat 50 coins through EconomyManager.
    /// </summary>
    public void WatchVideoToGetCoins()
    {
        EconomyManager.instance.AddToCoins(50);
    }

    /// <summary>
    /// Index 0, 1 or 2 selects the common, epic or rare label, colour and a random dummy sprite;
    /// any other value leaves the panel unchanged.
    /// </summary>
    private void SwitchTextAndImages(int index)
    {
        switch (index)
        {
            case 0:
                unlockingKnifeText.text = "COMMON";
                unlockingKnifeImage.sprite = KnifeDummySprites[Random.Range(0, KnifeDummySprites.Count)];
                unlockingKnifeText.color = commonKnifeColor;
                unlockingKnifeImage.color = commonKnifeColor;
                break;
            case 1:
                unlockingKnifeText.text = "EPIC";
                unlockingKnifeImage.sprite = KnifeDummySprites[Random.Range(0, KnifeDummySprites.Count)];
                unlockingKnifeText.color = epicKnifeColor;
                unlockingKnifeImage.color = epicKnifeColor;
                break;
            case 2:
                unlockingKnifeText.text = "RARE";
                unlockingKnifeImage.sprite = KnifeDummySprites[Random.Range(0, KnifeDummySprites.Count)];
                unlockingKnifeText.color = rareKnifeColor;
                unlockingKnifeImage.color = rareKnifeColor;
                break;
            default:
                break;
        }
    }


    //Social Button Functions

    private void UpdateUnlockedBosses()
    {
        // Reads the total from BossContainer each time rather than counting locally, so every
        // unlock path gets the same number.
        unlockedBosses = BossContainer.instance.GetAllUnlockedBossesCount();

        print("UB" + unlockedBosses);
        // The reward unlocks once the total reaches 8 for each reward, claimed ones included. For
        // example, at index 1 a total of 16 or more.
        if (unlockedBosses / (currentKnifeToUnlockIndex + 1) >= unlockRequiredToClaim)
        {
            claimRewardButton.interactable = true;
            claimButtonTween.DOPlay();
            notificationImage.gameObject.SetActive(true);
        }

        // Listeners get the raw unlocked total, not the count since the last claim shown on screen.
        eventMaster.bossesDiscoveredEvent?.Invoke(unlockedBosses);
        // The counter shows unlocks past the claimed rewards: 19 unlocked with 2 rewards claimed
        // shows 3/8.
        bossKilledText.text = (unlockedBosses - currentKnifeToUnlockIndex * unlockRequiredToClaim).ToString() + "/" + unlockRequiredToClaim.ToString();
    }

    public void UnlockRandomBosses(int bossCountToUnlock)
    {
        // This local list hides the unlockedBosses field inside the method; it is only used to log
        // each boss's name and lock flag.
        List<BossItemData> unlockedBosses = BossContainer.instance.UnlockAndGetBosses(bossCountToUnlock);

        foreach (BossItemData bossData in unlockedBosses)
        {
            print(bossData.ballSpecificData.ballName + "Unlocked: " + bossData.ballSpecificData.isLocked);
        }

        UpdateUnlockedBosses();
    }

    public void ClaimReward()
    {
        claimRewardButton.interactable = false;
        claimButtonTween.DOPause();
        notificationImage.gameObject.SetActive(false);

        // The index moves on first, so the check the unlock sets off waits for the next reward's total.
        KnifeSelection.instance.UnlockKnifeByID(secretKnifesToUnlock[currentKnifeToUnlockIndex++].knifeID);
        // Only the displayed counter resets. The next check reads the container total again.
        unlockedBosses = 0;
        bossKilledText.text = unlockedBosses.ToString() + "/" + unlockRequiredToClaim.ToString();

        // After the last knife is claimed, the claim UI and button are hidden, so the index is not
        // used again to read the list.
        if (currentKnifeToUnlockIndex == secretKnifesToUnlock.Count)
        {
            claimRewardUI.SetActive(false);
            claimRewardButton.gameObject.SetActive(false);
        }
        else
            currentKnifeToUnlockImage.sprite = secretKnifesToUnlock[currentKnifeToUnlockIndex].knifeSprite;
    }
}
