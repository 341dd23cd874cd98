using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: `dotnet run --project host -- [--platform Oculus|Steam|PS4] [--data DIR] [--seed N]`,
/// then one command a line on stdin (see Commands) until `quit` or end of input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        PLATFORM platform = PLATFORM.Oculus;
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        int seed = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--platform": platform = (PLATFORM)Enum.Parse(typeof(PLATFORM), args[i + 1], true); break;
                case "--data": data = args[i + 1]; break;
                case "--seed": seed = int.Parse(args[i + 1]); break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return;
            }
        }
        Setup(platform, data, seed);
        StandIn.Step();

        string line;
        while (!StandIn.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            string output = Commands.Execute(line);
            if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
        }
        if (!StandIn.QuitRequested) Application.Quit();
        StandIn.Step();
    }

    /// <summary>
    /// Points the stand-in at the data folder (Resources/ is beside the game assembly), sets the
    /// seed and the platform, registers every scene and prefab builder and loads `Start` (at the
    /// next frame).
    /// </summary>
    public static void Setup(PLATFORM platform, string dataDir, int seed)
    {
        Directory.CreateDirectory(dataDir);
        StandIn.DataPath = dataDir;
        StandIn.SetSeed(seed);
        GameData.GetInstance.platform = platform;
        StandIn.RegisterScene(SCENENAME.Start.ToString(), StartScene.Build);
        StandIn.RegisterScene(SCENENAME.Loading.ToString(), StartScene.Loading);
        StandIn.RegisterScene(SCENENAME.CS_Main.ToString(), MainScene.Build);
        StandIn.RegisterScene(SCENENAME.CS_Game.ToString(), GameScene.Build);
        StandIn.RegisterScene(SCENENAME.CS_Credit.ToString(), CreditScene.Build);
        StandIn.RegisterPrefab("ONSP_AudioSource", StartScene.AudioSourcePrefab);
        StandIn.RegisterPrefab("CameraHolder/CameraHolder_PSVR", Rig.PSVR);
        SceneManager.LoadScene(SCENENAME.Start.ToString());
    }
}
