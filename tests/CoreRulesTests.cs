/*
 * Unit tests of the game's core services, run in-process without the player: saving and loading
 * with a backup, BigDecimal string arithmetic and its short form, the RPN formula evaluator,
 * EventCentre broadcasts, and TimerManager on the engine loop's clock. The constructor points
 * GAME_DATA_DIR at a fresh folder and clears EngineLoop and LocalDataManager's static flags.
 * Dispose clears them again and deletes the folder, so tests in the Game collection leak no saves
 * or flags into each other.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game's core rules: saves, big numbers, formulas, events and timers.
[Collection("Game")]
public class CoreRulesTests : IDisposable
{
    private readonly string _DataDir;

    public CoreRulesTests()
    {
        // xUnit builds a new instance for each test, so every test starts with an empty folder.
        _DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", _DataDir);
        EngineLoop.Reset();
        LocalDataManager.RefuseSave = false;
        // _LoadError is static with a non-public setter, so reflection clears it; the corrupt-save
        // test leaves it raised.
        typeof(LocalDataManager).GetProperty("_LoadError").GetSetMethod(true).Invoke(null, new object[] { false });
    }

    public void Dispose()
    {
        LocalDataManager.RefuseSave = false;
        EngineLoop.Reset();
        if (Directory.Exists(_DataDir))
        {
            Directory.Delete(_DataDir, true);
        }
    }

    private static GameSettings LoadSettings()
    {
        GameSettings loaded = null;
        LocalDataManager.Load<GameSettings>(data => loaded = data);
        return loaded;
    }

    private string[] SaveFiles()
    {
        // Saves land in the Local subfolder; Directory.GetFiles throws if that folder does not
        // exist.
        return Directory.GetFiles(Path.Combine(_DataDir, "Local"));
    }

    [Fact]
    public void SaveLoadsBack()
    {
        var settings = LoadSettings();
        settings.Set("Sound", "OFF");
        Assert.True(LocalDataManager.Save(settings));
        Assert.Equal("OFF", LoadSettings().Get("Sound"));
    }

    [Fact]
    public void CorruptSaveFallsBackToBackupThenResets()
    {
        var settings = LoadSettings();
        settings.Set("Sound", "OFF");
        LocalDataManager.Save(settings);
        LocalDataManager.BackUp(settings);
        var files = SaveFiles();
        // One main save and one backup.
        Assert.Equal(2, files.Length);
        Assert.False(LocalDataManager._LoadError);

        // Either file may be the main save: spoiling each in turn, the other still gives the data.
        foreach (var spoilt in files)
        {
            var kept = File.ReadAllText(spoilt);
            File.WriteAllText(spoilt, "not a save");
            Assert.Equal("OFF", LoadSettings().Get("Sound"));
            File.WriteAllText(spoilt, kept);
        }
        Assert.False(LocalDataManager._LoadError);

        // Both corrupt: the data is reset and the load error raised.
        foreach (var file in files)
        {
            File.WriteAllText(file, "not a save");
        }
        // An unset key reads as an empty string, the sign that the data was reset.
        Assert.Equal("", LoadSettings().Get("Sound"));
        Assert.True(LocalDataManager._LoadError);
    }

    [Fact]
    public void RefuseSaveBlocksWriting()
    {
        var settings = LoadSettings();
        LocalDataManager.RefuseSave = true;
        settings.Set("Sound", "OFF");
        Assert.False(LocalDataManager.Save(settings));
        LocalDataManager.RefuseSave = false;
        // Nothing was written, so the fresh load has no Sound key.
        Assert.Equal("", LoadSettings().Get("Sound"));
    }

    [Fact]
    public void BigDecimalSumDifferenceAndScientificForm()
    {
        // The carry runs through all 21 nines into a 22nd digit.
        Assert.Equal("1000000000000000000001", BigDecimal.Add("999999999999999999999", "2"));
        Assert.Equal("-5", BigDecimal.Sub("5", "10"));
        // The short form keeps two decimals, so 12.345 gives 12.34, not 12.35; at 16 digits the
        // suffix is aa, with a space before it.
        Assert.Equal("1.23K", BigDecimal.ToScientific("1234"));
        Assert.Equal("1.23M", BigDecimal.ToScientific("1234567"));
        Assert.Equal("12.34", BigDecimal.ToScientific("12.345"));
        Assert.Equal("1.23 aa", BigDecimal.ToScientific("1234567890123456"));
        Assert.Equal("-1.23 aa", BigDecimal.ToScientific("-1234567890123456"));
    }

    [Fact]
    public void BigDecimalProductsKeepTheSignAndZeroAndPowersStartAtOne()
    {
        Assert.Equal("-0.01", BigDecimal.Mul("-0.1", "0.1"));
        // 0.5 times 0.5 with the flag true comes back as 0, and a product with 0 gives 0.
        Assert.Equal("0", BigDecimal.Mul("0.5", "0.5", true));
        Assert.Equal("0", BigDecimal.Mul("1.5", "0", false));
        Assert.Equal("1", BigDecimal.Pow(1.5f, 0));
    }

    [Fact]
    public void RpnEvaluatesConfigFormulas()
    {
        var rpn = new RPN();
        Assert.True(rpn.Parse("1.11^2*2*400*30*0.15+1.155^2*2*30*1.4"));
        // 1.2321*3600 is 4435.56 and 1.334025*84 is 112.0581, summing to 4547.6181, checked to 6
        // decimals.
        Assert.Equal(1.2321 * 2 * 400 * 30 * 0.15 + 1.334025 * 2 * 30 * 1.4, rpn.Evaluate(), 6);
        Assert.True(rpn.Parse("(2+3)*4-10/5"));
        Assert.Equal(18, rpn.Evaluate(), 6);
        // An unclosed parenthesis makes Parse return false.
        Assert.False(rpn.Parse("2*(3+"));
    }

    [Fact]
    public void EventCentreDeliversArgsUntilRemoved()
    {
        var received = 0;
        Action<OnAppPauseArgs> listener = args => received += args.isPause ? 1 : 10;
        EventCentre.AddListener(GameEventType.OnAppPause, listener);
        EventCentre.Broadcast(GameEventType.OnAppPause, new OnAppPauseArgs { isPause = true });
        EventCentre.RemoveListener(GameEventType.OnAppPause, listener);
        EventCentre.Broadcast(GameEventType.OnAppPause, new OnAppPauseArgs { isPause = false });
        // The first broadcast adds 1 and the second would add 10, so a total of 1 shows that
        // removal stopped delivery.
        Assert.Equal(1, received);
    }

    [Fact]
    public void TimerManagerRepeatsOnTheLoopClock()
    {
        var fired = 0;
        MonoSingleton<TimerManager>.Instance.AddTimerRepeat("test", 1f, () => fired++);
        // Ticks at 1, 2 and 3 s fall within 3.5 s; a fourth would need 4 s.
        EngineLoop.Run(3.5f);
        Assert.Equal(3, fired);
        MonoSingleton<TimerManager>.Instance.BreakTimer("test");
        // After BreakTimer, two more seconds add no calls.
        EngineLoop.Run(2f);
        Assert.Equal(3, fired);
    }
}
