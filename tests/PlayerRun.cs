using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Runs the start (player/) as a player would: a new process fed with commands, one a line, over
/// a save folder of its own; the game server stand-in runs in this process on a free port.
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
    /// Plays the commands and returns all the start printed.
    /// </summary>
    public string Play(params string[] commands)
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
        using (var process = Process.Start(info))
        {
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEndAsync();
            foreach (var command in commands)
            {
                process.StandardInput.WriteLine(command);
            }
            process.StandardInput.Close();
            if (!process.WaitForExit(120000))
            {
                process.Kill(true);
            }
            return output.Result + error.Result;
        }
    }

    private static string AssetsDir()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            var assets = Path.Combine(dir.FullName, "Assets");
            if (Directory.Exists(Path.Combine(assets, "StreamingAssets")))
            {
                return assets;
            }
        }
        throw new DirectoryNotFoundException("Assets");
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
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
