using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as `dotnet run --project play` starts it, on a data folder of its own, with
/// the commands of play/ and what it printed.
/// </summary>
public sealed class Session
{
    public readonly StringWriter Output = new StringWriter();
    public readonly Host Host;
    public readonly string DataDir;

    public Session(string dataDir = null)
    {
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Time.timeScale = 1f;
        CustomAdsManager.rewardedVideoReady = false;
        UnityEngine.Random.InitState(7);
        Engine.Errors.Clear();
        Engine.Log = _ => { };
        Host = new Host(Output);
        Host.Start();
    }

    /// <summary>A session already past the splash screen, on the home screen.</summary>
    public static Session AtHome(string dataDir = null)
    {
        var session = new Session(dataDir);
        session.Run("wait 6.5");
        return session;
    }

    /// <summary>A session in stage 1, just after Play.</summary>
    public static Session Playing()
    {
        var session = AtHome();
        session.Run("click PlayButton");
        return session;
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int start = Output.GetStringBuilder().Length;
        foreach (string command in commands) Host.Execute(command);
        Assert.Empty(Engine.Errors);
        return Output.ToString().Substring(start);
    }

    public static T[] Live<T>() where T : Component
        => Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

    public static T One<T>() where T : Component => Live<T>().Single();

    public static GameObject Named(string name) => Engine.Objects.First(o => o.name == name);
}

public static class Play
{
    public static LevelInfo Level => GameManager.instance.levelManager.levelInfo;

    /// <summary>Slices every ball of the wave on screen, a throw each, then lets the next wave come.</summary>
    public static void ClearWave(this Session session)
    {
        int balls = Session.Live<SimpleBall>().Length;
        for (int i = 0; i < balls; i++) session.Run("throw hit", "wait 0.2");
        session.Run("wait 1");
    }

    /// <summary>From the start of a stage, clears its waves and waits for the boss fight to begin.</summary>
    public static BossBall ReachBoss(this Session session)
    {
        foreach (int[] wave in Catalogue.Stages[Level.levelNumber - 1]) session.ClearWave();
        session.Run("wait 5.5");
        return Session.One<BossBall>();
    }

    public static void DefeatBoss(this Session session, BossBall boss)
    {
        for (int i = 0; i < boss.bossItemData.ballSpecificData.healthCount; i++) session.Run("throw boss", "wait 0.2");
    }
}

public static class SessionCalls
{
    /// <summary>Runs a call of the game's own and returns what it printed.</summary>
    public static string Run(this Session session, System.Action call)
    {
        int start = session.Output.GetStringBuilder().Length;
        call();
        return session.Output.ToString().Substring(start);
    }
}
