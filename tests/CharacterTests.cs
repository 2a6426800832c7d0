/*
 * Drives the game through PlayerRun scripts to check the exceptional students: unlocking on a
 * level's first clear, taking them and levelling them up with stars, the bonuses they grant, the
 * 1017 skill and the list's guide. Each test writes saves with Prepare before the run. It then
 * plays a list of tap, wait and show steps that Join builds from the shared openings Start and
 * ToClassroom. Afterwards it reads the printed snapshots with Shown and Text, and the saves with
 * Saved. The last test plays nothing: it calls the character controller directly on saves prepared
 * in its own temporary folder, which it deletes afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

// Exceptional students (characters): unlocks and their pop-up, the list and levelling up, the
// bonuses, the 1017 skill and the list's guide.
[Collection("Game")]
public class CharacterTests
{
    /// <summary>
    /// Launch steps only: wait, tap the start area and wait again for the map.
    /// </summary>
    private static readonly string[] Start = { "wait 3", "tap clickStartRange", "wait 3" };

    /// <summary>
    /// The same opening, then it closes the new-teacher pop-up, which these tests expect to come
    /// first, and enters the classroom; if another pop-up came first, the close tap would miss.
    /// </summary>
    private static readonly string[] ToClassroom = { "wait 3", "tap clickStartRange", "wait 3", "tap Pop_NewTeacherUnlock(Clone)/m_CloseButton", "wait 1",
        "tap EnterClassroom/_Button", "wait 2" };

    [Fact]
    public void ALevelsFirstClearUnlocksItsCharacterWhosePopUpLeadsToTheClassroom()
    {
        using (var run = new PlayerRun())
        {
            // Only level 1001 is cleared, so the clear of 1002 below is its first.
            Prepare(run.DataDir, 1001);
            // The map's second tile is level 1002, whose first clear unlocks 1002.
            // Each pop-up that leads to another screen leaves with it: the settings' way back to the
            // map from the level and from the classroom, and the new student's way to the classroom.
            var output = run.Play(Join(Start, "tap 0 300", "wait 3", "tap SettingButton/Setting", "wait 1", "tap BtnBackMap", "wait 3",
                "show UIRoot(Clone)", "tap 0 300", "wait 3", Clear(1002), "tap nextLevel", "wait 3", "show PopWindowPanel",
                "tap Pop_NewExStudentUnlock(Clone)/_Button", "wait 2", "show UIRoot(Clone)", "tap _Btn_Setting", "wait 1", "tap BtnBackMap", "wait 3",
                "show UIRoot(Clone)"));
            // The UIRoot snapshots in order: the map reached from the level's settings, the
            // classroom reached through the new student's pop-up, and the map reached from the
            // classroom's settings; none of them may keep a Pop_ open.
            Assert.Contains("Window_ChooseLevel", Shown(output, "show UIRoot(Clone)"));
            Assert.DoesNotContain("Pop_", Shown(output, "show UIRoot(Clone)"));
            Assert.Contains("_Introduce  \"大力是班上的特别学生。\"", Shown(output, "show PopWindowPanel"));
            Assert.Contains("Window_HangUp", Shown(output, "show UIRoot(Clone)", 2));
            Assert.DoesNotContain("Pop_", Shown(output, "show UIRoot(Clone)", 2));
            Assert.Contains("Window_ChooseLevel", Shown(output, "show UIRoot(Clone)", 3));
            Assert.DoesNotContain("Pop_", Shown(output, "show UIRoot(Clone)", 3));
            // Unlocked at level 0 means met but not yet taken with stars, the state Prepare gives
            // the characters of cleared levels.
            var character = Saved<PlayState>(run.DataDir).OwnCharacterState.GetCharacter("1002");
            Assert.True(character.IsUnlock);
            Assert.Equal(0, character.Level);
        }
    }

    [Fact]
    public void TheListTakesACharacterAndLevelsItUpForItsStars()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run.DataDir, 1005, stars: 100);
            // Five met characters (1001-1005) wait at level 0; the tap takes the last of them.
            var output = run.Play(Join(ToClassroom, "tap OpenCharacterList/_Button", "wait 1", "show Pop_ExceptionalStudent(Clone)",
                "tap Unlocked/Button", "wait 1", "show LevelUp", "tap LevelUp/Button", "wait 1", "show LevelUp", "show _Star"));
            // One row per met character, each costing 5 stars to take.
            var list = Shown(output, "show Pop_ExceptionalStudent(Clone)");
            Assert.Equal(5, Regex.Matches(list, "UnlockPayValue  \"5\"").Count);
            Assert.Contains("Name  \"节俭\"", list);
            // Taking raises the level from 0 to 1; the second LevelUp snapshot follows one more
            // level-up.
            Assert.Equal("等级 1", Text(output, "show LevelUp", "Level"));
            Assert.Equal("当前：班委时间+10秒", Text(output, "show LevelUp", "Introduction_2"));
            Assert.Equal("等级 2", Text(output, "show LevelUp", "Level", 2));
            Assert.Equal("再通关1次可升级", Text(output, "show LevelUp", "LimitText", 2));
            // 100 stars minus the 85 left is 15 spent: 5 to take 1005 and 10 for its level 2.
            Assert.Equal("85", Text(output, "show _Star", "_StarPoint"));
            Assert.Equal(2, Saved<PlayState>(run.DataDir).OwnCharacterState.GetCharacter("1005").Level);
        }
    }

    [Fact]
    public void ABonusIsAbsentUntilTheCharacterIsTakenAndPresentAfter()
    {
        using (var run = new PlayerRun())
        {
            // 1001 (HP cycle -10%) taken; 1002 (max HP +2) met only, the one row left to take.
            Prepare(run.DataDir, 1005, stars: 100, play: p =>
            {
                // Level 1 marks these four as taken, so 1002, still at 0, is the one row the tap
                // below takes.
                foreach (var id in new[] { "1001", "1003", "1004", "1005" })
                {
                    p.OwnCharacterState.GetCharacter(id).Level = 1;
                }
            });
            var output = run.Play(Join(ToClassroom, "show Window_HangUp(Clone)/HpPanel", "tap OpenCharacterList/_Button", "wait 1",
                "tap Unlocked/Button", "wait 1.5", "show Window_HangUp(Clone)/HpPanel"));
            // 10 of 10 HP is full; with 12 it recovers one every 270 s instead of 300.
            Assert.Equal("", Text(output, "show Window_HangUp(Clone)/HpPanel", "txtRecoverTime"));
            // 270 s shows as 04:30 and counts down, so after the 1.5 s wait the text still starts
            // with 04:.
            Assert.StartsWith("04:", Text(output, "show Window_HangUp(Clone)/HpPanel", "txtRecoverTime", 2));
            // Taking moved 1002 from level 0 to 1 in the save.
            Assert.Equal(1, Saved<PlayState>(run.DataDir).OwnCharacterState.GetCharacter("1002").Level);
        }
    }

    [Fact]
    public void LevelUpIsRefusedWithoutTheStarsOrTheClearedLevels()
    {
        using (var run = new PlayerRun())
        {
            // 1005 costs 5 stars to take; 1002 at level 2 needs 6 levels cleared, and 5 are.
            Prepare(run.DataDir, 1005, stars: 3, play: p => p.OwnCharacterState.GetCharacter("1002").Level = 2);
            var output = run.Play(Join(ToClassroom, "tap OpenCharacterList/_Button", "wait 1", "tap Unlocked/Button", "wait 0.2", "show _UIHints",
                "wait 3", "tap LevelUp/Button", "wait 0.2", "show _UIHints"));
            Assert.Contains("星星不足", Shown(output, "show _UIHints"));
            Assert.Contains("再通关1次才能升级", Shown(output, "show _UIHints", 2));
            // Both refusals leave the save untouched: 1005 still at 0, 1002 at 2, and the 3 stars
            // unspent.
            var state = Saved<PlayState>(run.DataDir).OwnCharacterState;
            Assert.Equal(0, state.GetCharacter("1005").Level);
            Assert.Equal(2, state.GetCharacter("1002").Level);
            Assert.Equal(3, Saved<PlayerData>(run.DataDir).starPoint);
        }
    }

    [Fact]
    public void Character1017sSkillCountsDownAndHarvestsInTheClassroom()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run.DataDir, 1005, play: p =>
            {
                // 1017 is not among the characters of levels 1001-1005, so it is unlocked and
                // taken by hand.
                p.OwnCharacterState.GetCharacter("1017").IsUnlock = true;
                p.OwnCharacterState.GetCharacter("1017").Level = 1;
            });
            // Its level-1 cooldown is 60 s; it takes the first seat, and hides there while the skill plays.
            var output = run.Play(Join(ToClassroom, "show _LeiShenSkill", "tap _LeiShenSkill", "wait 0.2", "show _UIHints",
                "wait 58", "show student1/Render", "wait 1", "show student1/Render", "show _LeiShenSkill", "wait 5", "show student1/Render"));
            // The countdown starts near 60 s; the range 58 to 60 allows for the time the steps
            // take.
            Assert.InRange(int.Parse(Text(output, "show _LeiShenSkill", "_Text")), 58, 60);
            Assert.Matches("时光 技能将在 5\\d秒 后自动施放", Shown(output, "show _UIHints"));
            // Before firing, the seat's render shows peroson; after 59 s it is gone while the
            // skill plays, and 5 s later it shows again.
            Assert.Contains("peroson", Shown(output, "show student1/Render"));
            Assert.DoesNotContain("peroson", Shown(output, "show student1/Render", 2));
            // Firing restarted the cooldown, so the count again reads 58 to 60.
            Assert.InRange(int.Parse(Text(output, "show _LeiShenSkill", "_Text", 2)), 58, 60);
            Assert.Contains("peroson", Shown(output, "show student1/Render", 3));
        }
    }

    [Fact]
    public void TheListOpensFromItsLevelOnAndItsGuideLeadsThroughItOnce()
    {
        using (var locked = new PlayerRun())
        {
            // With only 1004 cleared the list is still locked: the guide shows no tip, and the tap
            // gives only the unlock hint.
            Prepare(locked.DataDir, 1004, listGuideDone: false);
            var output = locked.Play(Join(ToClassroom, "show Guide_ExStudent", "tap OpenCharacterList/_Button", "wait 0.2", "show _UIHints", "show PopWindowPanel"));
            Assert.DoesNotContain("Tip", Shown(output, "show Guide_ExStudent"));
            Assert.Contains("通关第5关后解锁", Shown(output, "show _UIHints"));
            Assert.DoesNotContain("Pop_ExceptionalStudent", Shown(output, "show PopWindowPanel"));
        }
        using (var run = new PlayerRun())
        {
            // From 1005 on the list opens; its guide points at the button, then inside the list at
            // taking a student, and the tap at 500 -900 ends it.
            Prepare(run.DataDir, 1005, listGuideDone: false);
            var output = run.Play(Join(ToClassroom, "show Guide_ExStudent", "tap OpenCharacterList/_Button", "wait 2", "show _GuidePoint",
                "tap 500 -900", "wait 2", "show _GuidePoint", "show PopWindowPanel"));
            Assert.Contains("特别学生已解锁，点这里查看", Shown(output, "show Guide_ExStudent"));
            Assert.Contains("用星星收下特别学生", Shown(output, "show _GuidePoint"));
            // After that tap the guide point has nothing active, so the guide is over.
            Assert.Contains("no active object", Shown(output, "show _GuidePoint", 2));
            Assert.Contains("Pop_ExceptionalStudent", Shown(output, "show PopWindowPanel"));
            // When the guide ends, its settings entry holds LastCompleteOrder 1.
            Assert.Contains("\"LastCompleteOrder\":1", Saved<GameSettings>(run.DataDir).Get("ExStudent"));
        }
    }

    [Fact]
    public void SomeoneCanLevelUpOnlyWithTheStarsAndTheClearedLevelsForIt()
    {
        // Uses its own temporary folder instead of a PlayerRun, since no game is played; the
        // finally block deletes it.
        var dir = Path.Combine(Path.GetTempPath(), "game-chars-" + Guid.NewGuid().ToString("N"));
        try
        {
            // Locking 1002-1005 at level -1 leaves 1001, at level 0, as the only character that
            // can level up, and 4 stars is one short of its cost.
            Prepare(dir, 1005, stars: 4, play: p =>
            {
                foreach (var id in new[] { "1002", "1003", "1004", "1005" })
                {
                    p.OwnCharacterState.GetCharacter(id).IsUnlock = false;
                    p.OwnCharacterState.GetCharacter(id).Level = -1;
                }
            });
            InGame(dir, () =>
            {
                // Loads the prepared saves into LocalDataCtrl.Instance, whose fields the checks
                // below change in memory.
                LocalDataCtrl.Init();
                var characters = Character.CharacterCtrl.Instance;
                var data = LocalDataCtrl.Instance;
                // With 1005 cleared, the list itself is open.
                Assert.True(characters.IsFuncUnlocked());
                // 1001 at level 0 costs 5 stars.
                Assert.False(characters.HasSbLevelCanUp());
                data._PlayerData.starPoint = 5;
                Assert.True(characters.HasSbLevelCanUp());
                // At level 2 it needs 6 levels cleared.
                data._PlayState.OwnCharacterState.GetCharacter("1001").Level = 2;
                data._PlayerData.starPoint = 100;
                Assert.False(characters.HasSbLevelCanUp());
                // Five levels cleared against six needed leaves 1; one clear of 1006 below brings
                // that to 0.
                Assert.Equal(1, characters.GetLevelUpRemainClearLv(characters.FindConfig("1001")));
                data._PlayState.PlayRiddleStates.Get(1006).ClearCount = 1;
                Assert.True(characters.HasSbLevelCanUp());
                return 0;
            });
        }
        finally
        {
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }
    }

    // ---- helpers ----

    private static object[] Join(params object[] parts)
    {
        // Flattens the steps in order: string arrays are spread and single strings kept; any other
        // step, such as a Func, fails the cast.
        return parts.SelectMany(x => x is string[] many ? many : new[] { (string)x }).Cast<object>().ToArray();
    }

    // Every step of a level played at its right spot (the board sits at the screen's centre); the
    // last opens the all-right page.
    private static string[] Clear(int levelID)
    {
        // Reads the level's triggers from the game's own config, so the taps follow its data.
        using (var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AssetsDir(), "StreamingAssets", "gamedatas", "RiddleTriggerConfigs.json"))))
        {
            // First throws if no entry has that ID.
            var level = doc.RootElement.GetProperty("riddleTriggerConfigs").EnumerateArray().First(x => x.GetProperty("ID").GetInt32() == levelID);
            // Each event becomes three steps: tap its colPos, tap the expose button, wait 3 s.
            var taps = level.GetProperty("events").EnumerateArray()
                .Select(e => new[] { "tap " + e.GetProperty("colPos").GetProperty("x") + " " + e.GetProperty("colPos").GetProperty("y"), "tap _BtnExpose", "wait 3" })
                .ToArray();
            // After every event but the last, the success pop-up is closed and 2 s are waited;
            // three events, for example, give 9 + 4 = 13 steps.
            return taps.SelectMany((x, i) => i < taps.Length - 1 ? x.Concat(new[] { "tap Pop_Riddle_Suc(Clone)/m_CloseButton", "wait 2" }) : x).ToArray();
        }
    }

    private static string Text(string output, string command, string name, int nth = 1)
    {
        // Matches the name, two spaces and a quoted value in the nth snapshot, taking the first
        // such line; a missing name fails with the whole snapshot in the message.
        var match = Regex.Match(Shown(output, command, nth), Regex.Escape(name) + "  \"([^\"]*)\"");
        Assert.True(match.Success, name + " not shown in\n" + Shown(output, command, nth));
        return match.Groups[1].Value;
    }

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
                // 10 hearts with recovery stamped now give full HP, which the bonus test reads as
                // an empty recovery time.
                data.heartPoint = 10;
                data.lastRecoverHP_Timestamp = Now();
            });
            Edit<PlayState>(data =>
            {
                // Clears each level up to lastCleared and sets the characters it unlocks to level
                // 0.
                ClearLevels(data, lastCleared, character => character.Level = 0);
                // play runs after these defaults, so its changes win.
                play?.Invoke(data);
            });
            // A sign-in stamped now marks today as signed.
            Edit<Sign.SignDataRecord>(data => data._SignData.Add(new Sign.SignData { _SignTimeStampSecond = Now() }));
            Edit<GameSettings>(data =>
            {
                // The quiz's guide is always marked done; the list's guide only when asked, so the
                // guide test can run it.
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
        // Reads the save from dataDir in the game's context, after the run has written it.
        return InGame(dataDir, () =>
        {
            T data = default;
            LocalDataManager.Load<T>(loaded => data = loaded);
            return data;
        });
    }
}
