/*
 * Saved lock state of knives, kept in one list per rarity. UnlockItem routes a knife to the list
 * for its type and unlocks every entry with its ID.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class KnifeSerializableData
{
    public List<KnifeLockedStatus> commonKnives;
    public List<KnifeLockedStatus> epicKnives;
    public List<KnifeLockedStatus> rareKnives;
    public List<KnifeLockedStatus> secretKnives;

    public void UnlockItem(KnifeItemData knifeItemData)
    {
        // A type outside the four cases changes nothing.
        switch (knifeItemData.KnifeType)
        {
            case KnifeSelectionType.COMMON:
                UnlockItemFromList(commonKnives, knifeItemData.knifeID);
                break;
            case KnifeSelectionType.EPIC:
                UnlockItemFromList(epicKnives, knifeItemData.knifeID);
                break;
            case KnifeSelectionType.RARE:
                UnlockItemFromList(rareKnives, knifeItemData.knifeID);
                break;
            case KnifeSelectionType.SECRET:
                UnlockItemFromList(secretKnives, knifeItemData.knifeID);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Every entry with a matching ID is unlocked, null entries are skipped, and no match leaves
    /// the list unchanged.
    /// </summary>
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
public class KnifeLockedStatus
{
    public int ID;
    /// <summary>
    /// New entries start locked until Unlock is called.
    /// </summary>
    public bool isLocked = true;
    public bool isSelected;

    /// <summary>
    /// Also selects the knife, without clearing isSelected on any other entry.
    /// </summary>
    public void Unlock()
    {
        isLocked = false;
        isSelected = true;
    }
}
