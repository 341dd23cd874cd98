using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start program does (Program.Setup, the host's builders, typed commands)
/// on a fresh stand-in, a temporary data folder and a fixed seed.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// A new process of the game: the stand-in and the game's singletons start empty; the `first`
    /// commands run before the first frame.
    /// </summary>
    protected void Boot(PLATFORM platform = PLATFORM.Oculus, params string[] first)
    {
        StandIn.Reset();
        StandIn.ResetPlatformServers();
        foreach (Type t in new[] { typeof(GameData), typeof(SaveDataManager), typeof(Quadavik.Controller.CustomController) })
            typeof(Singleton<>).MakeGenericType(t).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Program.Setup(platform, Data, 7);
        Do(first);
        StandIn.Run(3f);
        Assert.Equal("CS_Main", SceneManager.GetActiveScene().name);
    }

    /// <summary>Runs typed commands as the player types them; returns the last output.</summary>
    protected string Do(params string[] lines)
    {
        string output = "";
        foreach (string line in lines)
            output = Commands.Execute(line);
        return output;
    }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    protected static string TextOf(string path) { return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text; }

    protected GameData GD { get { return GameData.GetInstance; } }

    public void Dispose()
    {
        StandIn.Reset();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
