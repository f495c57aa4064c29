/*
 * Exposes the saved coin count, games played, high score, defeated boss count and the vibration
 * and sound settings as static int properties over Unity PlayerPrefs, each under a key from
 * GlobalStringsContainer.
 */
using UnityEngine;

public static class PlayerPrefManager 
{
    /// <summary>
    /// Each setter calls PlayerPrefs.Save right after writing, so a value is flushed to storage on
    /// every assignment rather than only at application quit.
    /// </summary>
    public static int Coins
    {
        get
        {
            return PlayerPrefs.GetInt(GlobalStringsContainer.TOTALCOINS, 0);
        }
        set
        {
            PlayerPrefs.SetInt(GlobalStringsContainer.TOTALCOINS, value);
            PlayerPrefs.Save();
        }
    }
    public static int GamesPlayed
    {
        get
        {
            return PlayerPrefs.GetInt(GlobalStringsContainer.GAMESPLAYED, 0);
        }
        set
        {
            PlayerPrefs.SetInt(GlobalStringsContainer.GAMESPLAYED, value);
            PlayerPrefs.Save();
        }
    }
    public static int HighScore
    {
        get
        {
            return PlayerPrefs.GetInt(GlobalStringsContainer.HIGHSCORE, 0);
        }
        set
        {
            PlayerPrefs.SetInt(GlobalStringsContainer.HIGHSCORE, value);
            PlayerPrefs.Save();
        }
    }
    public static int DefeatedBoss
    {
        get
        {
            return PlayerPrefs.GetInt(GlobalStringsContainer.DEFEATEDBOSSES, 0);
        }
        set
        {
            PlayerPrefs.SetInt(GlobalStringsContainer.DEFEATEDBOSSES, value);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// The counters read 0 when never saved, but VIBRATION and SOUND read 1 when no value is
    /// stored, so both start switched on.
    /// </summary>
    public static int VIBRATION
    {
        get
        {
            return PlayerPrefs.GetInt(GlobalStringsContainer.VIBRATION, 1);
        }
        set
        {
            PlayerPrefs.SetInt(GlobalStringsContainer.VIBRATION, value);
            PlayerPrefs.Save();
        }
    }
    public static int SOUND
    {
        get
        {
            return PlayerPrefs.GetInt(GlobalStringsContainer.SOUND, 1);
        }
        set
        {
            PlayerPrefs.SetInt(GlobalStringsContainer.SOUND, value);
            PlayerPrefs.Save();
        }
    }

}
