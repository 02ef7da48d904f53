// An example host: loads the plugin as BepInEx would and plays the game.
using System;
using P_Loss;
using UnityEngine;

public static class Host
{
    private static LeaderboardController leaderboard;

    public static void Main(string[] args)
    {
        var mode = args.Length > 3 ? args[3] : "";
        GameProgressSaver.AddMoney(1000);
        Load();
        RunFrames(int.Parse(args.Length > 0 ? args[0] : "5"));
        StartLevel(int.Parse(args.Length > 2 ? args[2] : "100"), mode);
        RunFrames(int.Parse(args.Length > 1 ? args[1] : "60"));
        EndLevel(mode);
        RunFrames(60);
        Console.WriteLine("Money: " + GameProgressSaver.GetMoney());
    }

    public static void Load()
    {
        SceneHelper.CurrentScene = "Main Menu";
        var loader = new GameObject();
        loader.AddComponent<HudMessageReceiver>();
        leaderboard = loader.AddComponent<LeaderboardController>();
        loader.AddComponent<UltraPoorPlugin>();
    }

    public static void StartLevel(int points, string mode)
    {
        SceneHelper.CurrentScene = "Level";
        SceneHelper.IsPlayingCustom = mode == "custom";
        var level = new GameObject();
        level.AddComponent<StatsManager>().levelStarted = true;
        level.AddComponent<FinalRank>().totalPoints = points;
        if (mode != "noplayer")
        {
            level.AddComponent<NewMovement>();
        }
    }

    public static void RunFrames(int count, float deltaTime = 1 / 60f)
    {
        for (var i = 0; i < count; i++)
        {
            UnityEngine.Object.RunFrame(deltaTime);
        }
    }

    public static void EndLevel(string mode)
    {
        MonoSingleton<StatsManager>.Instance.levelStarted = false;
        var points = MonoSingleton<FinalRank>.Instance.totalPoints;
        Console.WriteLine("Level P: " + points);
        GameProgressSaver.AddMoney(points);
        if (mode == "cybergrind")
        {
            leaderboard.SubmitCyberGrindScore();
        }
        else
        {
            leaderboard.SubmitLevelScore();
        }
    }
}
