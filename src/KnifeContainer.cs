/*
 * Keeps the knife catalogue in four rarity lists, with a dictionary by knifeID that holds the same
 * KnifeItemData objects, and persists lock and selection flags through SaveGame. Awake sets the
 * instance and caches list sizes, OnEnable finds the EventMaster, and Start fills the dictionary.
 * ID lookups and locked queries made before Start therefore see an empty dictionary. Flags sit
 * directly on KnifeItemData, and LoadData copies the saved flags onto the catalogue by position
 * before firing the knife loaded event. Secret knives are always indexed, saved and loaded.
 */
using BayatGames.SaveGamePro;
using System.Collections.Generic;
using UnityEngine;

public class KnifeContainer : MonoBehaviour
{
    public KnifeSerializableData knifePersistentData;
    public static KnifeContainer instance;
    [Space(20)]
    public List<KnifeItemData> commonKnives;
    [Space(20)]
    public List<KnifeItemData> epicKnives;
    [Space(20)]
    public List<KnifeItemData> rareKnives;

    [Space(20)]
    public List<KnifeItemData> secretKnives;

    public Dictionary<int, KnifeItemData> KnifeItemDatasDictionary;
    [HideInInspector] public int totalCommonKnivesCount = 0;
    [HideInInspector] public int totalepicKnivesCount = 0;
    [HideInInspector] public int totalrareKnivesCount =0;
    [HideInInspector] public int totalsecretKnivesCount = 0;
    EventMaster eventMaster;
    /// <summary>
    /// Returns non-secret knives with isLocked true, in dictionary enumeration order.
    /// </summary>
    public List<KnifeItemData> GetAllLockedKnives()
    {
        List<KnifeItemData> lockedKnives = new List<KnifeItemData>();
        foreach (KeyValuePair<int, KnifeItemData> customKnifeObj in KnifeItemDatasDictionary)
        {

            if (customKnifeObj.Value.isLocked && customKnifeObj.Value.KnifeType != KnifeSelectionType.SECRET)
            {
                lockedKnives.Add(customKnifeObj.Value);
            }
        }

        return lockedKnives;
    }
    /// <summary>
    /// Marks a random locked non-secret knife unlocked in the persistent data only; its isLocked
    /// field stays true until reload. KnifeSelection.UnlockKnife draws only while one is left.
    /// </summary>
    public KnifeItemData GetRandomLockedKnife()
    {
        List<KnifeItemData> lockedKnives = new List<KnifeItemData>();
        KnifeItemData selectedCustomObj = null;



        foreach (KeyValuePair<int, KnifeItemData> customKnifeObj in KnifeItemDatasDictionary)
        {
            if (customKnifeObj.Value.isLocked && customKnifeObj.Value.KnifeType != KnifeSelectionType.SECRET)
            {
                lockedKnives.Add(customKnifeObj.Value);
            }
        }

        // With no locked non-secret knife, the list is empty, the index is 0, and the indexing
        // below throws.
        int randomIndex = UnityEngine.Random.Range(0, lockedKnives.Count);
        selectedCustomObj = lockedKnives[randomIndex];
        knifePersistentData.UnlockItem(lockedKnives[randomIndex]);
        return selectedCustomObj;
    }
    /// <summary>
    /// Returns the field's own list, not a copy; an unmatched value returns null.
    /// </summary>
    public List<KnifeItemData> GetAllKnivesByType(KnifeSelectionType knifeType)
    {
        switch (knifeType)
        {
            case KnifeSelectionType.COMMON:
                return commonKnives;
            case KnifeSelectionType.EPIC:
                return epicKnives;
            case KnifeSelectionType.RARE:
                return rareKnives;
            case KnifeSelectionType.SECRET:
                return secretKnives;
            default:
                break;
        }

        return null;
    }
    /// <summary>
    /// Uses the same single-index draw as the boss version: if the entry at the drawn index is
    /// unlocked, the result is null. The counts come from Awake and reflect the list sizes at that
    /// time.
    /// </summary>
    public KnifeItemData GetRandomKnife(KnifeSelectionType knifeType)
    {
        int randomIndex = 0;
        switch (knifeType)
        {
            case KnifeSelectionType.COMMON:
                randomIndex = UnityEngine.Random.Range(0, totalCommonKnivesCount);


                for (int i = 0; i < commonKnives.Count; i++)
                {
                    if (commonKnives[i].isLocked && i == randomIndex)
                    {
                        return commonKnives[i];
                    }
                }
                break;
            case KnifeSelectionType.EPIC:
                randomIndex = UnityEngine.Random.Range(0, totalepicKnivesCount);

                for (int i = 0; i < epicKnives.Count; i++)
                {
                    if (epicKnives[i].isLocked && i == randomIndex)
                    {
                        return epicKnives[i];
                    }
                }
                break;
            case KnifeSelectionType.RARE:
                randomIndex = UnityEngine.Random.Range(0, totalrareKnivesCount);

                for (int i = 0; i < rareKnives.Count; i++)
                {
                    if (rareKnives[i].isLocked && i == randomIndex)
                    {
                        return rareKnives[i];
                    }
                }
                break;
            case KnifeSelectionType.SECRET:
                randomIndex = UnityEngine.Random.Range(0, totalsecretKnivesCount);

                for (int i = 0; i < secretKnives.Count; i++)
                {
                    if (secretKnives[i].isLocked && i == randomIndex)
                    {
                        return secretKnives[i];
                    }
                }
                break;
            default:
                break;
        }
        return null;
    }
    /// <summary>
    /// Returns null after logging a miss; before Start, every ID misses.
    /// </summary>
    public KnifeItemData GetKnifeByID(int id)
    {
        KnifeItemData knife;
        if (KnifeItemDatasDictionary.TryGetValue(id, out knife))
        {
            return knife;
        }
        else
        {
            print("Item not found in dictionary");
        }
        if (knife != null)
        {
            print("returning object id " + knife.knifeID);
        }
        return knife;
    }

    /// <summary>
    /// Keeps the first entry for each knifeID and skips later ones without error. For example, if a
    /// common and an epic knife both have ID 0, only the common one is reachable by ID, because
    /// common is added first.
    /// </summary>
    public void AddKnivesListToDictionary(List<KnifeItemData> knivesList)
    {
        foreach (var customKnife in knivesList)
        {
            if (!KnifeItemDatasDictionary.ContainsKey(customKnife.knifeID))
            {
                KnifeItemDatasDictionary.Add(customKnife.knifeID, customKnife);
            }
         
        }
    }
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        KnifeItemDatasDictionary = new Dictionary<int, KnifeItemData>();
        // The sizes are cached here, before the dictionary is filled, and are not refreshed later.
        totalCommonKnivesCount = commonKnives.Count;
        totalepicKnivesCount = epicKnives.Count;
        totalrareKnivesCount = rareKnives.Count;
        totalsecretKnivesCount = secretKnives.Count;
 
    }
    void OnEnable()
    {
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
    }
    void Start()
    {
        // The order of these calls decides which knife keeps a shared ID.
        AddKnivesListToDictionary(commonKnives);
        AddKnivesListToDictionary(epicKnives);
        AddKnivesListToDictionary(rareKnives);
        AddKnivesListToDictionary(secretKnives);



    
    }
    /// <summary>
    /// Applies the same renumbering as the boss catalogue, with offsets 0, 10, 100 and 200, secret
    /// knives included. The saved lists need at least as many entries as the catalogue lists, and
    /// the dictionary keys filled in Start stay unchanged.
    /// </summary>
    public void UpdateIDS()
    {
        for (int i = 0; i < commonKnives.Count; i++)
        {
            commonKnives[i].knifeID = i ;
            knifePersistentData.commonKnives[i].ID = i;

        }
        for (int i = 0; i < epicKnives.Count; i++)
        {
            epicKnives[i].knifeID = i + 10;
            knifePersistentData.epicKnives[i].ID = i + 10;

        }
        for (int i = 0; i < rareKnives.Count; i++)
        {
            rareKnives[i].knifeID = i + 100;
            knifePersistentData.rareKnives[i].ID = i + 100;

        }
        for (int i = 0; i < secretKnives.Count; i++)
        {
            secretKnives[i].knifeID = i + 200;
            knifePersistentData.secretKnives[i].ID = i + 200;

        }

      
    }
    public void LoadData()
    {
        KnifeSerializableData gdFound = SaveGame.Load<KnifeSerializableData>(GlobalStringsContainer.KNIFECONTAINERFILE);


        if (gdFound != null)
        {
            knifePersistentData = gdFound;
            print("CKnives after load  : "+ knifePersistentData.commonKnives.Count);
            PopulateList(commonKnives, knifePersistentData.commonKnives);
            PopulateList(epicKnives, knifePersistentData.epicKnives);
            PopulateList(rareKnives, knifePersistentData.rareKnives);
            PopulateList(secretKnives, knifePersistentData.secretKnives);
        }else
        {
            

            // With no save yet, the inspector's knifePersistentData is written so later loads find
            // a file.
            SaveData();
            print("file not found");
        }


        //Fire the Event
        if (eventMaster.knifeDataLoadedEvent != null)
        {
            // eventMaster must have been set by OnEnable; the event fires whether or not a save
            // was found.
            eventMaster.knifeDataLoadedEvent.Invoke();
        }
    }
    /// <summary>
    /// Positional copy; a knife added after the save gets its status from the catalogue.
    /// </summary>
    void PopulateList(List<KnifeItemData> listToPopulate, List<KnifeLockedStatus> newList)
    {
        // Flags are copied one to one by index. A reordered catalogue therefore takes the flags of
        // whichever knife used to sit at each index.
        for (int i = 0; i < listToPopulate.Count; i++)
        {
            if (i == newList.Count)
                newList.Add(new KnifeLockedStatus { ID = listToPopulate[i].knifeID, isLocked = listToPopulate[i].isLocked, isSelected = listToPopulate[i].isSelected });
            listToPopulate[i].isLocked = newList[i].isLocked;
            listToPopulate[i].isSelected = newList[i].isSelected;
           
        }
    }
    /// <summary>
    /// Writes under the same key that LoadData reads.
    /// </summary>
    public void SaveData()
    {
        SaveGame.Save<KnifeSerializableData>(GlobalStringsContainer.KNIFECONTAINERFILE, knifePersistentData);
    }
}
/// <summary>
/// KnifeType decides whether a knife counts in the non-secret locked queries, and knifeID is its
/// dictionary key.
/// </summary>
[System.Serializable]
public class KnifeItemData
{
    public SecretKnifeData secretKnifeData;
    public KnifeSelectionType KnifeType;
    public int knifeID;
    public string knifeName = "Knife";
    public bool isLocked = true;
    public bool isSelected;
    [NonSavable]
    public Sprite knifeSprite;

   
}
