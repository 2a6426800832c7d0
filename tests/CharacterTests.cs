using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Exceptional students (characters): unlocks and their pop-up, the list and levelling up, the
// bonuses, the 1017 skill and the list's guide.
[Collection("Game")]
public class CharacterTests
{
    private static readonly string[] Start = { "wait 3", "tap clickStartRange", "wait 3" };

    [Fact]
    public void Prep()
    {
        var dir = Environment.GetEnvironmentVariable("CHARS_PREP");
        if (dir == null) return;
        Prepare(dir, 1005, stars: 100, play: p => { p.OwnCharacterState.GetCharacter("1017").IsUnlock = true; p.OwnCharacterState.GetCharacter("1017").Level = 1; });
    }

    // ---- helpers ----

    /// <summary>
    /// Writes saves under dataDir as the game does: levels up to lastCleared cleared once, their
    /// characters unlocked (met, level 0), signed in today, the guides before the classroom done
    /// (and the list's unless asked), with that many stars; then lets play change the rest.
    /// </summary>
    private static void Prepare(string dataDir, int lastCleared, int stars = 0, Action<PlayState> play = null, bool listGuideDone = true)
    {
        InGame(dataDir, () =>
        {
            Edit<PlayerData>(data =>
            {
                data.starPoint = stars;
                data.heartPoint = 10;
                data.lastRecoverHP_Timestamp = Now();
            });
            Edit<PlayState>(data =>
            {
                for (var id = 1001; id <= lastCleared + 1; id++)
                {
                    data.PlayRiddleStates.Get(id).IsUnlock = true;
                    data.PlayRiddleStates.Get(id).ClearCount = id <= lastCleared ? 1 : 0;
                    var character = id <= lastCleared ? Character.CharacterCtrl.Instance.CheckLevel(id.ToString()) : null;
                    if (character != null)
                    {
                        data.OwnCharacterState.GetCharacter(character.ID).IsUnlock = true;
                        data.OwnCharacterState.GetCharacter(character.ID).Level = 0;
                    }
                }
                play?.Invoke(data);
            });
            Edit<Sign.SignDataRecord>(data => data._SignData.Add(new Sign.SignData { _SignTimeStampSecond = Now() }));
            Edit<GameSettings>(data =>
            {
                foreach (var guide in new[] { "EnterRiddle", "Riddle", "HangUpGame", "AnswerGame" })
                {
                    data.Set(guide, "Complete");
                }
                data.Set("LocalNotification_AutoPop", "True");
                if (listGuideDone)
                {
                    data.Set("ExStudent", "Complete");
                }
            });
            return 0;
        });
    }

    private static T Saved<T>(string dataDir) where T : ILocalData, new()
    {
        return InGame(dataDir, () =>
        {
            T data = default;
            LocalDataManager.Load<T>(loaded => data = loaded);
            return data;
        });
    }

    private static void Edit<T>(Action<T> edit) where T : ILocalData, new()
    {
        T data = default;
        LocalDataManager.Load<T>(loaded => data = loaded);
        edit(data);
        LocalDataManager.Save(data);
    }

    private static T InGame<T>(string dataDir, Func<T> work)
    {
        var before = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Environment.SetEnvironmentVariable("GAME_ASSETS_DIR", AssetsDir());
        try
        {
            EngineLoop.Reset();
            AssetBundleManager.Instance.Init();
            AssetBundleManager.Instance.LoadAssetBundleAsync(AssetBundleNames.gamedatas.ToString());
            LocalConfigsCtrl.Init();
            return work();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", before);
            EngineLoop.Reset();
        }
    }

    private static int Now()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    private static string AssetsDir([CallerFilePath] string thisFile = "")
    {
        return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(thisFile)), "Assets");
    }
}
