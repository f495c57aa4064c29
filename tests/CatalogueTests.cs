/*
 * Checks the knife, boss, task and ball catalogues without playing a level. It covers three
 * things: renumbering IDs, random picks, and boss speed tuning. Renumbering must rewrite both each
 * catalogue entry and its matching saved-state entry. Random picks must come back from the list
 * they were drawn from. Boss speed tuning must depend on rarity and boss type. Each test calls
 * Session.AtHome, then reaches the containers through their instance fields. It changes entries in
 * place before calling the method under test, so the expected values show the method overwrote
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CatalogueTests
{
    [Fact]
    public void UpdateIdsRenumbersEachCatalogueAndItsSavedStatesByRarityBand()
    {
        Session.AtHome();
        KnifeContainer knives = KnifeContainer.instance;
        BossContainer bosses = BossContainer.instance;
        TaskContainer tasks = TaskContainer.instance;
        // One ID per catalogue is spoiled first, so UpdateIDS must reassign every entry by
        // position, not only fill gaps. For example, the second epic knife's 99 must become 11.
        knives.epicKnives[1].knifeID = 99;
        bosses.rareBoss[2].ballSpecificData.ballID = 7;
        tasks.taskItemsList[3].itemID = 40;

        // All three containers are renumbered before any assertion, so each check below sees the
        // combined result.
        knives.UpdateIDS();
        bosses.UpdateIDS();
        tasks.UpdateIDS();

        // Epic knives are expected to count up from 10 by list position, and the saved list must
        // carry the same IDs in the same order.
        Assert.Equal(new[] { 10, 11 }, knives.epicKnives.Select(k => k.knifeID));
        Assert.Equal(new[] { 10, 11 }, knives.knifePersistentData.epicKnives.Select(k => k.ID));
        // Secret knives were never altered yet must read 200 and 201, so renumbering covers every
        // band, not only the changed ones.
        Assert.Equal(new[] { 200, 201 }, knives.knifePersistentData.secretKnives.Select(k => k.ID));
        // Rare bosses count up from 100. The third one, set to 7 above, must come back as 102 in
        // both the catalogue and the saved list.
        Assert.Equal(new[] { 100, 101, 102 }, bosses.rareBoss.Select(b => b.ballSpecificData.ballID));
        Assert.Equal(new[] { 100, 101, 102 }, bosses.bossPersistentData.rareBossDataList.Select(b => b.ID));
        // Only the last saved secret boss ID is pinned, to 205.
        Assert.Equal(205, bosses.bossPersistentData.secretBossDataList.Last().ID);
        // Tasks have no rarity band: the seven items are numbered 0 to 6, and the saved task list
        // follows the same order.
        Assert.Equal(Enumerable.Range(0, 7), tasks.taskItemsList.Select(t => t.itemID));
        Assert.Equal(Enumerable.Range(0, 7), tasks.taskPersistentData.allTasks.Select(t => t.ID));
    }

    [Fact]
    public void RandomPicksComeFromTheirOwnListsAndCirclePointsLieOnTheCircleAroundTheCentre()
    {
        Session.AtHome();
        KnifeContainer knives = KnifeContainer.instance;

        // Each selection type must draw from its own list: an epic request never returns a rare or
        // secret knife.
        Assert.Contains(knives.GetRandomKnife(KnifeSelectionType.EPIC), knives.epicKnives);
        Assert.Contains(knives.GetRandomKnife(KnifeSelectionType.RARE), knives.rareKnives);
        Assert.Contains(knives.GetRandomKnife(KnifeSelectionType.SECRET), knives.secretKnives);
        Assert.Contains(TaskContainer.instance.GetRandomTask(), TaskContainer.instance.taskItemsList);
        Assert.Contains(BallsContainer.instance.GetRandomBall(), BallsContainer.instance.ballSprites);
        Assert.Contains(BossContainer.instance.GetRandomBoss(KnifeSelectionType.RARE), BossContainer.instance.rareBoss);
        // With these arguments the expected point (1, 3) lies 2 units straight above the centre
        // (1, 1). Both axes are compared to four decimal places to absorb float error.
        Vector3 point = HelperClass.DrawCirclePoints(1, 2f, new Vector3(1, 1, 0), 4);
        Assert.Equal(1f, point.x, 4);
        Assert.Equal(3f, point.y, 4);
    }

    [Fact]
    public void UpdateSpeedTunesEachBossTypeByRarityAndLeavesSecretBossesAlone()
    {
        Session.AtHome();
        BossContainer bosses = BossContainer.instance;
        // Setting slowDownTime to 9 on common, epic and secret bosses marks which values
        // UpdateSpeed overwrites. Rare bosses keep their loaded values.
        foreach (BossItemData boss in bosses.commonBoss.Concat(bosses.epicBoss).Concat(bosses.secretBoss)) boss.ballSpecificData.slowDownTime = 9f;

        bosses.UpdateSpeed();

        // These helpers use Single, which throws unless exactly one boss of the given type is in
        // the list. Each checked type must therefore appear once per rarity.
        BallSpecificData Common(BossBallType t) => bosses.commonBoss.Single(b => b.ballSpecificData.bossBallType == t).ballSpecificData;
        BallSpecificData Epic(BossBallType t) => bosses.epicBoss.Single(b => b.ballSpecificData.bossBallType == t).ballSpecificData;
        // SIMPLEROTATE is not tuned, so its marker 9 survives.
        Assert.Equal(9f, Common(BossBallType.SIMPLEROTATE).slowDownTime);
        // A SLOWONEDIRECTIONAL common boss gets four values set together: multiplier 1, divider 6,
        // slow time 1, fast time 1.5.
        Assert.Equal((1f, 6f, 1f, 1.5f), (Common(BossBallType.SLOWONEDIRECTIONAL).rotationSpeedMultiplier, Common(BossBallType.SLOWONEDIRECTIONAL).slowDownSpeedDivider, Common(BossBallType.SLOWONEDIRECTIONAL).slowDownTime, Common(BossBallType.SLOWONEDIRECTIONAL).fastSpeedTime));
        Assert.Equal(1.2f, Common(BossBallType.HIDEANDSEEK).slowDownTime);
        Assert.Equal(1f, Common(BossBallType.NONE).slowDownTime);
        Assert.Equal((0.8f, 0.3f), (Epic(BossBallType.RANDOMROTATE).rotationSpeedMultiplier, Epic(BossBallType.RANDOMROTATE).slowDownTime));
        Assert.Equal(1f, Epic(BossBallType.SELFROTATE).fastSpeedTime);
        // Every secret boss keeps the marker 9, so UpdateSpeed skips that rarity entirely.
        Assert.All(bosses.secretBoss, b => Assert.Equal(9f, b.ballSpecificData.slowDownTime));
    }
}
