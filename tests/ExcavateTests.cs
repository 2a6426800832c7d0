using System;
using System.IO;
using Teacher;
using UnityEngine;
using Xunit;

// The dig game: plays and refill, the board and its treasures, rewards, collections and recall.
[Collection("Game")]
public class ExcavateTests
{
    /// <summary>
    /// Writes a save under dataDir as the game does: levels 1001-1012 cleared (the office is open)
    /// and teachers 1001-1004 unlocked at the given levels (their sum sets the professional rank).
    /// </summary>
    public static void PrepareOffice(string dataDir, params int[] teacherLevels)
    {
        var before = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        try
        {
            EngineLoop.Reset();
            PlayState state = null;
            LocalDataManager.Load<PlayState>(data => state = data);
            for (var id = 1001; id <= 1013; id++)
            {
                var level = state.PlayRiddleStates.Get(id);
                level.IsUnlock = true;
                level.ClearCount = id <= 1012 ? 1 : 0;
            }
            for (var i = 0; i < 4; i++)
            {
                var id = (1001 + i).ToString();
                state.TeacherState._Dic[id] = new TeacherCharacterData(id, i < teacherLevels.Length ? teacherLevels[i] : 0);
            }
            LocalDataManager.Save(state);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", before);
            EngineLoop.Reset();
        }
    }

    [Fact]
    public void Prep()
    {
        var dir = Environment.GetEnvironmentVariable("DIG_PREP");
        if (dir != null)
        {
            PrepareOffice(dir, 2, 1);
        }
    }
}
