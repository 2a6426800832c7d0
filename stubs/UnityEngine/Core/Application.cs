// Stand-in for UnityEngine.Application, SystemInfo and Screen: a desktop player whose data lives under GAME_DATA_DIR.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // The start program only ever plays.
        public static bool isPlaying
        {
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        // Env GAME_DATA_DIR, else GameData in the current directory; created if missing.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
                }
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(EngineLoop.AssetsRoot, "StreamingAssets"); }
        }

        public static string version
        {
            get { return "1.0.0"; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        // No browser here: the URL is logged.
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        // OnApplicationQuit, then the start program stops (EngineLoop.QuitRequested).
        public static void Quit()
        {
            EngineLoop.Quit();
        }

        // Scene objects play; prefab templates do not.
        public static bool IsPlaying(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
            return g == null || g.inScene;
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        English = 10,
        ChineseSimplified = 40
    }

    public enum ThreadPriority
    {
        BelowNormal = 1,
        High = 4
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Desktop"; }
        }
    }

    // The reference resolution of the game's canvases.
    public static class Screen
    {
        public static int width
        {
            get { return 1136; }
        }

        public static int height
        {
            get { return 640; }
        }
    }

    // Stand-in for UnityEngine.UnityException.
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
