using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One play of the example's scene in this process, with its own save folder: the typed commands
/// go through GameHost.Execute, and Dispose ends the play (OnApplicationQuit, everything destroyed).
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string dataPath;

    public Play(string tmpDataPath = null, DateTime? clockStart = null)
    {
        dataPath = tmpDataPath ?? Directory.CreateTempSubdirectory("game-test-").FullName;
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        GameHost.Start(clockStart);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        StringWriter tmpOutput = new StringWriter();
        foreach (string tmpLine in lines) GameHost.Execute(tmpLine, tmpOutput);
        return tmpOutput.ToString();
    }

    /// <summary>The text `show` prints for the object at that path.</summary>
    public string Text(string path)
    {
        Match tmpMatch = Regex.Match(Run("show " + path), "^" + Regex.Escape(path) + ": (.*)$", RegexOptions.Multiline);
        return tmpMatch.Success ? tmpMatch.Groups[1].Value.TrimEnd('\r') : null;
    }

    /// <summary>A new player who has completed the tutorial panel.</summary>
    public static Play Tutored(string tmpDataPath = null, DateTime? clockStart = null)
    {
        Play tmpPlay = new Play(tmpDataPath, clockStart);
        tmpPlay.Run("click Canvas/TutorialPanel/CompleteButton");
        return tmpPlay;
    }

    /// <summary>Quits, then starts a new play on the same save, seconds later by the clock.</summary>
    public Play Restart(double seconds = 0)
    {
        DateTime tmpClock = EngineHost.Now.AddSeconds(seconds);
        Dispose();
        return new Play(dataPath, tmpClock);
    }

    public void Dispose() => GameHost.Stop();
}
