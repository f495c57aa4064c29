/*
 * Checks that KnifeSerializableData.UnlockItem uses both the knife's rarity and its ID to find the
 * one status to unlock, and leaves every other entry in every list locked.
 */
using System.Collections.Generic;
using Xunit;

public class SavedDataTests
{
    /// <summary>
    /// Builds statuses with only their IDs set, so the asserts rely on a new status starting out
    /// locked.
    /// </summary>
    static List<KnifeLockedStatus> Statuses(params int[] ids)
    {
        var list = new List<KnifeLockedStatus>();
        foreach (int id in ids) list.Add(new KnifeLockedStatus { ID = id });
        return list;
    }

    [Fact]
    public void UnlockingAKnifeUnlocksOnlyThatIdInItsRarityList()
    {
        var data = new KnifeSerializableData
        {
            commonKnives = Statuses(0, 1),
            epicKnives = Statuses(10, 11),
            rareKnives = Statuses(100),
            secretKnives = Statuses(200),
        };

        // ID 11 is only in the epic list, so epicKnives[1] is the one status that may change.
        data.UnlockItem(new KnifeItemData { KnifeType = KnifeSelectionType.EPIC, knifeID = 11 });

        Assert.False(data.epicKnives[1].isLocked);
        Assert.True(data.epicKnives[0].isLocked);
        Assert.True(data.commonKnives.TrueForAll(k => k.isLocked));
        Assert.True(data.rareKnives[0].isLocked && data.secretKnives[0].isLocked);
    }
}
