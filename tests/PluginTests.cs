using HarmonyLib;
using P_Loss;
using Xunit;

public class PluginTests : IDisposable
{
    private readonly StringWriter output = new();

    public PluginTests()
    {
        UnityEngine.Object.Live.Clear();
        GameProgressSaver.GetGeneralProgress().money = 0;
        Console.SetOut(output);
        Host.Load();
    }

    public void Dispose() => new Harmony("BrataTro.UltraPoor").UnpatchAll("BrataTro.UltraPoor");

    /// <summary>
    /// Counts occurrences: text appearing three times splits the output into four pieces, giving 3.
    /// </summary>
    private int Count(string text) => output.ToString().Split(text).Length - 1;

    [Fact]
    public void LoadStartsThePluginAndLogsTheMoney()
    {
        Host.RunFrames(1);
        Assert.Equal(1, Count("Money: 0"));
    }

    [Fact]
    public void MenuWarningShowsInEachOfTheFirst250MenuFramesOnly()
    {
        Host.RunFrames(260);
        Assert.Equal(250, Count("every millisecond"));
    }

    [Fact]
    public void LevelDrainTakesOnePointAFrameOnceAMillisecondHasPassed()
    {
        Host.StartLevel(10, "");
        // Thirty frames of 0.0005 s make 15 ms; ending at -5 from 10 means fifteen points were
        // taken and points may go below zero.
        Host.RunFrames(30, 0.0005f);
        Assert.Equal(-5, MonoSingleton<FinalRank>.Instance.totalPoints);
    }

    [Theory]
    [InlineData("", 120, 0)]
    [InlineData("custom", 60, 0)]
    [InlineData("noplayer", 60, 1)]
    public void MoneyFixPaysTheLevelAgainHalfASecondLaterOutsideCustomLevels(string mode, int money, int failures)
    {
        Host.StartLevel(1, "");
        Host.RunFrames(1);
        Host.EndLevel("");
        Host.RunFrames(1);
        Host.StartLevel(61, mode);
        Host.RunFrames(1);
        Host.EndLevel(mode);
        // 29 frames of 1/60 s is about 0.48 s after EndLevel and 31 frames about 0.52 s,
        // bracketing the half-second mark.
        Host.RunFrames(29);
        Assert.Equal(60, GameProgressSaver.GetMoney());
        Host.RunFrames(2);
        Assert.Equal(money, GameProgressSaver.GetMoney());
        Assert.Equal(failures, Count("Failed at fixing Money"));
    }

    [Theory]
    [InlineData("")]
    [InlineData("cybergrind")]
    public void NoScoreReachesTheLeaderboard(string mode)
    {
        Host.RunFrames(1);
        Host.StartLevel(0, mode);
        Host.EndLevel(mode);
        Assert.Equal(0, Count("submitted"));
    }
}
