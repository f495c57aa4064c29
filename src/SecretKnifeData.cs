/*
 * Serializable progress record for a secret knife: its unlocking requirement, display text, and
 * current versus required progress.
 */
using System;
using KnnifeUnlockingRequirement = SecretKnifeUnlocker.KnnifeUnlockingRequirement;

[Serializable]
public class SecretKnifeData
{
    public KnnifeUnlockingRequirement bossUnlockingRequirement;

    public string secretBossUnlockingReqText = "Discover 20 bosses to get this knife";
    public int unlockingProgress;
    public int requiredProgress = 5;
}
