/*
 * Holds shared strings so other scripts refer to one copy. These are tags for the boundary, the
 * balls, the boss knife and the game controller, plus layer names, the gameplay scene name, names
 * for stored counters and settings, data file names, a product identifier and two store links.
 */
using UnityEngine;

public static class GlobalStringsContainer
{
    public static string OUTERBOUNDARY = "BoundaryCollider";

    public static string SIMPLEBALLTAG = "SimpleBall";
    public static string BOSSBALLTAG = "BossBall";

    public static string BOSSKNIFE = "BossKnife";

    public static string GAMECONTROLLER = "GameController";

    public static string UILayer = "UI";
    public static string IGNORECOLLISIONLayer = "SlicedBallsLayer";

    /// <summary>
    /// Hashed once, when the class is first used, so callers can pass this integer to Animator
    /// methods instead of hashing the name each time.
    /// </summary>
    public static int circleAnimation = Animator.StringToHash("Circle1");

    public static string GAMEPLAYSCENENAME = "Gameplay";

    public static string TOTALCOINS = "TotalCoins";
    public static string GAMESPLAYED = "GamesPlayedCount";
    public static string HIGHSCORE = "HighScore";
    public static string DEFEATEDBOSSES = "DefeatedBossCount";

    public static string VIBRATION = "Vibration";
    public static string SOUND = "Sound";

    public static string TASKCONTAINERFILE = "TaskDataFile.txt";
    public static string BOSSCONTAINERFILE = "BossDataFile.txt";
    public static string KNIFECONTAINERFILE = "KnifeDataFile.txt";

    public static string REMOVEADS = "com.example.app.noads";
    public static string RATEUS = "market://details?id=com.example.app";
    public static string MOREGAMES = "https://play.google.com/store/apps/developer?id=Example+Studio";
    
}
