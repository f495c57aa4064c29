/*
 * Drives the knife shop screen from events. Once knife data is loaded, it creates one cell per
 * knife, rarity by rarity, and selects the first. Clicks on cells update a shared preview, coin
 * purchases run a timed roulette before drawing a locked knife, and secret unlocks arrive by ID.
 * currentItem and previousItem are shared by these paths: previousItem is the cell last shown, so
 * it can be disabled when another is chosen, and currentItem is the cell an unlock ends on. The
 * GameController-tagged object must carry an EventMaster before OnEnable runs, and PopulateView
 * must run before any click or unlock, since it creates the cell list they search.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Knife selection screen: it builds the cells per rarity, shows the selected knife, and unlocks a
/// random knife for coins or a secret knife by its ID. Every unlock is written to the saved knife data
/// and raises unlockKnifeEvent.
/// </summary>
public class KnifeSelection : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; a later instance leaves it pointing at the first.
    /// </summary>
    public static KnifeSelection instance;
    public Color unlockedColor = Color.white;
    public Color commonKnifeColor;
    public Color epicKnifeColor;
    public Color rareKnifeColor;
    public Color secretKnifeColor;
    [Space(20)]
    public KnifeItem KnifeItemPrefab;
    public Transform commonKnivesParent;
    public Transform epicKnivesParent;
    public Transform rareKnivesParent;
    public Transform secretKnivesParent;
    public Text knifeNameText;
    public Image knifeImage;
    public Image kinfeBGImage;
    public Sprite lockedSprite;
    public Button unlockKnifeButton;
    public int unlockKnifePrice = 250;
    [Space(10)]
    public GameObject unlockknifeUI;
    /// <summary>
    /// Roulette length in seconds; with the fixed 0.2-second step, 5 gives about 25 changes of the
    /// shown rarity before the draw.
    /// </summary>
    public float timeBeforeUnlocking = 5f;
    [Space(10)]
    public GameObject knifeUnlockedUI;
    /// <summary>
    /// Must hold at least one sprite, because the roulette indexes it at random on every tick.
    /// </summary>
    public List<Sprite> KnifeDummySprites;
    public Text unlockingKnifeText;
    public Image unlockingKnifeImage;

    /// <summary>
    /// Every cell created, in the order common, epic, rare, secret; filled by PopulateView and
    /// searched by ID in SetKnifeUnlocked.
    /// </summary>
    private List<KnifeItem> instantiatedKnives;
    private KnifeItem currentItem;
    /// <summary>
    /// The cell shown before the latest click, kept so it can be disabled when another cell is
    /// chosen.
    /// </summary>
    private KnifeItem previousItem;

    private EventMaster eventMaster;

    private void OnEnable()
    {
        // Subscribes on enable and unsubscribes on disable with the same handlers, so a disabled
        // screen ignores clicks, secret unlocks and data loads.
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
        eventMaster.knifeButtonClickedEvent += KnifeButtonClicked;
        eventMaster.secretKnifeUnlocked += UnlockKnifeByID;
        eventMaster.knifeDataLoadedEvent += PopulateView;
    }

    private void OnDisable()
    {
        eventMaster.knifeButtonClickedEvent -= KnifeButtonClicked;
        eventMaster.secretKnifeUnlocked -= UnlockKnifeByID;
        eventMaster.knifeDataLoadedEvent -= PopulateView;
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Runs when knife data is loaded. Selecting the first cell hands its data to the player's knife
    /// before a game can start.
    /// </summary>
    private void PopulateView()
    {
        // Index 0 is the first common knife, or the first of the next non-empty rarity; with no
        // knives at all the click below throws.
        instantiatedKnives = new List<KnifeItem>();

        PopulateKnivesView(KnifeContainer.instance.commonKnives, commonKnivesParent);
        PopulateKnivesView(KnifeContainer.instance.epicKnives, epicKnivesParent);
        PopulateKnivesView(KnifeContainer.instance.rareKnives, rareKnivesParent);
        PopulateKnivesView(KnifeContainer.instance.secretKnives, secretKnivesParent);

        instantiatedKnives[0].KnifeButtonClicked();
    }

    private void KnifeButtonClicked(KnifeItem clickedKnifeItem)
    {
        currentItem = clickedKnifeItem;

        // On the first click nothing is disabled, and clicking the same cell again disables
        // nothing either.
        if (previousItem == null)
        {
            previousItem = currentItem;
        }
        else if (previousItem != currentItem)
        {
            previousItem.DisableItem();
            previousItem = currentItem;
        }

        if (!clickedKnifeItem.knifeData.isLocked)
        {
            knifeNameText.text = currentItem.knifeName;
            knifeImage.sprite = currentItem.knifeSprite;
            knifeImage.color = unlockedColor;
        }
        else
        {
            // A locked secret knife shows its unlocking requirement in place of a name; other
            // locked knives show no name.
            if (clickedKnifeItem.knifeData.KnifeType == KnifeSelectionType.SECRET)
            {
                knifeNameText.text = clickedKnifeItem.knifeData.secretKnifeData.secretBossUnlockingReqText;
            }
            else
            {
                knifeNameText.text = string.Empty;
            }

            knifeImage.sprite = lockedSprite;
            knifeImage.color = GetKnifeColor(currentItem.knifeType);
        }

        kinfeBGImage.color = GetKnifeColor(currentItem.knifeType);
    }

    private Color GetKnifeColor(KnifeSelectionType knifeType)
    {
        switch (knifeType)
        {
            case KnifeSelectionType.COMMON:
                return commonKnifeColor;
            case KnifeSelectionType.EPIC:
                return epicKnifeColor;
            case KnifeSelectionType.RARE:
                return rareKnifeColor;
            case KnifeSelectionType.SECRET:
                return secretKnifeColor;
            default:
                // Reached only for a value outside the four rarities.
                return Color.black;
        }
    }

    private void PopulateKnivesView(List<KnifeItemData> kniveListToPopulate, Transform knivesParent)
    {
        for (int i = 0; i < kniveListToPopulate.Count; i++)
        {
            KnifeItem tempKnifeItem = Instantiate(KnifeItemPrefab, Vector3.zero, Quaternion.identity, knivesParent);
            // Keeps the cell's x and y but forces its local z to 0 inside the parent.
            tempKnifeItem.gameObject.transform.localPosition = new Vector3(tempKnifeItem.gameObject.transform.localPosition.x, tempKnifeItem.gameObject.transform.localPosition.y, 0f);
            tempKnifeItem.SetKnifeItemData(kniveListToPopulate[i]);
            UpdateKnifeImages(tempKnifeItem);
            instantiatedKnives.Add(tempKnifeItem);
        }
    }

    private void UpdateKnifeImages(KnifeItem knife)
    {
        // A locked cell keeps the prefab's sprite and is tinted with its rarity color; an unlocked
        // one shows its own sprite in unlockedColor.
        if (!knife.isLocked)
        {
            knife.knifeImage.sprite = knife.knifeSprite;
        }

        knife.knifeImage.color = !knife.isLocked ? unlockedColor : GetKnifeColor(knife.knifeType);
    }

    /// <summary>
    /// Takes the price and runs the roulette; with too few coins or no knife left locked nothing happens.
    /// </summary>
    public void UnlockKnife()
    {
        // Both checks come before any change, so a refused purchase costs nothing and opens no UI.
        if (PlayerPrefManager.Coins < unlockKnifePrice || KnifeContainer.instance.GetAllLockedKnives().Count == 0)
        {
            return;
        }

        PlayerPrefManager.Coins -= unlockKnifePrice;
        EconomyManager.instance.UpdateCoinsText();

        unlockknifeUI.gameObject.SetActive(true);
        StartCoroutine(UnlockRandomKnifeRoutine(timeBeforeUnlocking));
    }

    IEnumerator UnlockRandomKnifeRoutine(float unlockingTime)
    {
        float elapsedTime = 0f;
        while (elapsedTime < unlockingTime)
        {
            // Time is counted by the fixed step rather than measured, so the loop length depends
            // only on unlockingTime: 5 seconds at 0.2 gives about 25 steps.
            elapsedTime += 0.2f;
            // Random.Range with ints excludes the upper bound 3, so the roulette only shows
            // COMMON, EPIC or RARE, never SECRET.
            SwitchTextAndImages(Random.Range(0, 3));
            yield return new WaitForSeconds(0.2f);
        }

        // GetRandomLockedKnife also unlocks the drawn knife in the saved data.
        KnifeItemData unlockedKnife = KnifeContainer.instance.GetRandomLockedKnife();
        unlockingKnifeText.text = unlockedKnife.knifeName;
        unlockingKnifeImage.sprite = unlockedKnife.knifeSprite;
        unlockingKnifeText.color = GetKnifeColor(unlockedKnife.KnifeType);
        unlockingKnifeImage.color = GetKnifeColor(unlockedKnife.KnifeType);

        // Marks the drawn data unlocked and selected and points currentItem at its cell, which
        // UseKnife later selects.
        SetKnifeUnlocked(unlockedKnife);

        knifeUnlockedUI.SetActive(true);

        eventMaster.unlockKnifeEvent?.Invoke();
    }

    /// <summary>
    /// Unlocks a locked knife by ID (a secret knife's requirement, or the boss shop's reward), saves
    /// it, and selects its cell. A knife already unlocked is left as it is.
    /// </summary>
    public void UnlockKnifeByID(int id)
    {
        KnifeItemData tempKnifeData = KnifeContainer.instance.GetKnifeByID(id);
        if (tempKnifeData == null || !tempKnifeData.isLocked)
        {
            return;
        }

        KnifeContainer.instance.knifePersistentData.UnlockItem(tempKnifeData);
        SetKnifeUnlocked(tempKnifeData);
        // currentItem is now the unlocked knife's cell, so this selects it in the preview and
        // disables the cell shown before.
        currentItem.KnifeButtonClicked();

        eventMaster.unlockKnifeEvent?.Invoke();
    }

    private void SetKnifeUnlocked(KnifeItemData knifeData)
    {
        // These flags are set on the data object passed in, which the matching cell then reads
        // through SetKnifeItemData.
        knifeData.isLocked = false;
        knifeData.isSelected = true;
        foreach (KnifeItem knife in instantiatedKnives)
        {
            if (knife.knifeID == knifeData.knifeID)
            {
                currentItem = knife;
            }
        }
        currentItem.SetKnifeItemData(knifeData);
        UpdateKnifeImages(currentItem);
    }

    public void UseKnife()
    {
        // Closes the roulette and selects the cell that SetKnifeUnlocked left in currentItem, then
        // refreshes its image to the unlocked look.
        unlockknifeUI.SetActive(false);
        currentItem.KnifeButtonClicked();
        UpdateKnifeImages(currentItem);
    }

    private void SwitchTextAndImages(int index)
    {
        switch (index)
        {
            case 0:
                unlockingKnifeText.text = "COMMON";
                break;
            case 1:
                unlockingKnifeText.text = "EPIC";
                break;
            case 2:
                unlockingKnifeText.text = "RARE";
                break;
            default:
                break;
        }

        unlockingKnifeImage.sprite = KnifeDummySprites[Random.Range(0, KnifeDummySprites.Count)];
        // The cast relies on the enum order COMMON, EPIC, RARE matching indexes 0, 1, 2, so the
        // color matches the label: index 1 gives EPIC text in epicKnifeColor.
        unlockingKnifeText.color = GetKnifeColor((KnifeSelectionType)index);
        unlockingKnifeImage.color = GetKnifeColor((KnifeSelectionType)index);
    }
}
