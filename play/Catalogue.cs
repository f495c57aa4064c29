/*
 * Supplies the scene's catalogues as literal data: the ball IDs of each stage's waves, ball and
 * reaction sprites, and the knife, boss and task lists that the Fill methods write into their
 * containers. Each Fill method first assigns the item lists. It then builds the persistent-state
 * lists from those same lists, one status per item in the same order, and ends with the
 * container's UpdateIDS. Every sprite comes from Art, which pairs a name with a colour that Tint
 * derives from that name alone, so equal names get equal tints.
 */
using System.Collections.Generic;
using UnityEngine;
using KnnifeUnlockingRequirement = SecretKnifeUnlocker.KnnifeUnlockingRequirement;

/// <summary>
/// The game's catalogues as the scene holds them, in their plainest working form: stages and waves,
/// ball sprites, knives, bosses, tasks and reaction faces, each with its first saved state.
/// </summary>
public static class Catalogue
{
    /// <summary>Three stages of two or three waves; each number is a ball's ID.</summary>
    public static readonly int[][][] Stages =
    {
        new[] { new[] { 0, 1, 2 }, new[] { 3, 4, 0 } },
        new[] { new[] { 1, 2, 3 }, new[] { 4, 0, 1 }, new[] { 2, 3 } },
        new[] { new[] { 2, 3, 4 }, new[] { 0, 1, 2 } },
    };

    /// <summary>
    /// The position in this array becomes the ball ID that BallSprites assigns. The IDs used in
    /// Stages run from 0 to 4, and each one names one of these five entries.
    /// </summary>
    static readonly string[] fruits = { "Apple", "Orange", "Lemon", "Melon", "Plum" };

    /// <summary>A placeholder's colour, worked out from its name.</summary>
    public static Color Tint(string name)
    {
        // Tint reads bits 16–23, 8–15 and 0–7 of the hash as red, green and blue, and divides each
        // by 255 to land in 0..1. The mask keeps every channel in 0..255 even when the hash is
        // negative. For example, a hash of 0x00FF8000 gives red 1, green 128/255 ≈ 0.502 and blue
        // 0.
        int hash = Animator.StringToHash(name);
        return new Color(((hash >> 16) & 255) / 255f, ((hash >> 8) & 255) / 255f, (hash & 255) / 255f);
    }

    /// <summary>
    /// Catalogue and Scenes both call Sprite.Placeholder with the tint of the same name.
    /// </summary>
    static Sprite Art(string name) => Sprite.Placeholder(name, Tint(name));

    public static IEnumerable<BallSprites> BallSprites()
    {
        // Runs lazily, making new sprites on each enumeration. Ball i gets the whole-fruit sprite
        // plus two halves named by appending Half1 and Half2, so Plum (ID 4) uses Plum, PlumHalf1
        // and PlumHalf2.
        for (int i = 0; i < fruits.Length; i++)
            yield return new BallSprites { ballID = i, fullBallSprite = Art(fruits[i]), sprite1 = Art(fruits[i] + "Half1"), sprite2 = Art(fruits[i] + "Half2") };
    }

    public static BossReactionSprites ReactionSprites() => new BossReactionSprites
    {
        happySprites = new List<Sprite> { Art("Happy1"), Art("Happy2") },
        sadSprites = new List<Sprite> { Art("Sad1"), Art("Sad2") },
        boredSprites = new List<Sprite> { Art("Bored1") },
    };

    /// <summary>
    /// Knives are locked unless the caller passes false. A non-secret knife still gets an empty
    /// SecretKnifeData, so its secretKnifeData is never null.
    /// </summary>
    static KnifeItemData Knife(KnifeSelectionType type, string name, bool locked = true)
        => new KnifeItemData { KnifeType = type, knifeName = name, isLocked = locked, knifeSprite = Art(name), secretKnifeData = new SecretKnifeData() };

    static KnifeItemData SecretKnife(string name, KnnifeUnlockingRequirement requirement, int required, string text)
    {
        KnifeItemData knife = Knife(KnifeSelectionType.SECRET, name);
        // Replaces the empty SecretKnifeData that Knife attached with the unlock requirement, its
        // target count and the text shown in the shop.
        knife.secretKnifeData = new SecretKnifeData { bossUnlockingRequirement = requirement, requiredProgress = required, secretBossUnlockingReqText = text };
        return knife;
    }

    static List<KnifeLockedStatus> Statuses(List<KnifeItemData> knives)
    {
        var statuses = new List<KnifeLockedStatus>();
        // isSelected is the opposite of isLocked, so every unlocked knife starts out selected.
        // Here only Kitchen Knife is built with locked false, so it is the single selected knife
        // in the first saved state.
        foreach (KnifeItemData knife in knives) statuses.Add(new KnifeLockedStatus { isLocked = knife.isLocked, isSelected = !knife.isLocked });
        return statuses;
    }

    public static void FillKnives(KnifeContainer container)
    {
        // Only the first common knife is created unlocked, and it becomes the selected knife
        // through Statuses.
        container.commonKnives = new List<KnifeItemData>
        {
            Knife(KnifeSelectionType.COMMON, "Kitchen Knife", false), Knife(KnifeSelectionType.COMMON, "Chef Knife"), Knife(KnifeSelectionType.COMMON, "Cleaver"),
        };
        container.epicKnives = new List<KnifeItemData> { Knife(KnifeSelectionType.EPIC, "Pirate Cutlass"), Knife(KnifeSelectionType.EPIC, "Dragon Blade") };
        container.rareKnives = new List<KnifeItemData> { Knife(KnifeSelectionType.RARE, "Ice Dagger"), Knife(KnifeSelectionType.RARE, "Fire Dagger") };
        container.secretKnives = new List<KnifeItemData>
        {
            SecretKnife("Golden Knife", KnnifeUnlockingRequirement.HIGHSCORE, 100, "Score 100 to get this knife"),
            SecretKnife("Shadow Blade", KnnifeUnlockingRequirement.BOSSES, 3, "Discover 3 bosses to get this knife"),
        };
        // This has to come after the four lists are assigned, because Statuses reads each knife's
        // isLocked from them.
        container.knifePersistentData = new KnifeSerializableData
        {
            commonKnives = Statuses(container.commonKnives),
            epicKnives = Statuses(container.epicKnives),
            rareKnives = Statuses(container.rareKnives),
            secretKnives = Statuses(container.secretKnives),
        };
        // Runs only after both the item lists and their status lists exist.
        container.UpdateIDS();
    }

    static BossItemData Boss(BossSelectionType type, string name, BossBallType ballType, int health)
        => new BossItemData
        {
            bossType = type,
            secretBossData = new SecretBossData(),
            ballSpecificData = new BallSpecificData
            {
                ballName = name, bossBallType = ballType, healthCount = health,
                fullBallSprite = Art(name), sprite1 = Art(name + "Half1"), sprite2 = Art(name + "Half2"),
            },
        };

    static BossItemData SecretBoss(string name, BossUnlockingRequirement requirement, int required, string text)
    {
        // Every secret boss shares the same ball: simple rotation and 3 health. Only the
        // requirement, its count and its text differ between them.
        BossItemData boss = Boss(BossSelectionType.SECRET, name, BossBallType.SIMPLEROTATE, 3);
        boss.secretBossData = new SecretBossData { bossUnlockingRequirement = requirement, requiredProgress = required, secretBossUnlockingReqText = text };
        // Only secret bosses set this divider.
        boss.ballSpecificData.slowDownSpeedDivider = 4f;
        return boss;
    }

    static List<BossLockedStatus> Statuses(List<BossItemData> bosses)
    {
        var statuses = new List<BossLockedStatus>();
        // Unlike the knife statuses, boss statuses are default-constructed and take nothing from
        // the boss data. There is still one per boss, in list order.
        foreach (BossItemData boss in bosses) statuses.Add(new BossLockedStatus());
        return statuses;
    }

    public static void FillBosses(BossContainer container)
    {
        container.useSecretBosses = true;
        container.commonBoss = new List<BossItemData>
        {
            Boss(BossSelectionType.COMMON, "Tomato", BossBallType.SIMPLEROTATE, 2), Boss(BossSelectionType.COMMON, "Pumpkin", BossBallType.NONE, 2),
            Boss(BossSelectionType.COMMON, "Cabbage", BossBallType.SLOWONEDIRECTIONAL, 3), Boss(BossSelectionType.COMMON, "Onion", BossBallType.HIDEANDSEEK, 2),
        };
        container.epicBoss = new List<BossItemData>
        {
            Boss(BossSelectionType.EPIC, "Pineapple", BossBallType.RANDOMROTATE, 3), Boss(BossSelectionType.EPIC, "Coconut", BossBallType.SELFROTATE, 3),
            Boss(BossSelectionType.EPIC, "Durian", BossBallType.SIMPLEROTATE, 4),
        };
        container.rareBoss = new List<BossItemData>
        {
            Boss(BossSelectionType.RARE, "Dragonfruit", BossBallType.SLOWONEDIRECTIONAL, 4), Boss(BossSelectionType.RARE, "Starfruit", BossBallType.HIDEANDSEEK, 4),
            Boss(BossSelectionType.RARE, "Jackfruit", BossBallType.RANDOMROTATE, 5),
        };
        container.secretBoss = new List<BossItemData>
        {
            SecretBoss("Mango", BossUnlockingRequirement.COMPLETETROPHIES, 1, "Complete a trophy to meet this boss"),
            SecretBoss("Papaya", BossUnlockingRequirement.CLICK, 1, "Play with the Pirate Cutlass to meet this boss"),
            SecretBoss("Lychee", BossUnlockingRequirement.UNLOCKKNIVES, 1, "Unlock a knife to meet this boss"),
            SecretBoss("Kiwi", BossUnlockingRequirement.PLAYGAMES, 3, "Play 3 games to meet this boss"),
            SecretBoss("Fig", BossUnlockingRequirement.DEFEATBOSS, 2, "Defeat 2 bosses to meet this boss"),
            SecretBoss("Quince", BossUnlockingRequirement.HIGHSCORE, 30, "Score 30 to meet this boss"),
        };
        // The speeds as the catalogue's upkeep tunes them for each boss type.
        container.UpdateSpeed();
        // Built after UpdateSpeed and before UpdateIDS, with one status per boss in each of the
        // four lists.
        container.bossPersistentData = new BossSerializableData
        {
            commonBossDataList = Statuses(container.commonBoss),
            epicBossDataList = Statuses(container.epicBoss),
            rareBossDataList = Statuses(container.rareBoss),
            secretBossDataList = Statuses(container.secretBoss),
        };
        container.UpdateIDS();
    }

    /// <summary>
    /// The task's progressToCompleteTask target is also copied into its saved status by FillTasks.
    /// </summary>
    static TaskItemData Task(TaskType type, string text, int target, int reward)
        => new TaskItemData { taskType = type, taskText = text, progressToCompleteTask = target, taskReward = reward };

    public static void FillTasks(TaskContainer container)
    {
        container.taskItemsList = new List<TaskItemData>
        {
            Task(TaskType.COLLECTCOINS, "Collect 5 coins", 5, 10),
            Task(TaskType.DEFEATBOSS, "Defeat a boss", 1, 20),
            Task(TaskType.COMPLETEMISSION, "Complete a stage", 1, 15),
            Task(TaskType.UNLOCKKNIVES, "Unlock a knife", 1, 25),
            Task(TaskType.SLICESTREAK, "Make 2 slice streaks", 2, 10),
            Task(TaskType.PLAYGAMES, "Play 2 games", 2, 10),
            Task(TaskType.SLICEENEMYBALLS, "Slice 3 fruits", 3, 5),
        };
        // The saved list starts empty and then gets one TaskStatus per task, in the same order as
        // taskItemsList. Each status carries its task's target, so the first one needs 5 for
        // "Collect 5 coins".
        container.taskPersistentData = new TaskSerializableData { allTasks = new List<TaskStatus>() };
        foreach (TaskItemData task in container.taskItemsList)
            container.taskPersistentData.allTasks.Add(new TaskStatus { requiredProgress = task.progressToCompleteTask });
        // IDs are assigned only after both lists are complete.
        container.UpdateIDS();
    }
}
