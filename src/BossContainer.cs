/*
 * Keeps the boss catalogue in four rarity lists and indexes them by ballID in a dictionary that
 * holds the same BossItemData objects, so a flag changed through either one is seen by both. Awake
 * sets the instance and fills the dictionary, adding secret bosses only when useSecretBosses is
 * set. OnEnable finds the EventMaster, and Start caches list sizes for the typed random draw. Lock
 * and selection flags live on BallSpecificData during play and are saved as BossLockedStatus lists
 * through SaveGame. LoadData copies the saved flags back by position and then fires the loaded
 * event, so OnEnable must have run first.
 */
using BayatGames.SaveGamePro;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BossContainer : MonoBehaviour
{
    
    public List<BossItemData> commonBoss;
    public List<BossItemData> epicBoss;
    public List<BossItemData> rareBoss;
    public List<BossItemData> secretBoss;
    public bool useSecretBosses;
    /// <summary>
    /// Saved status lists, parallel by index to the catalogue lists. LoadData replaces this whole
    /// object when a save exists.
    /// </summary>
    public BossSerializableData bossPersistentData;
    public static BossContainer instance;
    EventMaster eventMaster;
    Dictionary<int, BossItemData> BossItemDatasDictionary;
    /// <summary>
    /// These are copied from the list sizes in Start. Until then they are 0, and the typed
    /// GetRandomBoss draws index 0.
    /// </summary>
    int totalCommonBossesCount = 0;
    int totalepicBossesCount = 0;
    int totalrareBossesCount = 0;
    int totalsecretBossesCount = 0;
    public BossReactionSprites bossReactionSprites;

    void OnEnable()
    {
        // FindGameObjectWithTag returns null when no active object has the tag, and GetComponent
        // then throws. The tagged controller must therefore exist before this object is enabled.
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
    }
    /// <summary>
    /// Returns non-secret bosses whose isLocked is true, in dictionary enumeration order. Secret
    /// bosses are left out even when they are indexed.
    /// </summary>
    public List<BossItemData> GetAllLockedBosses()
    {
        List<BossItemData> lockedBosses = new List<BossItemData>();
        foreach (KeyValuePair<int, BossItemData> customBossObj in BossItemDatasDictionary)
        {
            if (customBossObj.Value.ballSpecificData.isLocked && customBossObj.Value.bossType != BossSelectionType.SECRET)
            {
                lockedBosses.Add(customBossObj.Value);
            }
        }

        return lockedBosses;
    }
    /// <summary>
    /// Same filter as GetAllLockedBosses, but keeps non-secret bosses with isLocked false.
    /// </summary>
    public List<BossItemData> GetAllUnlockedBosses()
    {

        List<BossItemData> unlockedBosses = new List<BossItemData>();
        foreach (KeyValuePair<int, BossItemData> customBossObj in BossItemDatasDictionary)
        {
            if (!customBossObj.Value.ballSpecificData.isLocked && customBossObj.Value.bossType != BossSelectionType.SECRET)
            {
                unlockedBosses.Add(customBossObj.Value);
            }
        }

        return unlockedBosses;
    }
    /// <summary>
    /// Keeps drawing random entries until bossesToUnlock locked bosses have been unlocked, or none
    /// is left locked.
    /// </summary>
    public List<BossItemData> UnlockAndGetBosses(int bossesToUnlock)
    {
        // The Any check covers every indexed boss, secret ones included. A bossesToUnlock of 0
        // returns an empty list at once. A negative value never equals the count, so the loop then
        // runs until every indexed boss is unlocked.
        System.Random random = new System.Random();
        List<BossItemData> unlockedBosses = new List<BossItemData>();
        while (unlockedBosses.Count != bossesToUnlock && BossItemDatasDictionary.Values.Any(boss => boss.ballSpecificData.isLocked))
        {
          
            // Draws over the whole dictionary, not only the locked entries. A draw that lands on
            // an unlocked or already chosen boss changes nothing, and the loop draws again.
            // Example: with 10 indexed bosses, 3 of them locked, and bossesToUnlock 2, the first
            // draw misses 7 times in 10 and the second 8 times in 10.
            int randomIndex = random.Next(0, BossItemDatasDictionary.Count);
            if (!unlockedBosses.Contains(BossItemDatasDictionary.ElementAt(randomIndex).Value))
            {
                if (BossItemDatasDictionary.ElementAt(randomIndex).Value.ballSpecificData.isLocked)
                {
                    // Passes the ID of every boss unlocked here, whatever its type, to
                    // BossSelection.UnlockSecretBossByID. It then clears isLocked on the shared
                    // object that the rarity lists also hold.
                    BossSelection.instance.UnlockSecretBossByID(BossItemDatasDictionary.ElementAt(randomIndex).Value.ballSpecificData.ballID);
                    BossItemDatasDictionary.ElementAt(randomIndex).Value.ballSpecificData.isLocked = false;
                    unlockedBosses.Add(BossItemDatasDictionary.ElementAt(randomIndex).Value);
                }

               


            }

        }

        return unlockedBosses;
    }
    /// <summary>
    /// Counts locked non-secret bosses.
    /// </summary>
    public int GetAllLockedBossesCount()
    {
        int count = 0;


        foreach (KeyValuePair<int, BossItemData> customBossObj in BossItemDatasDictionary)
        {
            if (customBossObj.Value.ballSpecificData.isLocked && customBossObj.Value.bossType != BossSelectionType.SECRET)
            {
                
                count++;
            }
        }



        return count;
    }
    /// <summary>
    /// Counts what GetAllUnlockedBosses would return and logs the result.
    /// </summary>
    public int GetAllUnlockedBossesCount()
    {
        int count = 0;


        foreach (KeyValuePair<int, BossItemData> customBossObj in BossItemDatasDictionary)
        {
            if (!customBossObj.Value.ballSpecificData.isLocked && customBossObj.Value.bossType != BossSelectionType.SECRET)
            {
          
                count++;
            }
        }
        print("Unlocked Bosses : " + count);



        return count;
    }
    public BossItemData GetRandomBoss()
    {
        // Builds the same locked non-secret list as GetAllLockedBosses.
        List<BossItemData> lockedBosses = new List<BossItemData>();
        BossItemData selectedCustomObj = null;



        foreach (KeyValuePair<int, BossItemData> customBossObj in BossItemDatasDictionary)
        {
            if (customBossObj.Value.ballSpecificData.isLocked && customBossObj.Value.bossType != BossSelectionType.SECRET)
            {
                lockedBosses.Add(customBossObj.Value);
            }
        }

        // Random.Range with ints excludes the upper bound; callers draw only while a locked boss
        // is left.
        int randomIndex = UnityEngine.Random.Range(0, lockedBosses.Count);
        // With no locked non-secret boss, the list is empty, the index is 0, and this indexing
        // throws.
        selectedCustomObj = lockedBosses[randomIndex];

        return selectedCustomObj;
    }
    /// <summary>
    /// Picks uniformly among unlocked non-secret bosses. With none unlocked, the list is empty and
    /// indexing at 0 throws.
    /// </summary>
    public BossItemData GetAlreadyUnlockedBoss()
    {
        List<BossItemData> alreadyUnlockedBosses = new List<BossItemData>();
        BossItemData selectedCustomObj = null;



        foreach (KeyValuePair<int, BossItemData> customBossObj in BossItemDatasDictionary)
        {
            if (!customBossObj.Value.ballSpecificData.isLocked && customBossObj.Value.bossType != BossSelectionType.SECRET)
            {
                alreadyUnlockedBosses.Add(customBossObj.Value);
            }
        }

        int randomIndex = UnityEngine.Random.Range(0, alreadyUnlockedBosses.Count);
        selectedCustomObj = alreadyUnlockedBosses[randomIndex];

        return selectedCustomObj;
    }
    /// <summary>
    /// Maps the knife rarity enum onto the boss lists. It returns the field's own list, so changes
    /// made by the caller alter the catalogue. An unmatched value returns null.
    /// </summary>
    public List<BossItemData> GetAllBossesByType(KnifeSelectionType bossType)
    {
        switch (bossType)
        {
            case KnifeSelectionType.COMMON:
                return commonBoss;
            case KnifeSelectionType.EPIC:
                return epicBoss;
            case KnifeSelectionType.RARE:
                return rareBoss;
            case KnifeSelectionType.SECRET:
                return secretBoss;
            default:
                break;
        }

        return null;
    }

    /// <summary>
    /// Draws one index in 0 to count minus 1 of the chosen list and returns that entry only if it
    /// is still locked. The loop matches just that index, so hitting an unlocked entry returns null
    /// instead of drawing again. Example: common has 4 bosses and the draw is 2; if commonBoss[2]
    /// is unlocked, the result is null. The secret list is read here even when useSecretBosses is
    /// off.
    /// </summary>
    public BossItemData GetRandomBoss(KnifeSelectionType bossType)
    {
        int randomIndex = 0;
        switch (bossType)
        {
            case KnifeSelectionType.COMMON:
                randomIndex = UnityEngine.Random.Range(0, totalCommonBossesCount);


                for (int i = 0; i < commonBoss.Count; i++)
                {
                    if (commonBoss[i].ballSpecificData.isLocked && i == randomIndex)
                    {
                        return commonBoss[i];
                    }
                }
                break;
            case KnifeSelectionType.EPIC:
                randomIndex = UnityEngine.Random.Range(0, totalepicBossesCount);

                for (int i = 0; i < epicBoss.Count; i++)
                {
                    if (epicBoss[i].ballSpecificData.isLocked && i == randomIndex)
                    {
                        return epicBoss[i];
                    }
                }
                break;
            case KnifeSelectionType.RARE:
                randomIndex = UnityEngine.Random.Range(0, totalrareBossesCount);

                for (int i = 0; i < rareBoss.Count; i++)
                {
                    if (rareBoss[i].ballSpecificData.isLocked && i == randomIndex)
                    {
                        return rareBoss[i];
                    }
                }
                break;
            case KnifeSelectionType.SECRET:
                randomIndex = UnityEngine.Random.Range(0, totalsecretBossesCount);

                for (int i = 0; i < secretBoss.Count; i++)
                {
                    if (secretBoss[i].ballSpecificData.isLocked && i == randomIndex)
                    {
                        return secretBoss[i];
                    }
                }
                break;
            default:
                break;
        }
   
        return null;
    }
    /// <summary>
    /// Returns the indexed boss for id, or null after logging a miss. Secret bosses miss when
    /// useSecretBosses is off.
    /// </summary>
    public BossItemData GetBossByID(int id)
    {
        BossItemData boss;
        if (BossItemDatasDictionary.TryGetValue(id, out boss))
        {
            return boss;
        }
        else
        {
            print("Item not found in dictionary");
        }
        // Reached only on a miss, when boss is null, so this branch does not run.
        if (boss != null)
        {
            print("returning object id " + boss.ballSpecificData.ballID);
        }
        return boss;
    }

    void Awake()
    {
        // Only the first instance becomes the shared one. A later copy still builds its own
        // dictionary but cannot be reached through instance.
        if (instance == null)
        {
            instance = this;
        }

        // Dictionary.Add throws ArgumentException on a repeated key, so ballIDs must be distinct
        // across every list added here. UpdateIDS spaces them with offsets 0, 10, 100 and 200.
        BossItemDatasDictionary = new Dictionary<int, BossItemData>();
        AddBossesListToDictionary(commonBoss);
        AddBossesListToDictionary(epicBoss);
        AddBossesListToDictionary(rareBoss);
        if (useSecretBosses)
        {
            AddBossesListToDictionary(secretBoss);
        }
    }

    /// <summary>
    /// Also public, so any list added later goes through the same Add and must not repeat an ID
    /// that is already indexed.
    /// </summary>
    public void AddBossesListToDictionary(List<BossItemData> bossesList)
    {
        foreach (var customBoss in bossesList)
        {

            BossItemDatasDictionary.Add(customBoss.ballSpecificData.ballID, customBoss);
        }
    }
    void Start()
    {

        // The sizes are cached once here and are not refreshed if the lists change later.
        totalCommonBossesCount = commonBoss.Count;
        totalepicBossesCount = epicBoss.Count;
        totalrareBossesCount = rareBoss.Count;
        totalsecretBossesCount = secretBoss.Count;

    }
    /// <summary>
    /// Renumbers each boss as its index plus a per-rarity offset and writes the same ID into the
    /// saved status at that index. Each saved list therefore needs at least as many entries as its
    /// catalogue list. IDs stay distinct only while common has at most 10 entries, epic at most 90
    /// and rare at most 100; for example, epic index 3 becomes 13 and rare index 3 becomes 103. The
    /// dictionary keeps the keys it got in Awake.
    /// </summary>
    public void UpdateIDS()
    {
        for (int i = 0; i < commonBoss.Count; i++)
        {
            commonBoss[i].ballSpecificData.ballID = i ;
            bossPersistentData.commonBossDataList[i].ID = i;

        }
        for (int i = 0; i < epicBoss.Count; i++)
        {
            epicBoss[i].ballSpecificData.ballID = i + 10;
            bossPersistentData.epicBossDataList[i].ID = i + 10;
        }
        for (int i = 0; i < rareBoss.Count; i++)
        {
            rareBoss[i].ballSpecificData.ballID = i + 100;
            bossPersistentData.rareBossDataList[i].ID = i + 100;
        }
        if (useSecretBosses)
        {
            for (int i = 0; i < secretBoss.Count; i++)
            {
                secretBoss[i].ballSpecificData.ballID = i + 200;
                bossPersistentData.secretBossDataList[i].ID = i + 200;

            }
        }


    }
    /// <summary>
    /// Sets the rotation and slow-down tuning on every common, epic and rare boss from its
    /// bossBallType; secret bosses keep their values. SIMPLEROTATE sets only the multiplier and
    /// leaves the slow-down fields as they were. The epic and rare tables hold identical numbers.
    /// </summary>
    public void UpdateSpeed()
    {


        // Common bosses get longer slow and fast phases than epic and rare ones. For example,
        // HIDEANDSEEK uses 1.2 and 1.7 here against 0.5 and 0.65 below.
        foreach (BossItemData boss in commonBoss)
        {

            switch (boss.ballSpecificData.bossBallType)
            {
                case BossBallType.SIMPLEROTATE:
                    boss.ballSpecificData.rotationSpeedMultiplier = 1;
                    break;
                case BossBallType.SLOWONEDIRECTIONAL:
                    boss.ballSpecificData.rotationSpeedMultiplier = 1;
                    boss.ballSpecificData.slowDownSpeedDivider = 6f;
                    boss.ballSpecificData.slowDownTime = 1f;
                    boss.ballSpecificData.fastSpeedTime = 1.5f;
                    break;
                case BossBallType.HIDEANDSEEK:
                    boss.ballSpecificData.rotationSpeedMultiplier = 1;
                    boss.ballSpecificData.slowDownSpeedDivider = 4f;
                    boss.ballSpecificData.slowDownTime = 1.2f;
                    boss.ballSpecificData.fastSpeedTime = 1.7f;
                    break;
                case BossBallType.RANDOMROTATE:
                    boss.ballSpecificData.rotationSpeedMultiplier = 0.8f;
                    boss.ballSpecificData.slowDownSpeedDivider = 6f;
                    boss.ballSpecificData.slowDownTime = 0.6f;
                    boss.ballSpecificData.fastSpeedTime = 1.3f;
                    break;
                case BossBallType.SELFROTATE:
                    boss.ballSpecificData.rotationSpeedMultiplier = 1;
                    boss.ballSpecificData.slowDownSpeedDivider = 4f;
                    boss.ballSpecificData.slowDownTime = 1f;
                    boss.ballSpecificData.fastSpeedTime = 1.4f;
                    break;
                case BossBallType.NONE:
                    boss.ballSpecificData.rotationSpeedMultiplier = 1;
                    boss.ballSpecificData.slowDownSpeedDivider = 4f;
                    boss.ballSpecificData.slowDownTime = 1f;
                    boss.ballSpecificData.fastSpeedTime = 1.5f;
                    break;
                default:
                    break;
            }
        }

        foreach (BossItemData boss in epicBoss)
        {
            switch (boss.ballSpecificData.bossBallType)
            {
                case BossBallType.SIMPLEROTATE:
                    boss.ballSpecificData.rotationSpeedMultiplier = 1;
                    break;
                case BossBallType.SLOWONEDIRECTIONAL:
                    boss.ballSpecificData.rotationSpeedMultiplier = 0.8f;
                    boss.ballSpecificData.slowDownSpeedDivider = 8f;
                    boss.ballSpecificData.slowDownTime = 0.7f;
                    boss.ballSpecificData.fastSpeedTime = 1.5f;
                    break;
                case BossBallType.HIDEANDSEEK:
                    boss.ballSpecificData.rotationSpeedMultiplier = 0.7f;
                    boss.ballSpecificData.slowDownSpeedDivider = 8f;
                    boss.ballSpecificData.slowDownTime = 0.5f;
                    boss.ballSpecificData.fastSpeedTime = 0.65f;
                    break;
                case BossBallType.RANDOMROTATE:
                    boss.ballSpecificData.rotationSpeedMultiplier = 0.8f;
                    boss.ballSpecificData.slowDownSpeedDivider = 6f;
                    boss.ballSpecificData.slowDownTime = 0.3f;
                    boss.ballSpecificData.fastSpeedTime = 0.4f;
                    break;
                case BossBallType.SELFROTATE:
                    boss.ballSpecificData.rotationSpeedMultiplier = 1;
                    boss.ballSpecificData.slowDownSpeedDivider = 4f;
                    boss.ballSpecificData.slowDownTime = 1f;
                    boss.ballSpecificData.fastSpeedTime = 1f;
                    break;
                case BossBallType.NONE:
                    boss.ballSpecificData.rotationSpeedMultiplier = 1;
                    boss.ballSpecificData.slowDownSpeedDivider = 4f;
                    boss.ballSpecificData.slowDownTime = 0.2f;
                    boss.ballSpecificData.fastSpeedTime = 0.75f;
                    break;
                default:
                    break;
            }
        }
        foreach (BossItemData boss in rareBoss)
        {
            switch (boss.ballSpecificData.bossBallType)
            {
                case BossBallType.SIMPLEROTATE:
                    boss.ballSpecificData.rotationSpeedMultiplier = 1;
                    break;
                case BossBallType.SLOWONEDIRECTIONAL:
                    boss.ballSpecificData.rotationSpeedMultiplier = 0.8f;
                    boss.ballSpecificData.slowDownSpeedDivider = 8f;
                    boss.ballSpecificData.slowDownTime = 0.7f;
                    boss.ballSpecificData.fastSpeedTime = 1.5f;
                    break;
                case BossBallType.HIDEANDSEEK:
                    boss.ballSpecificData.rotationSpeedMultiplier = 0.7f;
                    boss.ballSpecificData.slowDownSpeedDivider = 8f;
                    boss.ballSpecificData.slowDownTime = 0.5f;
                    boss.ballSpecificData.fastSpeedTime = 0.65f;
                    break;
                case BossBallType.RANDOMROTATE:
                    boss.ballSpecificData.rotationSpeedMultiplier = 0.8f;
                    boss.ballSpecificData.slowDownSpeedDivider = 6f;
                    boss.ballSpecificData.slowDownTime = 0.3f;
                    boss.ballSpecificData.fastSpeedTime = 0.4f;
                    break;
                case BossBallType.SELFROTATE:
                    boss.ballSpecificData.rotationSpeedMultiplier = 1;
                    boss.ballSpecificData.slowDownSpeedDivider = 4f;
                    boss.ballSpecificData.slowDownTime = 1f;
                    boss.ballSpecificData.fastSpeedTime = 1f;
                    break;
                case BossBallType.NONE:
                    boss.ballSpecificData.rotationSpeedMultiplier = 1;
                    boss.ballSpecificData.slowDownSpeedDivider = 4f;
                    boss.ballSpecificData.slowDownTime = 0.2f;
                    boss.ballSpecificData.fastSpeedTime = 0.75f;
                    break;
                default:
                    break;
            }
        }
        
    }
    /// <summary>
    /// Assigns a random sprite of the given reaction type and activates the renderer's object. An
    /// unmatched type sets the sprite to null.
    /// </summary>
    public void ShowBossSprite(SpriteRenderer image, BOSS_Sprite_Type spriteType)
    {
        image.sprite = bossReactionSprites.GetRandomSprite(spriteType);

        image.gameObject.SetActive(true);
    }
    /// <summary>
    /// Changes only the saved status list, matched by bossType and ID. The in-memory isLocked flag
    /// stays as it is, and nothing reaches disk until SaveData.
    /// </summary>
    public void UnlockBoss(BossItemData bossItemData)
    {
        bossPersistentData.UnlockItem(bossItemData);
    }
    public void LoadData()
    {
        // Reads the saved object stored under BOSSCONTAINERFILE; a null result counts as no save.
        BossSerializableData gdFound = SaveGame.Load<BossSerializableData>(GlobalStringsContainer.BOSSCONTAINERFILE);


        if (gdFound != null)
        {
            // The loaded object replaces the inspector default. PopulateList then copies its flags
            // onto the catalogue, including the secret list only when useSecretBosses is set.
            bossPersistentData = gdFound;
            print("Cbosses after load  : " + bossPersistentData.commonBossDataList.Count);
            PopulateList(commonBoss, bossPersistentData.commonBossDataList);
            PopulateList(epicBoss, bossPersistentData.epicBossDataList);
            PopulateList(rareBoss, bossPersistentData.rareBossDataList);
            if (useSecretBosses)
            {
                PopulateList(secretBoss, bossPersistentData.secretBossDataList);
            }
        }
        else
        {


            // With no save, the current bossPersistentData is written so the next LoadData finds a
            // file. The catalogue flags stay as set in the inspector.
            SaveData();
            print("file not found");
        }


        //Fire the Event
        if (eventMaster.bossDataLoadedEvent != null)
        {
            // Fires on both paths after the flags are in place, so listeners see the loaded state.
            // eventMaster must already have been set by OnEnable.
            eventMaster.bossDataLoadedEvent.Invoke();
        }
    }
    /// <summary>
    /// Copies saved flags by position, not by ID, so saved lists must be in the same order; a boss
    /// added after the save gets its status from the catalogue.
    /// </summary>
    void PopulateList(List<BossItemData> listToPopulate, List<BossLockedStatus> newList)
    {
        // Example: with 5 catalogue bosses and 3 saved entries, indices 3 and 4 get new entries
        // built from the catalogue flags, which are then copied back unchanged. Saved entries
        // beyond the catalogue length are left untouched. The appended entries persist on the next
        // SaveData.
        for (int i = 0; i < listToPopulate.Count; i++)
        {
            if (i == newList.Count)
                newList.Add(new BossLockedStatus { ID = listToPopulate[i].ballSpecificData.ballID, isLocked = listToPopulate[i].ballSpecificData.isLocked, isSelected = listToPopulate[i].ballSpecificData.isSelected });
            listToPopulate[i].ballSpecificData.isLocked = newList[i].isLocked;
            listToPopulate[i].ballSpecificData.isSelected = newList[i].isSelected;

        }
    }
    /// <summary>
    /// Writes the whole status object under the same key that LoadData reads.
    /// </summary>
    public void SaveData()
    {
        SaveGame.Save<BossSerializableData>(GlobalStringsContainer.BOSSCONTAINERFILE, bossPersistentData);
    }
}
/// <summary>
/// bossType picks which saved list UnlockItem searches. ballSpecificData.ballID is both the
/// dictionary key and the match key in that list.
/// </summary>
[System.Serializable]
public class BossItemData
{
    public BossSelectionType bossType;
    public SecretBossData secretBossData;
    public BallSpecificData  ballSpecificData;
   
}
/// <summary>
/// Per-boss ID, lock and selection flags, sprites, and the rotation tuning that UpdateSpeed
/// overwrites.
/// </summary>
[System.Serializable]
public class BallSpecificData
{
    public int ballID;
    public BossBallType bossBallType = BossBallType.NONE;
    public int healthCount = 2;
    public string ballName = "Boss";
    public bool isLocked = true;
    public bool isSelected;
    public Sprite fullBallSprite;
    public Sprite sprite1;
    public Sprite sprite2;
    public float rotationSpeedMultiplier = 1f;
    public float slowDownTime = .5f;
    public float fastSpeedTime = .7f;
    public float slowDownSpeedDivider = .3f;
}
[System.Serializable]
public class SecretBossData
{
    public BossUnlockingRequirement bossUnlockingRequirement = BossUnlockingRequirement.COMPLETETROPHIES;
    public string secretBossUnlockingReqText = "Play 25 games to meet this boss";
    public int unlockingProgress = 0;
    public int requiredProgress = 5;
}
/// <summary>
/// Saved lock state, one list per rarity, read and written as a whole by SaveGame.
/// </summary>
[System.Serializable]
public class BossSerializableData
{
    public List<BossLockedStatus> commonBossDataList;
    public List<BossLockedStatus> epicBossDataList;
    public List<BossLockedStatus> rareBossDataList;
    public List<BossLockedStatus> secretBossDataList;

    /// <summary>
    /// Routes to the saved list for the boss's rarity; an unmatched bossType does nothing.
    /// </summary>
    public void UnlockItem(BossItemData bossItemData)
    {
        switch (bossItemData.bossType)
        {
            case BossSelectionType.COMMON:
                UnlockItemFromList(commonBossDataList, bossItemData.ballSpecificData.ballID);
                break;
            case BossSelectionType.EPIC:
                UnlockItemFromList(epicBossDataList, bossItemData.ballSpecificData.ballID);
                break;
            case BossSelectionType.RARE:
                UnlockItemFromList(rareBossDataList, bossItemData.ballSpecificData.ballID);
                break;
            case BossSelectionType.SECRET:
                UnlockItemFromList(secretBossDataList, bossItemData.ballSpecificData.ballID);
                break;
            default:
                break;
        }
       
       
    }
    /// <summary>
    /// Unlocks every non-null entry whose ID matches, so duplicates all flip. No match leaves the
    /// list unchanged.
    /// </summary>
    void UnlockItemFromList(List<BossLockedStatus> bossList,int id)
    {
        for (int i = 0; i < bossList.Count; i++)
        {
            if (bossList[i] != null && bossList[i].ID == id)
            {
                bossList[i].Unlock();
            }
        }
    }
}
[System.Serializable]
public class BossLockedStatus
{
    public int ID;
    public bool isLocked = true;
    public bool isSelected;

    /// <summary>
    /// Unlocking also marks the entry as selected.
    /// </summary>
    public void Unlock()
    {
        isLocked = false;
        isSelected = true;
    }
}
