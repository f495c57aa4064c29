/*
 * Drives the knife and boss shops through Session commands and checks what the screens show, which
 * coins are taken, what gets unlocked and what is saved. Most tests start at the home screen on a
 * fresh data folder. BossesDiscovered instead prepares boss data in one session, quits, and starts
 * a second session on the same folder, so the discovered count is read back at start-up. Cell
 * numbers in click commands are tied to knife and boss entries only by what each test asserts
 * about them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static KnifeSelection Knives => KnifeSelection.instance;

    /// <summary>A session at home whose saved data has the given number of bosses discovered.</summary>
    static Session BossesDiscovered(int count)
    {
        var first = Session.AtHome();
        BossSerializableData saved = BossContainer.instance.bossPersistentData;
        // Concat orders the bosses as common, then epic, then rare, so Take unlocks the first
        // count of that sequence. Secret bosses are never touched, and a count above the three
        // lists' total unlocks all of them.
        foreach (BossLockedStatus status in saved.commonBossDataList.Concat(saved.epicBossDataList).Concat(saved.rareBossDataList).Take(count)) status.Unlock();
        // The second AtHome reuses DataDir, so the test relies on Quit putting the unlocked
        // statuses where the new session loads them.
        first.Host.Quit();
        return Session.AtHome(first.DataDir);
    }

    [Fact]
    public void AKnifeCellShowsItsKnifeOrTheLockedSpriteInItsRarityColourAndEquipsUnlockedOnes()
    {
        var session = Session.AtHome();
        session.Run("click KnifeShopButton", "wait 1");

        // A locked epic cell shows no name and the locked sprite tinted epic, and the equipped
        // knife stays Kitchen Knife.
        session.Run("click KnifeCell(Clone) 4");
        Assert.Equal("", Knives.knifeNameText.text);
        Assert.Equal(Knives.lockedSprite, Knives.knifeImage.sprite);
        Assert.Equal(Knives.epicKnifeColor, Knives.knifeImage.color);
        Assert.Equal("Kitchen Knife", Session.One<Knife>().GetComponent<SpriteRenderer>().sprite.name);

        session.Run("click KnifeCell(Clone) 9");
        Assert.Equal("Discover 3 bosses to get this knife", Knives.knifeNameText.text);

        // Clicking an unlocked cell equips its knife. The outline then marks Live<KnifeItem>()[0]
        // and not [3], so cell 1 is expected to be the first live knife cell.
        session.Run("click KnifeCell(Clone) 1");
        Assert.Equal("Kitchen Knife", Knives.knifeNameText.text);
        Assert.Equal("Kitchen Knife", Session.One<Knife>().knifeData.knifeName);
        Assert.Equal(Knives.unlockedColor, Knives.knifeImage.color);
        Assert.False(Session.Live<KnifeItem>()[3].outline.enabled);
        Assert.True(Session.Live<KnifeItem>()[0].outline.enabled);
    }

    [Fact]
    public void TheKnifeUnlockTakesItsPriceOnlyFromThoseWhoHaveItAndSavesARandomLockedKnife()
    {
        var session = Session.AtHome();
        // One coin short, the click must neither take coins nor open the unlock screen.
        PlayerPrefManager.Coins = Knives.unlockKnifePrice - 1;
        session.Run("click KnifeShopButton", "wait 1", "click UnlockKnifeButton");
        Assert.Equal(Knives.unlockKnifePrice - 1, PlayerPrefManager.Coins);
        Assert.False(Knives.unlockknifeUI.activeSelf);

        // With five coins over the price, exactly the price is taken and 5 are left.
        PlayerPrefManager.Coins = Knives.unlockKnifePrice + 5;
        session.Run("click UnlockKnifeButton");
        Assert.Equal(5, PlayerPrefManager.Coins);
        string drawn = session.Run("wait 6");

        // Single fails unless exactly one knife other than the starting one was unlocked. Secret
        // knives are left out of this search.
        KnifeItemData knife = KnifeContainer.instance.commonKnives.Concat(KnifeContainer.instance.epicKnives).Concat(KnifeContainer.instance.rareKnives)
            .Single(k => !k.isLocked && k.knifeName != "Kitchen Knife");
        Assert.Equal(knife.knifeName, Knives.unlockingKnifeText.text);
        Assert.Contains("[sound] KnifeUnlock", drawn);
        // The same unlock counts once towards the UNLOCKKNIVES task and releases the secret boss
        // whose requirement is UNLOCKKNIVES.
        Assert.Equal(1, TaskContainer.instance.taskItemsList.Single(t => t.taskType == TaskType.UNLOCKKNIVES).taskCurrentProgress);
        Assert.False(BossContainer.instance.secretBoss.Single(b => b.secretBossData.bossUnlockingRequirement == BossUnlockingRequirement.UNLOCKKNIVES).ballSpecificData.isLocked);

        session.Run("click UseKnifeButton");
        Assert.Equal(knife.knifeName, Session.One<Knife>().knifeData.knifeName);
        // After Quit, the saved file must hold two unlocked statuses: Kitchen Knife and the drawn
        // knife.
        session.Host.Quit();
        var statuses = BayatGames.SaveGamePro.SaveGame.Load<KnifeSerializableData>(GlobalStringsContainer.KNIFECONTAINERFILE);
        Assert.Equal(2, statuses.commonKnives.Concat(statuses.epicKnives).Concat(statuses.rareKnives).Count(s => !s.isLocked));
    }

    [Fact]
    public void EveryEighthDiscoveredBossLetsTheRewardUnlockTheNextSecretKnifeAndSecretKnivesMeetTheirRequirements()
    {
        // With seven bosses already discovered, the claim button starts disabled, and the stage-1
        // boss fight brings the count to 8/8.
        var session = BossesDiscovered(7);
        Assert.False(BossSelection.instance.claimRewardButton.interactable);
        session.Run("click PlayButton");
        session.DefeatBoss(session.ReachBoss());

        Assert.Equal("8/8", BossSelection.instance.bossKilledText.text);
        Assert.True(BossSelection.instance.claimRewardButton.interactable);
        // By now secret knife 201 is unlocked, while 200 stays locked until the reward is claimed.
        Assert.False(KnifeContainer.instance.GetKnifeByID(201).isLocked);
        Assert.True(KnifeContainer.instance.GetKnifeByID(200).isLocked);

        // Claiming disables the button again and unlocks 200 in the container and in the
        // persistent secretKnives list, with no quit in between.
        session.Run("click ClaimKnifeButton");
        Assert.False(BossSelection.instance.claimRewardButton.interactable);
        Assert.False(KnifeContainer.instance.GetKnifeByID(200).isLocked);
        Assert.Contains(KnifeContainer.instance.knifePersistentData.secretKnives, s => s.ID == 200 && !s.isLocked);
    }

    [Fact]
    public void BossesDiscoveredPastTheEighthStillLetTheRewardBeClaimed()
    {
        // With nine bosses already discovered plus the stage-1 fight, the count is past eight and
        // the button must still become interactable.
        var session = BossesDiscovered(9);
        session.Run("click PlayButton");

        session.DefeatBoss(session.ReachBoss());

        Assert.True(BossSelection.instance.claimRewardButton.interactable);
    }

    [Fact]
    public async System.Threading.Tasks.Task UnlockingMoreBossesThanAreLockedUnlocksEveryOneAndReturns()
    {
        Session.AtHome();

        // The call runs on a pool thread and WaitAsync allows it ten seconds. A call that keeps
        // searching for locked bosses after none are left then fails with a TimeoutException
        // instead of stalling the run.
        await System.Threading.Tasks.Task.Run(() => BossSelection.instance.UnlockRandomBosses(100)).WaitAsync(System.TimeSpan.FromSeconds(10));

        // 100 is more than the number of locked bosses, so every boss, secret ones included, must
        // end up unlocked.
        Assert.Empty(BossContainer.instance.GetAllLockedBosses());
        Assert.All(BossContainer.instance.secretBoss, b => Assert.False(b.ballSpecificData.isLocked));
    }

    [Fact]
    public void WithNothingLeftToUnlockTheShopsUnlockButtonsDoNothing()
    {
        var session = Session.AtHome();
        // Everything is unlocked in memory only, with no restart, so the shop sees nothing left to
        // draw.
        foreach (BossItemData locked in BossContainer.instance.GetAllLockedBosses()) locked.ballSpecificData.isLocked = false;
        foreach (KnifeItemData locked in KnifeContainer.instance.GetAllLockedKnives()) locked.isLocked = false;
        PlayerPrefManager.Coins = 1000;

        // The back button and wait return to home before the knife shop opens. The six-second
        // waits cover any draw that might start.
        session.Run("click BossShopButton", "wait 1", "click UnlockBossButton", "wait 6", "click BossShopBackButton", "wait 1");
        session.Run("click KnifeShopButton", "wait 1", "click UnlockKnifeButton", "wait 6");

        Assert.Equal(1000, PlayerPrefManager.Coins);
        Assert.False(BossSelection.instance.unlockknifeUI.activeSelf);
        Assert.False(Knives.unlockknifeUI.activeSelf);
    }

    [Fact]
    public void ABossCellShowsItsNameAndHealthOrItsSecretRequirement()
    {
        var session = Session.AtHome();
        // The boss is unlocked before the shop opens, and cell 2 is expected to show commonBoss[1]
        // with one active health image per point of healthCount.
        BossItemData defeated = BossContainer.instance.commonBoss[1];
        defeated.ballSpecificData.isLocked = false;
        session.Run("click BossShopButton", "wait 1");

        session.Run("click BossCell(Clone) 2");
        Assert.Equal(defeated.ballSpecificData.ballName, BossSelection.instance.knifeNameText.text);
        Assert.Equal(defeated.ballSpecificData.healthCount, BossSelection.instance.bossHealthImages.Count(h => h.activeSelf));

        // Cell 14 is expected to be secretBoss[3], so it shows its requirement text, no health
        // images and the secret colour.
        session.Run("click BossCell(Clone) 14");
        Assert.Equal(BossContainer.instance.secretBoss[3].secretBossData.secretBossUnlockingReqText, BossSelection.instance.knifeNameText.text);
        Assert.DoesNotContain(BossSelection.instance.bossHealthImages, h => h.activeSelf);
        Assert.Equal(BossSelection.instance.secretKnifeColor, BossSelection.instance.knifeImage.color);
    }

    [Fact]
    public void TheBossUnlockRunsOnlyForFiveHundredCoinsForFiveSecondsAndTheVideoButtonGivesFifty()
    {
        var session = Session.AtHome();
        // 499 is one under the 500 the unlock costs, so nothing is taken and no unlock screen
        // opens.
        PlayerPrefManager.Coins = 499;
        session.Run("click BossShopButton", "wait 1", "click UnlockBossButton");
        Assert.Equal(499, PlayerPrefManager.Coins);
        Assert.False(BossSelection.instance.unlockknifeUI.activeSelf);

        // The video button adds 50, which takes the coins to 549, over the price. The unlock then
        // leaves 549 - 500 = 49.
        session.Run("click BossVideoButton");
        Assert.Equal(549, PlayerPrefManager.Coins);

        session.Run("click UnlockBossButton");
        Assert.Equal(49, PlayerPrefManager.Coins);
        session.Run("wait 6");
        Assert.True(BossSelection.instance.knifeUnlockedUI.activeSelf);
        // Exactly one boss counts as unlocked after this single draw.
        Assert.Single(BossContainer.instance.GetAllUnlockedBosses());
    }

    [Fact]
    public void ABossFoundByTheRouletteCountsAtOnceTowardsTheReward()
    {
        // Seven bosses discovered plus the one the roulette draws gives 8/8 without any fight.
        var session = BossesDiscovered(7);
        PlayerPrefManager.Coins = 500;

        session.Run("click BossShopButton", "wait 1", "click UnlockBossButton", "wait 6");

        Assert.Equal("8/8", BossSelection.instance.bossKilledText.text);
        Assert.True(BossSelection.instance.claimRewardButton.interactable);
    }

    [Fact]
    public void SecretBossesUnlockByTheirRequirements()
    {
        var session = Session.AtHome();
        // Single also checks that each requirement belongs to exactly one secret boss.
        BossItemData Secret(BossUnlockingRequirement r) => BossContainer.instance.secretBoss.Single(b => b.secretBossData.bossUnlockingRequirement == r);

        // Knife 10 is unlocked in memory and cell 4 clicked before Play. After Play, the CLICK
        // boss is released but the PLAYGAMES boss is not.
        KnifeContainer.instance.GetKnifeByID(10).isLocked = false;
        session.Run("click KnifeShopButton", "wait 1", "click KnifeCell(Clone) 4", "click KnifeShopBackButton", "wait 1");
        session.Run("click PlayButton");
        Assert.False(Secret(BossUnlockingRequirement.CLICK).ballSpecificData.isLocked);
        Assert.True(Secret(BossUnlockingRequirement.PLAYGAMES).ballSpecificData.isLocked);

        // Clearing every wave of stage 1 without fighting its boss releases only the
        // COMPLETETROPHIES boss among those checked.
        foreach (int[] wave in Catalogue.Stages[0]) session.ClearWave();
        Assert.False(Secret(BossUnlockingRequirement.COMPLETETROPHIES).ballSpecificData.isLocked);
        Assert.True(Secret(BossUnlockingRequirement.HIGHSCORE).ballSpecificData.isLocked);
        Assert.True(Secret(BossUnlockingRequirement.DEFEATBOSS).ballSpecificData.isLocked);
        Assert.True(Secret(BossUnlockingRequirement.UNLOCKKNIVES).ballSpecificData.isLocked);
    }
}
