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
