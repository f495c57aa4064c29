/// <summary>
/// Holds what a secret knife waits for before it unlocks.
/// </summary>
public static class SecretKnifeUnlocker
{
    public enum KnnifeUnlockingRequirement
    {
        BOSSES,
        HIGHSCORE
    }
}
