using System.Collections.Generic;
using UnityEngine;
using KnnifeUnlockingRequirement = SecretKnifeUnlocker.KnnifeUnlockingRequirement;

/// <summary>
/// The game's catalogues as the scene holds them, in their plainest working form: stages and waves,
/// ball sprites, knives, bosses, tasks and reaction faces, each with its first saved state.
/// </summary>
public static class Catalogue
{
    /// <summary>Three stages of two waves; each number is a ball's ID.</summary>
    public static readonly int[][][] Stages =
    {
        new[] { new[] { 0, 1, 2 }, new[] { 3, 4, 0 } },
        new[] { new[] { 1, 2, 3 }, new[] { 4, 0, 1 } },
        new[] { new[] { 2, 3, 4 }, new[] { 0, 1, 2 } },
    };

    static readonly string[] fruits = { "Apple", "Orange", "Lemon", "Melon", "Plum" };

    /// <summary>A placeholder's colour, worked out from its name.</summary>
    public static Color Tint(string name)
    {
        int hash = Animator.StringToHash(name);
        return new Color(((hash >> 16) & 255) / 255f, ((hash >> 8) & 255) / 255f, (hash & 255) / 255f);
    }

    static Sprite Art(string name) => Sprite.Placeholder(name, Tint(name));

    public static IEnumerable<BallSprites> BallSprites()
    {
        for (int i = 0; i < fruits.Length; i++)
            yield return new BallSprites { ballID = i, fullBallSprite = Art(fruits[i]), sprite1 = Art(fruits[i] + "Half1"), sprite2 = Art(fruits[i] + "Half2") };
    }

    public static BossReactionSprites ReactionSprites() => new BossReactionSprites
    {
        happySprites = new List<Sprite> { Art("Happy1"), Art("Happy2") },
        sadSprites = new List<Sprite> { Art("Sad1"), Art("Sad2") },
        boredSprites = new List<Sprite> { Art("Bored1") },
    };

    static KnifeItemData Knife(KnifeSelectionType type, int id, string name, bool locked = true)
        => new KnifeItemData { KnifeType = type, knifeID = id, knifeName = name, isLocked = locked, knifeSprite = Art(name), secretKnifeData = new SecretKnifeData() };

    static KnifeItemData SecretKnife(int id, string name, KnnifeUnlockingRequirement requirement, int required, string text)
    {
        KnifeItemData knife = Knife(KnifeSelectionType.SECRET, id, name);
        knife.secretKnifeData = new SecretKnifeData { bossUnlockingRequirement = requirement, requiredProgress = required, secretBossUnlockingReqText = text };
        return knife;
    }

    static List<KnifeLockedStatus> Statuses(List<KnifeItemData> knives)
    {
        var statuses = new List<KnifeLockedStatus>();
        foreach (KnifeItemData knife in knives) statuses.Add(new KnifeLockedStatus { ID = knife.knifeID, isLocked = knife.isLocked, isSelected = !knife.isLocked });
        return statuses;
    }

    public static void FillKnives(KnifeContainer container)
    {
        container.commonKnives = new List<KnifeItemData>
        {
            Knife(KnifeSelectionType.COMMON, 0, "Kitchen Knife", false), Knife(KnifeSelectionType.COMMON, 1, "Chef Knife"), Knife(KnifeSelectionType.COMMON, 2, "Cleaver"),
        };
        container.epicKnives = new List<KnifeItemData> { Knife(KnifeSelectionType.EPIC, 10, "Pirate Cutlass"), Knife(KnifeSelectionType.EPIC, 11, "Dragon Blade") };
        container.rareKnives = new List<KnifeItemData> { Knife(KnifeSelectionType.RARE, 100, "Ice Dagger"), Knife(KnifeSelectionType.RARE, 101, "Fire Dagger") };
        container.secretKnives = new List<KnifeItemData>
        {
            SecretKnife(200, "Golden Knife", KnnifeUnlockingRequirement.HIGHSCORE, 100, "Score 100 to get this knife"),
            SecretKnife(201, "Shadow Blade", KnnifeUnlockingRequirement.BOSSES, 3, "Discover 3 bosses to get this knife"),
        };
        container.knifePersistentData = new KnifeSerializableData
        {
            commonKnives = Statuses(container.commonKnives),
            epicKnives = Statuses(container.epicKnives),
            rareKnives = Statuses(container.rareKnives),
            secretKnives = Statuses(container.secretKnives),
        };
    }

    static BossItemData Boss(BossSelectionType type, int id, string name, BossBallType ballType, int health)
        => new BossItemData
        {
            bossType = type,
            secretBossData = new SecretBossData(),
            ballSpecificData = new BallSpecificData
            {
                ballID = id, ballName = name, bossBallType = ballType, healthCount = health,
                fullBallSprite = Art(name), sprite1 = Art(name + "Half1"), sprite2 = Art(name + "Half2"),
            },
        };

    static BossItemData SecretBoss(int id, string name, BossUnlockingRequirement requirement, int required, string text)
    {
        BossItemData boss = Boss(BossSelectionType.SECRET, id, name, BossBallType.SIMPLEROTATE, 3);
        boss.secretBossData = new SecretBossData { bossUnlockingRequirement = requirement, requiredProgress = required, secretBossUnlockingReqText = text };
        boss.ballSpecificData.slowDownSpeedDivider = 4f;
        return boss;
    }

    static List<BossLockedStatus> Statuses(List<BossItemData> bosses)
    {
        var statuses = new List<BossLockedStatus>();
        foreach (BossItemData boss in bosses) statuses.Add(new BossLockedStatus { ID = boss.ballSpecificData.ballID });
        return statuses;
    }

    public static void FillBosses(BossContainer container)
    {
        container.useSecretBosses = true;
        container.commonBoss = new List<BossItemData>
        {
            Boss(BossSelectionType.COMMON, 0, "Tomato", BossBallType.SIMPLEROTATE, 2), Boss(BossSelectionType.COMMON, 1, "Pumpkin", BossBallType.NONE, 2),
            Boss(BossSelectionType.COMMON, 2, "Cabbage", BossBallType.SLOWONEDIRECTIONAL, 3), Boss(BossSelectionType.COMMON, 3, "Onion", BossBallType.HIDEANDSEEK, 2),
        };
        container.epicBoss = new List<BossItemData>
        {
            Boss(BossSelectionType.EPIC, 10, "Pineapple", BossBallType.RANDOMROTATE, 3), Boss(BossSelectionType.EPIC, 11, "Coconut", BossBallType.SELFROTATE, 3),
            Boss(BossSelectionType.EPIC, 12, "Durian", BossBallType.SIMPLEROTATE, 4),
        };
        container.rareBoss = new List<BossItemData>
        {
            Boss(BossSelectionType.RARE, 100, "Dragonfruit", BossBallType.SLOWONEDIRECTIONAL, 4), Boss(BossSelectionType.RARE, 101, "Starfruit", BossBallType.HIDEANDSEEK, 4),
            Boss(BossSelectionType.RARE, 102, "Jackfruit", BossBallType.RANDOMROTATE, 5),
        };
        container.secretBoss = new List<BossItemData>
        {
            SecretBoss(200, "Mango", BossUnlockingRequirement.COMPLETETROPHIES, 1, "Complete a trophy to meet this boss"),
            SecretBoss(201, "Papaya", BossUnlockingRequirement.CLICK, 1, "Play with the Pirate Cutlass to meet this boss"),
            SecretBoss(202, "Lychee", BossUnlockingRequirement.UNLOCKKNIVES, 1, "Unlock a knife to meet this boss"),
            SecretBoss(203, "Kiwi", BossUnlockingRequirement.PLAYGAMES, 3, "Play 3 games to meet this boss"),
            SecretBoss(204, "Fig", BossUnlockingRequirement.DEFEATBOSS, 2, "Defeat 2 bosses to meet this boss"),
            SecretBoss(205, "Quince", BossUnlockingRequirement.HIGHSCORE, 30, "Score 30 to meet this boss"),
        };
        // The speeds as the catalogue's upkeep tunes them for each boss type.
        container.UpdateSpeed();
        container.bossPersistentData = new BossSerializableData
        {
            commonBossDataList = Statuses(container.commonBoss),
            epicBossDataList = Statuses(container.epicBoss),
            rareBossDataList = Statuses(container.rareBoss),
            secretBossDataList = Statuses(container.secretBoss),
        };
    }

    static TaskItemData Task(int id, TaskType type, string text, int target, int reward)
        => new TaskItemData { itemID = id, taskType = type, taskText = text, progressToCompleteTask = target, taskReward = reward };

    public static void FillTasks(TaskContainer container)
    {
        container.taskItemsList = new List<TaskItemData>
        {
            Task(0, TaskType.COLLECTCOINS, "Collect 5 coins", 5, 10),
            Task(1, TaskType.DEFEATBOSS, "Defeat a boss", 1, 20),
            Task(2, TaskType.COMPLETEMISSION, "Complete a stage", 1, 15),
            Task(3, TaskType.UNLOCKKNIVES, "Unlock a knife", 1, 25),
            Task(4, TaskType.SLICESTREAK, "Make 2 slice streaks", 2, 10),
            Task(5, TaskType.PLAYGAMES, "Play 2 games", 2, 10),
            Task(6, TaskType.SLICEENEMYBALLS, "Slice 3 fruits", 3, 5),
        };
        container.taskPersistentData = new TaskSerializableData { allTasks = new List<TaskStatus>() };
        foreach (TaskItemData task in container.taskItemsList)
            container.taskPersistentData.allTasks.Add(new TaskStatus { ID = task.itemID, requiredProgress = task.progressToCompleteTask });
    }
}
