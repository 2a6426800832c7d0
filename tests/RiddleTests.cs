/*
 * Drives the game through scripted PlayerRun sessions of taps, waits and shows, then checks the
 * printed scene text and the saves the game left behind. Before a run, Prepare can seed saves
 * in-process. Join then builds the command list, using Tile, Tap, Clear and Steps to place taps
 * from the map layout and the riddle trigger table. Between and Text slice the output on the
 * echoed "> command" lines, so each assertion sees only what one show printed. Lang and HintTextID
 * read expected texts from the game's JSON tables, and Saved reopens the data directory after a
 * run to read what was kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;
using static PlayerRun;

// The riddle levels: the level map, entry and its HP, play, hints, clearing, the gift, the educate
// game and unlocking a level by an ad.
[Collection("Game")]
public class RiddleTests
{
    /// <summary>
    /// Every scripted run here begins this way: wait on the title, tap its start area, then wait
    /// for the level map.
    /// </summary>
    private static readonly string[] Start = { "wait 3", "tap clickStartRange", "wait 3" };

    // The pop-ups the map may queue on its opening (a new character, the sign-in).
    private static readonly string[] ClosePops =
    {
        "tap Pop_NewExStudentUnlock(Clone)/m_CloseButton", "wait 1", "tap Pop_Sign(Clone)/m_CloseButton", "wait 1",
        "tap Pop_NewExStudentUnlock(Clone)/m_CloseButton", "wait 1",
    };

    [Fact]
    public void MapShowsTheFirstLevelOpenAndTheArrowsPageIt()
    {
        using (var run = new PlayerRun())
        {
            // The first show runs before any arrow tap and so captures page one; the two later
            // shows capture the page label after going right and then back left.
            var output = run.Play(Join(Start, "show _DyncListRender", "tap right", "wait 1", "show page", "tap left", "wait 1", "show page"));
            var map = Between(output, "> show _DyncListRender", "> tap right");
            Assert.Contains("Lv:1", map);
            Assert.Contains("AdButton", map);
            Assert.Contains("Locked", map);
            // On a fresh save the map shows level 1 open, a locked tile with an ad button, and no
            // tile labelled Lv:3 on this page.
            Assert.DoesNotContain("Lv:3", map);
            // A null end marker makes Between read to the end of the output, so this covers only
            // the last page show.
            Assert.Contains("page  \"2/", Between(output, "> tap right", "> tap left"));
            Assert.Contains("page  \"1/", Between(output, "> tap left", null));
        }
    }

    [Fact]
    public void FirstLevelPlaysThroughItsGuideRightAndWrongSpots()
    {
        using (var run = new PlayerRun())
        {
            // steps[0] and steps[1] are level 1001's first and second right spots, read from the
            // trigger table.
            var steps = Steps(1001);
            // The script closes the help box, plays the guided first spot, then taps the wrong
            // spot -450 -450 twice, then the second right spot, then the wrong spot once more;
            // each PopWindowPanel show records one outcome.
            var output = run.Play(Join(Start, Tile(1001), "wait 3", "show GameView_Riddle(Clone)", "tap helpCloseBtn", "wait 2",
                Tap(steps[0]), "wait 1", "show GameViewPanel", "tap 300 -700", "wait 3", "show PopWindowPanel", "tap Pop_Riddle_Suc(Clone)/m_CloseButton", "wait 2",
                "tap -450 -450", "tap _BtnExpose", "wait 3", "show PopWindowPanel", "tap Pop_Riddle_Fail(Clone)/m_CloseButton", "wait 1",
                "tap -450 -450", "tap _BtnExpose", "wait 3", "show PopWindowPanel", "tap Pop_Riddle_Fail(Clone)/m_CloseButton", "wait 1",
                Tap(steps[1]), "tap _BtnExpose", "wait 3", "tap Pop_Riddle_Suc(Clone)/m_CloseButton", "wait 2",
                "tap -450 -450", "tap _BtnExpose", "wait 3", "show PopWindowPanel"));
            Assert.Contains("helpCloseBtn", Between(output, "> show GameView_Riddle(Clone)", "> tap helpCloseBtn"));
            Assert.Contains("plotLabel  \"1.", Between(output, "> show GameView_Riddle(Clone)", "> tap helpCloseBtn"));
            // The help box closes and the guide's first point, on the clue, takes the tap that marks it.
            Assert.DoesNotContain("helpCloseBtn", Between(output, "> show GameViewPanel", "> tap 300 -700"));
            Assert.Contains("clickMarker", Between(output, "> show GameViewPanel", "> tap 300 -700"));
            Assert.Contains("Pop_Riddle_Suc", Between(output, "> tap 300 -700", "> tap Pop_Riddle_Suc"));
            // Element 0 is the text before the first show and element 1 follows the success
            // pop-up's show, so Skip(2) leaves the three fail pop-ups in order: two in a row, then
            // the one after the right spot.
            var fails = output.Split("> show PopWindowPanel").Skip(2).ToArray();
            var first = Text(fails[0], "_Content_FreeStyle");
            // The expected texts come from the tables' Chinese column through Lang, so the check
            // follows the data.
            Assert.Equal(Lang("UI_PopRiddleFail_Content_ContinueFail_1"), first);
            Assert.Equal(Lang("UI_PopRiddleFail_Content_ContinueFail_2"), Text(fails[1], "_Content_FreeStyle"));
            // A right spot starts the count of fails in a row again.
            Assert.Equal(first, Text(fails[2], "_Content_FreeStyle"));
        }
    }

    [Fact]
    public void HintsCostHpOncePerStepAndAKeyOrAnAdForTheMarker()
    {
        using (var run = new PlayerRun())
        {
            // The seed clears 1001 and opens 1002, with 10 HP and a single key.
            Prepare(run.DataDir, 1001, hp: 10, keys: 1);
            // The normal hint is asked twice on the first step, then the marker hint uses the key;
            // after that step is cleared, the next step's hint shows the ad style because no key
            // is left.
            var output = run.Play(Join(Start, ClosePops, Tile(1002), "wait 3",
                "tap _BtnHint", "wait 1", "tap _NormalHintBtn", "wait 1", "tap Pop_Riddle_Hint(Clone)/m_CloseButton", "wait 1",
                "tap _BtnHint", "wait 1", "tap _NormalHintBtn", "wait 1", "show Pop_Riddle_Hint(Clone)", "show HpPanel",
                "tap _AdHintBtn", "wait 1", "show KeyPannel", "show GameView_Riddle(Clone)", "tap _BtnExpose", "wait 3",
                "tap Pop_Riddle_Suc(Clone)/m_CloseButton", "wait 2", "tap _BtnHint", "wait 1", "show _AdButtonStyle", "tap _AdHintBtn", "wait 1",
                "show GameView_Riddle(Clone)"));
            var hint = Between(output, "> show Pop_Riddle_Hint(Clone)", "> show HpPanel");
            Assert.Contains("_NormalHintText  \"" + Lang(HintTextID(1002, 0)), hint);
            // The panel reads 7 from the seeded 10 after entering and asking the normal hint twice
            // on the same step.
            Assert.Contains("txtHeartPoint  \"7\"", Between(output, "> show HpPanel", "> tap _AdHintBtn"));
            // The only seeded key goes to the marker hint, so the key count reads 0.
            Assert.Contains("_KeyNumber  \"0\"", Between(output, "> show KeyPannel", "> show GameView_Riddle"));
            Assert.Contains("clickMarker", Between(output, "> show GameView_Riddle(Clone)", "> tap _BtnExpose"));
            Assert.Contains("Pop_Riddle_Suc", output);
            // No key left: the marker comes by an ad.
            Assert.Contains("  AD", Between(output, "> show _AdButtonStyle", "> tap _AdHintBtn"));
            // LastIndexOf starts the slice at the second-step ad tap, so this marker check is
            // about the ad path and not the key path.
            Assert.Contains("clickMarker", Between(output.Substring(output.LastIndexOf("> tap _AdHintBtn")), "> show GameView_Riddle(Clone)", null));
        }
    }

    [Fact]
    public void EntryPaysHpOnTheFirstEntryOnlyAndExposeNeedsHp()
    {
        using (var run = new PlayerRun())
        {
            // The seed clears 1001 and 1002 and opens 1003, while alsoUnlock also opens 1004; a
            // single HP point is left.
            Prepare(run.DataDir, 1002, hp: 1, keys: 3, alsoUnlock: 1004);
            var first = run.Play(Join(Start, ClosePops, Tile(1003), "wait 3", "show HpPanel",
                "tap -450 -450", "tap _BtnExpose", "wait 3", "show PopWindowPanel"));
            // Entering 1003 spends the only point, which leaves 0.
            Assert.Contains("txtHeartPoint  \"0\"", Between(first, "> show HpPanel", "> tap -450 -450"));
            // Exposing a spot at 0 HP opens the HP-by-ad pop-up instead of judging the tap, so no
            // fail pop-up appears.
            Assert.Contains("Pop_AwardByAds_HP", Between(first, "> show PopWindowPanel", null));
            Assert.DoesNotContain("Pop_Riddle_Fail", first);
            // The second run reuses the data directory. 1004 is a first entry at 0 HP and is
            // refused with the HP pop-up, whereas 1003 was entered before and opens again.
            var second = run.Play(Join(Start, ClosePops, Tile(1004), "wait 3", "show PopWindowPanel", "show GameViewPanel",
                "tap Pop_AwardByAds_HP(Clone)/m_CloseButton", "wait 1", Tile(1003), "wait 3", "show GameViewPanel"));
            Assert.Contains("Pop_AwardByAds_HP", Between(second, "> show PopWindowPanel", "> show GameViewPanel"));
            // While the HP pop-up is up for 1004, the riddle view has not opened.
            Assert.DoesNotContain("GameView_Riddle", Between(second, "> show GameViewPanel", "> tap Pop_AwardByAds_HP"));
            // LastIndexOf selects the show after re-entering 1003; its first-step label with HP
            // still 0 shows the level opened without taking HP.
            var again = Between(second.Substring(second.LastIndexOf("> show GameViewPanel")), "> show GameViewPanel", null);
            Assert.Contains("plotLabel  \"1.", again);
            Assert.Contains("txtHeartPoint  \"0\"", again);
        }
    }

    [Fact]
    public void ClearingALevelUnlocksTheNextAddsAStudentAndPaysThePassBonusOnce()
    {
        using (var run = new PlayerRun())
        {
            // The seed clears only 1001, so 1002 starts with a ClearCount of 0.
            Prepare(run.DataDir, 1001, hp: 10, keys: 3);
            // 1002 is cleared, the map is reached through nextLevel, and 1002 is cleared again;
            // quit ends the run before Saved reads the files.
            var output = run.Play(Join(Start, ClosePops, Tile(1002), "wait 3", Clear(1002), "show PopWindowPanel",
                "tap nextLevel", "wait 3", ClosePops, "show _DyncListRender", Tile(1002), "wait 3", Clear(1002), "tap nextLevel", "wait 3", "quit"));
            // The pass page is the stretch between the first pop-up show and the first nextLevel
            // tap.
            var page = Between(output, "> show PopWindowPanel", "> tap nextLevel");
            Assert.Contains("_Txt_NormalBonus  \"+1\"", page);
            Assert.Contains("_Progress", page);
            Assert.Contains("Lv:3", Between(output, "> show _DyncListRender", null));
            var player = Saved<PlayerData>(run.DataDir);
            // The 11 comes from the seeded 10 plus one pass bonus; the second clear of 1002 pays
            // none.
            Assert.Equal(11, player.heartPoint);
            Assert.Equal(2, player.studentTotal.Count);
            var state = Saved<PlayState>(run.DataDir);
            // Two clears on top of the seeded 0 give a ClearCount of 2.
            Assert.Equal(2, state.PlayRiddleStates.Get(1002).ClearCount);
            Assert.True(state.PlayRiddleStates.Get(1003).IsUnlock);
            Assert.True(state.OwnCharacterState.GetCharacter("1002").IsUnlock);
        }
    }

    [Fact]
    public void TheGiftBoxGivesTheLevelsGiftOnce()
    {
        using (var run = new PlayerRun())
        {
            // The seed clears 1001 and 1002 and opens 1003, with 3 keys.
            Prepare(run.DataDir, 1002, hp: 10, keys: 3);
            // After the first clear the gift box is opened with _ClickRange and collected with
            // _Reward; the replay's all-right page is then shown again to look for the box.
            var output = run.Play(Join(Start, ClosePops, Tile(1003), "wait 3", Clear(1003), "show Pop_Riddle_AllRight(Clone)",
                "tap _ClickRange", "wait 5", "tap _Reward", "wait 2", "show KeyPannel", "tap nextLevel", "wait 3", ClosePops,
                Tile(1003), "wait 3", Clear(1003), "show Pop_Riddle_AllRight(Clone)", "show KeyPannel"));
            Assert.Contains("_GiftBox", Between(output, "> show Pop_Riddle_AllRight(Clone)", "> tap _ClickRange"));
            // The key count goes from the seeded 3 to 4 once the gift is collected.
            Assert.Contains("_KeyNumber  \"4\"", Between(output, "> show KeyPannel", "> tap nextLevel"));
            var replay = output.Substring(output.LastIndexOf("> show Pop_Riddle_AllRight(Clone)"));
            Assert.DoesNotContain("_GiftBox", Between(replay, "> show Pop_Riddle_AllRight(Clone)", "> show KeyPannel"));
            // After the replay the count is still 4, so the gift was paid once.
            Assert.Contains("_KeyNumber  \"4\"", Between(replay, "> show KeyPannel", null));
            Assert.True(Saved<PlayState>(run.DataDir).PlayRiddleStates.Get(1003).HasGetGift);
        }
    }

    [Fact]
    public void EducateIsWonByTappingAndLostByWaiting()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run.DataDir, 1001, hp: 10, keys: 3);
            // Twenty-five chase taps in a row are the input that wins the educate game.
            var chase = Enumerable.Repeat("tap btnChase", 25).ToArray();
            // The first round is won by tapping and its ad bonus is taken. The second round gets
            // no taps for 11 seconds and is lost, then it is retried, left for 10 seconds and
            // given up, which returns to the map.
            var output = run.Play(Join(Start, ClosePops, Tile(1002), "wait 3", Clear(1002), "tap educate", "wait 5", chase, "wait 2",
                "show PopWindowPanel", "tap Pop_Educate_Bonus(Clone)/adBonus", "wait 3", ClosePops,
                Tile(1002), "wait 3", Clear(1002), "tap educate", "wait 11", "show PopWindowPanel", "tap _ReTry", "wait 1",
                "show GameViewPanel", "wait 10", "tap _GiveUp", "wait 3", "show WindowPanel"));
            Assert.Contains("Pop_Educate_Bonus", Between(output, "> show PopWindowPanel", "> tap Pop_Educate_Bonus"));
            Assert.Contains("Pop_Educate_Fail", Between(output, "> show PopWindowPanel", "> tap _ReTry"));
            Assert.Contains("GameView_Educate", Between(output, "> show GameViewPanel", "> tap _GiveUp"));
            Assert.Contains("Window_ChooseLevel", Between(output, "> show WindowPanel", null));
            // The ad bonus (5) with the pass bonus (1) of the first clear; the replay's pass bonus is not paid again.
            Assert.Equal(16, Saved<PlayerData>(run.DataDir).heartPoint);
            // Only the first round was won, so EducateSucCount is 1.
            Assert.Equal(1, Saved<PlayState>(run.DataDir).PlayRiddleStates.Get(1002).EducateSucCount);
        }
    }

    [Fact]
    public void TheNextLevelUnlocksByAnAdFromItsTile()
    {
        using (var run = new PlayerRun())
        {
            // On a fresh save a tap on 1002's tile is enough here to unlock it; the hint text is
            // matched as the text table has it.
            var output = run.Play(Join(Start, Tile(1002), "wait 1", "show _UIHints", "quit"));
            Assert.Contains("解锁关卡", Between(output, "> show _UIHints", null));
            Assert.True(Saved<PlayState>(run.DataDir).PlayRiddleStates.Get(1002).IsUnlock);
        }
    }

    // ---- helpers ----

    private static object[] Join(params object[] parts)
    {
        // String arrays such as Start and ClosePops are flattened into the list, and every other
        // part goes in as it is, so fixed sequences mix with single commands.
        var list = new List<object>();
        foreach (var part in parts)
        {
            if (part is string[] many)
            {
                list.AddRange(many);
            }
            else
            {
                list.Add(part);
            }
        }
        return list.ToArray();
    }

    // The tap on a level of the map's first page (Window_ChooseLevel's view: two rows of three).
    private static string Tile(int levelID)
    {
        // For index i, column i % 3 picks x from -330, 0, 330 and row i / 3 picks y from 300,
        // -200. For example 1003 gives i = 2 and "tap 330 300", and 1004 gives i = 3 and "tap -330
        // -200". Only levels 1001 to 1006 fit; anything past that indexes out of range.
        int i = levelID - 1001;
        return "tap " + new[] { -330, 0, 330 }[i % 3] + " " + new[] { 300, -200 }[i / 3];
    }

    private static string Tap(Vector2 spot)
    {
        // The coordinates are written with float ToString, so they appear exactly as stored in the
        // trigger table.
        return "tap " + spot.x + " " + spot.y;
    }

    // Every step of a level played at its right spot; the last opens the all-right page.
    private static string[] Clear(int levelID)
    {
        // Each step gets a tap on its spot, an expose and a wait. The success pop-up is closed for
        // every step but the last, so the last one's all-right page stays open for the caller. Two
        // steps give 3 + 2 + 3 = 8 commands.
        var steps = Steps(levelID);
        var commands = new List<string>();
        for (int i = 0; i < steps.Length; i++)
        {
            commands.AddRange(new[] { Tap(steps[i]), "tap _BtnExpose", "wait 3" });
            if (i < steps.Length - 1)
            {
                commands.AddRange(new[] { "tap Pop_Riddle_Suc(Clone)/m_CloseButton", "wait 2" });
            }
        }
        return commands.ToArray();
    }

    // The trigger spots of a level (the board sits at the screen's centre).
    private static Vector2[] Steps(int levelID)
    {
        // First throws when no row has the level's ID. Each event's colPos x and y are used as tap
        // points measured from the screen centre.
        using (var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AssetsDir(), "StreamingAssets", "gamedatas", "RiddleTriggerConfigs.json"))))
        {
            var level = doc.RootElement.GetProperty("riddleTriggerConfigs").EnumerateArray().First(x => x.GetProperty("ID").GetInt32() == levelID);
            return level.GetProperty("events").EnumerateArray()
                .Select(e => new Vector2(e.GetProperty("colPos").GetProperty("x").GetSingle(), e.GetProperty("colPos").GetProperty("y").GetSingle()))
                .ToArray();
        }
    }

    private static string HintTextID(int levelID, int step)
    {
        using (var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AssetsDir(), "StreamingAssets", "gamedatas", "RiddleTextConfigs.json"))))
        {
            // A text row's ID is the level times ten plus the step plus one, so level 1002 at step
            // 0 looks up 10021. ToString returns the HintTextID as text whether it is stored as a
            // number or a string.
            var id = levelID * 10 + step + 1;
            return doc.RootElement.GetProperty("riddleTextConfigs").EnumerateArray()
                .First(x => x.GetProperty("ID").GetInt32() == id).GetProperty("HintTextID").ToString();
        }
    }

    private static string Lang(string id)
    {
        // Every JSON file in gamedatas is searched, and the first row whose ID text equals id and
        // that has a Chinese field wins, so the file order from GetFiles settles duplicates.
        foreach (var file in Directory.GetFiles(Path.Combine(AssetsDir(), "StreamingAssets", "gamedatas"), "*.json"))
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (var table in doc.RootElement.EnumerateObject())
                {
                    // Top-level properties that are not arrays hold no rows and are skipped.
                    if (table.Value.ValueKind != JsonValueKind.Array)
                    {
                        continue;
                    }
                    foreach (var row in table.Value.EnumerateArray())
                    {
                        if (row.ValueKind == JsonValueKind.Object && row.TryGetProperty("ID", out var rowID) && rowID.ToString() == id && row.TryGetProperty("Chinese", out var text))
                        {
                            return text.GetString();
                        }
                    }
                }
            }
        }
        // The lookup throws KeyNotFoundException when no table has the ID, which fails the test.
        throw new KeyNotFoundException(id);
    }

    private static string Between(string text, string from, string to)
    {
        // This uses the first occurrence of the start marker, which is why callers cut from
        // LastIndexOf to reach a later one.
        int start = text.IndexOf(from);
        Assert.True(start >= 0, "no " + from);
        start += from.Length;
        // The end marker is searched only after the start, and an end marker that is missing runs
        // to the end of the text instead of failing.
        int end = to == null ? text.Length : text.IndexOf(to, start);
        return text.Substring(start, (end < 0 ? text.Length : end) - start);
    }

    // The text a shown line of that name carries.
    private static string Text(string shown, string name)
    {
        // The matching line is the first whose trimmed start is the name followed by two spaces
        // and a quote. The result is what lies between the first and last quote on that line, and
        // First throws when there is no such line.
        var line = shown.Split('\n').First(x => x.TrimStart().StartsWith(name + "  \""));
        var start = line.IndexOf('"') + 1;
        return line.Substring(start, line.LastIndexOf('"') - start);
    }

    /// <summary>
    /// Writes saves under dataDir as the game does: levels 1001 to clearedUpTo cleared once (their
    /// guides done), the next level (and alsoUnlock) open, with that HP and keys.
    /// </summary>
    private static void Prepare(string dataDir, int clearedUpTo, int hp, int keys, int alsoUnlock = 0)
    {
        // Both riddle guide groups are marked Complete so that no guide intercepts the scripted
        // taps.
        InGame(dataDir, () =>
        {
            var settings = Load<GameSettings>();
            settings.Set(GuideSystem.GuideGroupID.EnterRiddle.ToString(), "Complete");
            settings.Set(GuideSystem.GuideGroupID.Riddle.ToString(), "Complete");
            LocalDataManager.Save(settings);
            var state = Load<PlayState>();
            // The loop runs up to the larger of clearedUpTo + 1 and alsoUnlock, and each level in
            // range is unlocked. For example, clearedUpTo 1002 with alsoUnlock 1004 unlocks 1001
            // to 1004 and clears 1001 and 1002.
            for (var id = 1001; id <= clearedUpTo + 1 || id <= alsoUnlock; id++)
            {
                var level = state.PlayRiddleStates.Get(id);
                level.IsUnlock = true;
                if (id <= clearedUpTo)
                {
                    level.PlayCount = level.ClearCount = 1;
                    level.HasGetFreeHP = true;
                }
            }
            LocalDataManager.Save(state);
            var player = Load<PlayerData>();
            player.heartPoint = hp;
            player.keyConut = keys;
            // The HP recovery clock is stamped with the seed time, so recovery counts from then
            // rather than from whatever the fresh save held.
            player.lastRecoverHP_Timestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            LocalDataManager.Save(player);
            // InGame takes a function with a result, so this returns a dummy 0.
            return 0;
        });
    }

    private static T Saved<T>(string dataDir) where T : ILocalData, new()
    {
        // The game is reopened over dataDir and T is loaded, so this reads what the finished run
        // left on disk.
        return InGame(dataDir, Load<T>);
    }

    private static T Load<T>() where T : ILocalData, new()
    {
        T loaded = default;
        // The value is read right after the call, so this depends on the callback running before
        // Load returns; if it does not, default comes back.
        LocalDataManager.Load<T>(data => loaded = data);
        return loaded;
    }
}
