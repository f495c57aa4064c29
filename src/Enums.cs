/// <summary>
/// Rarity of a knife in the knife shop.
/// </summary>
public enum KnifeSelectionType
{
    COMMON,
    EPIC,
    RARE,
    SECRET
}

/// <summary>
/// Rarity of a boss in the boss shop.
/// </summary>
public enum BossSelectionType
{
    COMMON,
    EPIC,
    RARE,
    SECRET
}

/// <summary>
/// How a boss ball moves during its fight.
/// </summary>
public enum BossBallType
{
    NONE,
    SIMPLEROTATE,
    SLOWONEDIRECTIONAL,
    HIDEANDSEEK,
    RANDOMROTATE,
    SELFROTATE
}

/// <summary>
/// The boss's reaction faces.
/// </summary>
public enum BOSS_Sprite_Type
{
    HAPPY,
    SAD,
    BORED
}

/// <summary>
/// What a secret boss waits for before it unlocks.
/// </summary>
public enum BossUnlockingRequirement
{
    COMPLETETROPHIES,
    CLICK,
    UNLOCKKNIVES,
    PLAYGAMES,
    DEFEATBOSS,
    HIGHSCORE
}

/// <summary>
/// The event a trophies task counts.
/// </summary>
public enum TaskType
{
    COLLECTCOINS,
    DEFEATBOSS,
    COMPLETEMISSION,
    UNLOCKKNIVES,
    SLICESTREAK,
    PLAYGAMES,
    SLICEENEMYBALLS
}

/// <summary>
/// The ad a ShowAdButton shows.
/// </summary>
public enum AdButtonType
{
    MAINMENU_AD,
    GPSTART_AD,
    GPEND_AD,
    DAILYREWARD_AD,
    KNIFESHOP_AD,
    BOSSSHOP_AD,
    TROPHIESSHOP_AD
}

/// <summary>
/// The button an analytics event or link button stands for.
/// </summary>
public enum FBAnalyticsEvent
{
    RATEUS,
    MOREGAMES,
    REMOVEADS
}
