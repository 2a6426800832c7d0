using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the start (player/) as a player would: a new process fed with commands, one a line, over
/// a save folder of its own; the game server stand-in runs in this process on a free port. Its
/// static members serve every test: the game in-process over a save folder, the assets and the
/// cutting of what the start printed.
/// </summary>
public sealed class PlayerRun : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-play-" + Guid.NewGuid().ToString("N"));
    public readonly int Port = FreePort();
    public readonly Dictionary<string, string> Env = new Dictionary<string, string>();
    private GameServer _Server;

    public PlayerRun(bool withServer = true)
    {
        if (withServer)
        {
            StartServer();
        }
    }

    public void StartServer()
    {
        _Server = _Server ?? new GameServer(Port);
    }

    public void StopServer()
    {
        _Server?.Dispose();
        _Server = null;
    }

    /// <summary>
    /// Plays the steps and returns all the start printed. A step is a command, or an action that
    /// runs once the commands before it are done (to start or stop the server meanwhile), or a
    /// Func that reads all printed so far and answers with the next command, as a player would.
    /// </summary>
    public string Play(params object[] steps)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.Environment["GAME_DATA_DIR"] = DataDir;
        info.Environment["GAME_ASSETS_DIR"] = AssetsDir();
        info.Environment["GAME_SERVER_URL"] = "http://127.0.0.1:" + Port;
        foreach (var pair in Env)
        {
            info.Environment[pair.Key] = pair.Value;
        }
        var output = new StringBuilder();
        using (var process = Process.Start(info))
        {
            process.OutputDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
            process.ErrorDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            var marks = 0;
            foreach (var step in steps)
            {
                if (step is Action || step is Func<string, string>)
                {
                    // The echo of a new command shows that every command before it has run.
                    var mark = "wait 0.00" + ++marks;
                    process.StandardInput.WriteLine(mark);
                    var until = DateTime.Now.AddSeconds(60);
                    while (!Printed(output, "> " + mark) && DateTime.Now < until)
                    {
                        Thread.Sleep(20);
                    }
                    if (step is Action action)
                    {
                        action();
                    }
                    else
                    {
                        string seen;
                        lock (output)
                        {
                            seen = output.ToString();
                        }
                        process.StandardInput.WriteLine(((Func<string, string>)step)(seen));
                    }
                }
                else
                {
                    process.StandardInput.WriteLine(step);
                }
            }
            process.StandardInput.Close();
            if (!process.WaitForExit(120000))
            {
                process.Kill(true);
            }
            process.WaitForExit();
        }
        return output.ToString();
    }

    private static bool Printed(StringBuilder output, string text)
    {
        lock (output)
        {
            return output.ToString().Contains(text);
        }
    }

    /// <summary>
    /// Sets the game up in-process over dataDir as the start does: the data and assets folders, a
    /// fresh engine, the gamedatas bundle and the configs. The caller's own controllers come after.
    /// </summary>
    public static void OpenGame(string dataDir)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Environment.SetEnvironmentVariable("GAME_ASSETS_DIR", AssetsDir());
        EngineLoop.Reset();
        AssetBundleManager.Instance.Init();
        AssetBundleManager.Instance.LoadAssetBundleAsync(AssetBundleNames.gamedatas.ToString());
        LocalConfigsCtrl.Init();
    }

    /// <summary>
    /// Runs work in the game opened over dataDir (see OpenGame; a new folder, deleted after, if
    /// none given), then puts the data folder back and resets the engine.
    /// </summary>
    public static T InGame<T>(string dataDir, Func<T> work)
    {
        var dir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-ingame-" + Guid.NewGuid().ToString("N"));
        var before = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        try
        {
            OpenGame(dir);
            return work();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", before);
            EngineLoop.Reset();
            if (dataDir == null && Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }
    }

    public static void InGame(string dataDir, Action work)
    {
        InGame(dataDir, () =>
        {
            work();
            return 0;
        });
    }

    // The game's Assets folder (the one holding StreamingAssets), found up from this file.
    public static string AssetsDir()
    {
        for (var dir = new DirectoryInfo(Path.GetDirectoryName(ThisFile())); dir != null; dir = dir.Parent)
        {
            var assets = Path.Combine(dir.FullName, "Assets");
            if (Directory.Exists(Path.Combine(assets, "StreamingAssets")))
            {
                return assets;
            }
        }
        throw new DirectoryNotFoundException("Assets");
    }

    private static string ThisFile([CallerFilePath] string path = "")
    {
        return path;
    }

    // What the nth (from 1) echo of that command printed, up to the next command.
    public static string Shown(string output, string command, int nth = 1)
    {
        var at = -1;
        for (var i = 0; i < nth; i++)
        {
            at = output.IndexOf("> " + command + "\n", at + 1);
        }
        Assert.True(at >= 0, "no " + command + " in\n" + output);
        var end = output.IndexOf("\n> ", at + 1);
        return end < 0 ? output.Substring(at) : output.Substring(at, end - at);
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Seconds since 1970, as the game's clock counts.
    /// </summary>
    public static int Now()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Loads one save (inside InGame), lets edit change it and writes it back.
    /// </summary>
    public static void Edit<T>(Action<T> edit) where T : ILocalData, new()
    {
        T data = default;
        LocalDataManager.Load<T>(loaded => data = loaded);
        edit(data);
        LocalDataManager.Save(data);
    }

    /// <summary>
    /// Opens levels 1001 to lastCleared + 1 and clears all but the last. Each cleared level's
    /// character is met (unlocked), so its unlock pop-up is not pending, and handed to met.
    /// </summary>
    public static void ClearLevels(PlayState play, int lastCleared, Action<Character.OwnCharacterData> met = null)
    {
        for (var id = 1001; id <= lastCleared + 1; id++)
        {
            play.PlayRiddleStates.Get(id).IsUnlock = true;
            play.PlayRiddleStates.Get(id).ClearCount = id <= lastCleared ? 1 : 0;
            var character = id <= lastCleared ? Character.CharacterCtrl.Instance.CheckLevel(id.ToString()) : null;
            if (character != null)
            {
                play.OwnCharacterState.GetCharacter(character.ID).IsUnlock = true;
                met?.Invoke(play.OwnCharacterState.GetCharacter(character.ID));
            }
        }
    }

    public void Dispose()
    {
        StopServer();
        if (Directory.Exists(DataDir))
        {
            Directory.Delete(DataDir, true);
        }
    }
}
