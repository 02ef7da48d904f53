// An example host: loads the plugin as BepInEx would and plays the game.
using P_Loss;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Kept so StartLevel can spare every behaviour on the loader object, plugin included, and
    /// EndLevel can submit through it.
    /// </summary>
    private static LeaderboardController leaderboard;

    /// <summary>
    /// Reads args[0] as menu frames, args[2] as the level's points and args[1] as level frames; "30
    /// 120 500" gives 30 menu frames, then a 500-point level run for 120 frames, then 60 more
    /// frames before the money is printed.
    /// </summary>
    public static void Main(string[] args)
    {
        Load();
        RunFrames(int.Parse(args[0]));
        StartLevel(int.Parse(args[2]), "");
        RunFrames(int.Parse(args[1]));
        EndLevel("");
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
        // Drops the previous level's components, so MonoSingleton lookups, which take the first
        // live match, find this level's StatsManager and FinalRank.
        UnityEngine.Object.Live.RemoveAll(behaviour => behaviour.gameObject != leaderboard.gameObject);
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
        // Read after the level's frames have run, so any change made to the points during them is
        // what gets added to money.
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
