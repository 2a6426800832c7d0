/*
 * Tests the dig game in two ways. Scripted runs go through Play, which enters the office and then
 * replays wait, tap, pause and show commands against a save that Prepare has written beforehand;
 * the tests then read the printed panels through Shown and Text. In-process tests go through
 * InGame, which starts the data and controllers over a save folder and then works directly on an
 * ExcavateState built by Plays or on a board built by Board. Prepare must run before Play, because
 * every Play starts from the save it leaves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Excavate;
using Teacher;
using UnityEngine;
using Xunit;
using static PlayerRun;

// The dig game: plays and their refill, the board and its treasures, the results, collections and
// recall.
[Collection("Game")]
public class ExcavateTests
{
    /// <summary>
    /// Starts the game, taps the start area and opens the office; Play puts these steps in front of
    /// every script so that the dig entry is on screen.
    /// </summary>
    private static readonly string[] ToOffice = { "wait 3", "tap clickStartRange", "wait 3", "tap _Office", "wait 2" };

    [Fact]
    public void NoPlaysLeftOffersPlaysForAnAdAndPlaysComeBackByCycles()
    {
        using (var run = new PlayerRun())
        {
            // No plays left and no ad watched yet, so the entry reads 0/5. The ad adds three
            // plays, giving 3/5. The 700-second pause is expected to bring back exactly one play,
            // giving 4/5, and a new game then starts with 15 digs.
            Prepare(run, "1001:2 1002:1", plays: 0);
            var output = Play(run, "show ExcavateEntry", "tap _ExcavateButton", "wait 1", "show PopWindowPanel",
                "tap Pop_ExcavateGameTimesAdd(Clone)/_OK", "wait 1", "show ExcavateEntry", "pause 700", "wait 1", "show ExcavateEntry",
                "tap _ExcavateButton", "wait 1", "show GameViewPanel");
            Assert.Equal("0/5", Text(Shown(output, "show ExcavateEntry"), "_GameTimes"));
            Assert.Contains("看广告获得3次挖宝机会", Shown(output, "show PopWindowPanel"));
            Assert.Equal("3/5", Text(Shown(output, "show ExcavateEntry", 2), "_GameTimes"));
            Assert.Equal("4/5", Text(Shown(output, "show ExcavateEntry", 3), "_GameTimes"));
            Assert.Equal("15", Text(Shown(output, "show GameViewPanel"), "_HandleTimesText"));
        }
    }

    [Fact]
    public void BeforeRankOneTheDigIsLocked()
    {
        using (var run = new PlayerRun())
        {
            // At these teacher levels the entry is still marked Locked, its tap opens the
            // limited-function pop instead of the game view, and no dig view appears.
            Prepare(run, "1001:1 1002:1");
            var output = Play(run, "show ExcavateEntry", "tap _ExcavateButton", "wait 1", "show PopWindowPanel", "show GameViewPanel");
            Assert.Contains("Locked", Shown(output, "show ExcavateEntry"));
            Assert.Contains("Pop_ExcavateFuncLimited(Clone)", Shown(output, "show PopWindowPanel"));
            Assert.DoesNotContain("GameView_Excavate", Shown(output, "show GameViewPanel"));
        }
    }

    [Fact]
    public void ReachingRankOneUnlocksTheDigAndStartsItsGuide()
    {
        using (var run = new PlayerRun())
        {
            // Teacher 1002 starts at level 0, and the 100 stars pay for its level-up, which opens
            // the professional-up pop. Once that pop is closed, the dig guide appears and the
            // entry shows Prepare's default of five plays.
            Prepare(run, "1001:2 1002:0", star: 100);
            var output = Play(run, "show ExcavateEntry", "tap Slot_1002/_DiffStyle/Lv0", "wait 1", "tap _LevelUpBtn", "wait 1",
                "show PopWindowPanel", "tap Pop_ProfessionalUp(Clone)/m_CloseButton",
                "wait 2", "show GuideMask", "show ExcavateEntry");
            Assert.Contains("Locked", Shown(output, "show ExcavateEntry"));
            Assert.Contains("Pop_ProfessionalUp(Clone)", Shown(output, "show PopWindowPanel"));
            Assert.Contains("挖宝已解锁", Shown(output, "show GuideMask"));
            Assert.Equal("5/5", Text(Shown(output, "show ExcavateEntry", 2), "_GameTimes"));
        }
    }

    [Fact]
    public void DiggingEveryBlockWithMoreDigsByAdsFindsEveryTreasure()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, "1001:2 1002:1");
            // DigEveryBlock shows the game panel three times, so this fourth show is the panel
            // after the game has ended.
            var output = Play(run, DigEveryBlock().Concat(new[] { "wait 3", "show GameViewPanel", "show PopWindowPanel" }).ToArray());
            // 15 digs at the start, 5 left after ten taps, and 10 once the first ad has been
            // bought.
            Assert.Equal("15", Text(Shown(output, "show GameViewPanel"), "_HandleTimesText"));
            Assert.Equal("5", Text(Shown(output, "show GameViewPanel", 2), "_HandleTimesText"));
            Assert.Equal("10", Text(Shown(output, "show GameViewPanel", 3), "_HandleTimesText"));
            // The game ends with digs left: every treasure was found.
            Assert.NotEqual("0", Text(Shown(output, "show GameViewPanel", 4), "_HandleTimesText"));
            Assert.Contains("Pop_ExcavateResult_Point(Clone)", Shown(output, "show PopWindowPanel"));
        }
    }

    [Fact]
    public void RunningOutOfDigsEndsTheGameEvenWithNoPointsFound()
    {
        using (var run = new PlayerRun())
        {
            // Only the board is exercised here, so any teacher levels that open the dig will do;
            // the result pop or a return to the office both count as the game having ended.
            Prepare(run, "1001:2 1002:1");
            // Every other block, twice over: the 15 digs find no treasure over two blocks (and here
            // nothing worth points, so no result pop either).
            var blocks = Enumerable.Range(0, 30).Where(i => (i % 6 + i / 6) % 2 == 0).Select(i => string.Format("tap Slot_{0}_{1}/Block", i % 6, i / 6));
            var output = Play(run, new[] { "tap _ExcavateButton", "wait 2" }.Concat(blocks).Concat(blocks)
                .Concat(new[] { "wait 3", "show PopWindowPanel", "show WindowPanel" }).ToArray());
            Assert.True(Shown(output, "show PopWindowPanel").Contains("Pop_ExcavateResult_Point") || Shown(output, "show WindowPanel").Contains("Window_TeacherOffice"));
        }
    }

    [Fact]
    public void ResultsPayPointsDoubledByAnAdThenFragmentsAndTheFinishedCollections()
    {
        using (var run = new PlayerRun())
        {
            // Two fragments of every collectable item are given up front, so the item found in
            // this dig is expected to finish its collection at 3/3.
            Prepare(run, "1001:2 1002:1", fragments: 2);
            var output = Play(run, DigEveryBlock().Concat(new[] { "wait 3", "show PopWindowPanel", "tap Pop_ExcavateResult_Point(Clone)/_GetBonus",
                "wait 0.5", "show _UIHints", "wait 3", "show WindowPanel", "show PopWindowPanel", "tap Pop_ExcavateResult_ItemsBonus(Clone)/_GetBonus",
                "wait 1", "show PopWindowPanel", "tap Pop_ItemsCollectionComplete(Clone)/_Button", "wait 3", "show PopWindowPanel" }).ToArray());
            // Every item worth points shows its points (inks first, then the rest), then the total.
            var points = Shown(output, "show PopWindowPanel").Split('\n').Where(x => x.Contains("_SampleText(Clone)") && !x.Contains("总计"))
                .Select(x => int.Parse(x.Substring(x.IndexOf('"') + 1).Trim(' ', '"'))).ToList();
            Assert.True(points.Count > 2, string.Join(",", points));
            // The last number is the total. For points 10, 20, 30, the first two add up to 30, and
            // the ad-doubled claim is then expected to show " +60".
            Assert.Equal(points.Last(), points.Take(points.Count - 1).Sum());
            Assert.Contains(" +" + points.Last() * 2 + "\"", Shown(output, "show _UIHints"));
            Assert.Contains("Window_TeacherOffice(Clone)", Shown(output, "show WindowPanel"));
            // The pops that follow, in order, are: the items bonus pop, marked as collected; the
            // collection-complete pop at 3/3; and the recall pop.
            Assert.Contains("已集齐", Shown(output, "show PopWindowPanel", 2));
            Assert.Contains("3/3", Shown(output, "show PopWindowPanel", 3));
            Assert.Contains("Pop_RecallItems(Clone)", Shown(output, "show PopWindowPanel", 4));
        }
    }

    [Fact]
    public void AFullCollectionPlaysItsRecallAndTheCharacterFragmentUnlocks1017()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, "1001:2 1002:1", fragments: 3);
            // The taps at 9999 9999 are screen positions that advance the recall one line at a
            // time, and the fourth tap ends it. Tapping Character/_Button uses the finished
            // collection's character fragment, and reopening the collection then shows that
            // character as already obtained.
            var output = Play(run, "tap Window_TeacherOffice(Clone)/_Collection", "wait 1", "tap Collection/_Button", "wait 1",
                "tap 9999 9999", "wait 1", "tap 9999 9999", "wait 1", "tap 9999 9999", "wait 1", "show _RecallView", "tap 9999 9999", "wait 1",
                "show PopWindowPanel", "tap Character/_Button", "wait 1", "tap Window_TeacherOffice(Clone)/_Collection", "wait 1", "show PopWindowPanel");
            var recall = Shown(output, "show _RecallView");
            Assert.Contains("那年运动会我们班拿了第一！", recall);
            Assert.Contains("奖杯一直放在教室里。", recall);
            Assert.Contains("回忆结束，点击继续", recall);
            Assert.DoesNotContain("_RecallView", Shown(output, "show PopWindowPanel"));
            Assert.Equal("解锁", Text(Shown(output, "show PopWindowPanel"), "_Button_Text"));
            Assert.Equal("已获得", Text(Shown(output, "show PopWindowPanel", 2), "_Button_Text"));
        }
    }

    [Fact]
    public void PlaysComeBackOnePerWholeCycleUpToFive()
    {
        InGame(() =>
        {
            var cycle = LocalConfigsCtrl.Instance._GameConfig.ExcavateTimesRecoverCycle;
            var now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Starts from 1 play, with the last recovery two whole cycles and 100 seconds ago.
            // UpdateInfo adds the 2 whole cycles to reach 3 plays and moves the recovery timestamp
            // forward by 2 cycles, to now - 100. That leaves cycle - 100 seconds before the next
            // play; the range allows the clock to tick one second.
            var state = Plays(1, now - 2 * cycle - 100);
            state.UpdateInfo();
            Assert.Equal(3, state.CurrentValue);
            Assert.InRange(state.RecoverTimestamp, now - 100, now - 99);
            Assert.InRange(state.remainSecond, cycle - 101, cycle - 100);

            // Three cycles over 4 plays would make 7, but the count stops at 5.
            state = Plays(4, now - 3 * cycle);
            state.UpdateInfo();
            Assert.Equal(5, state.CurrentValue);
        });
    }

    [Fact]
    public void TreasuresLieWithinTheBoardWithoutOverlapUpToTheLastRowAndColumn()
    {
        InGame(() =>
        {
            var slots = Board();
            bool lastColumn = false, lastRow = false;
            // Restarts the board 200 times. Within each round, every treasure's rectangle must fit
            // the 6 by 5 grid and must not overlap any other treasure. Across all rounds, at least
            // one treasure must touch the last column and at least one must touch the last row.
            for (var round = 0; round < 200; round++)
            {
                slots.ReStart();
                var treasures = slots._ExcavateTreasuresInstance;
                Assert.NotEmpty(treasures);
                foreach (var t in treasures)
                {
                    var rect = t.GetRect();
                    Assert.True(rect.xMin >= 0 && rect.yMin >= 0 && rect.xMax <= 6 && rect.yMax <= 5, "outside: " + rect);
                    Assert.DoesNotContain(treasures, other => other != t && other.GetRect().Overlaps(rect));
                    lastColumn |= rect.xMax == 6;
                    lastRow |= rect.yMax == 5;
                }
            }
            Assert.True(lastColumn && lastRow);
        });
    }

    [Fact]
    public void ATreasureIsFoundOnlyWhenEveryBlockOverItBreaks()
    {
        InGame(() =>
        {
            var slots = Board();
            ExcavateTreasure wide = null;
            // Restarts until some treasure lies under more than one block, so that partly
            // uncovering it can be tested.
            while (wide == null)
            {
                slots.ReStart();
                wide = slots._ExcavateTreasuresInstance.FirstOrDefault(x => x._SlotsOver.Count > 1);
            }
            var found = ExcavateGameCtrl.Instance._ExcavateTreasuresBonusID;
            // With the game started and digs to spend, Handle is free to break blocks. The found
            // list is read once, so the checks expect the controller to add to this same
            // collection.
            ExcavateGameCtrl.Instance._GameState = GameState.Start;
            ExcavateGameCtrl.Instance._HandleTimes = 15;
            foreach (var cell in wide._SlotsOver)
            {
                Assert.DoesNotContain(wide._ID, found);
                var block = slots._Slots.First(x => x._IndexPos == cell)._LinkBlock;
                while (!block._HasBreak)
                {
                    block.Handle();
                }
            }
            // The treasure's ID is missing until its last covering block breaks, and then it is
            // the only ID found.
            Assert.Equal(new[] { wide._ID }, found);
        });
    }

    // Into the office, then the steps.
    private static string Play(PlayerRun run, params string[] steps)
    {
        return run.Play(ToOffice.Concat(steps).ToArray());
    }

    // Enters the dig game and taps every block of the 6x5 board twice, buying 5 more digs by an ad
    // whenever 5 are left, so the game ends only once every treasure is found.
    private static string[] DigEveryBlock()
    {
        // Counts the taps across both passes over the board, 60 in all.
        var steps = new List<string> { "tap _ExcavateButton", "wait 2", "show GameViewPanel" };
        var taps = 0;
        for (var pass = 0; pass < 2; pass++)
        {
            for (var y = 0; y < 5; y++)
            {
                for (var x = 0; x < 6; x++)
                {
                    // From the tenth tap on, an ad purchase is added before each tap that follows
                    // a multiple of five taps, that is, before the 11th, 16th, 21st and later
                    // taps. At ten taps this comes right after the purchase made between the two
                    // shows.
                    if (taps >= 10 && taps % 5 == 0)
                    {
                        steps.AddRange(new[] { "tap GameView_Excavate(Clone)/_AddTimes", "wait 1", "tap Pop_ExcavateAddTriggerTimes(Clone)/_AddTimes", "wait 1" });
                    }
                    steps.Add(string.Format("tap Slot_{0}_{1}/Block", x, y));
                    // After exactly the tenth tap, the panel is shown before and after the first
                    // ad purchase.
                    if (++taps == 10)
                    {
                        steps.AddRange(new[] { "show GameViewPanel", "tap GameView_Excavate(Clone)/_AddTimes", "wait 1",
                            "tap Pop_ExcavateAddTriggerTimes(Clone)/_AddTimes", "wait 1", "show GameViewPanel" });
                    }
                }
            }
        }
        return steps.ToArray();
    }

    // A save in the run's folder: levels 1-12 cleared and their characters met, the teachers at these levels (id:level), the
    // daily sign-in done and every guide but the dig's seen; then the plays left (from now), stars
    // and the fragments of every collectable item.
    private static void Prepare(PlayerRun run, string teachers, int plays = 5, int star = 0, int fragments = 0)
    {
        InGame(() =>
        {
            var data = LocalDataCtrl.Instance;
            var now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Every level up to 1012 is cleared. Teacher levels come from the "id:level" pairs,
            // for example "1001:2 1002:1". Teachers 1003 and 1004 are then set to 0, which
            // overrides any level given for them in that string.
            ClearLevels(data._PlayState, 1012);
            foreach (var teacher in teachers.Split(' ').Select(x => x.Split(':')))
            {
                TeacherCharacterCtrl.Instance.FindState(teacher[0]).Lv = int.Parse(teacher[1]);
            }
            foreach (var id in new[] { "1003", "1004" })
            {
                TeacherCharacterCtrl.Instance.FindState(id).Lv = 0;
            }
            // The play count and the recovery clock both start from now, so the plays shown at the
            // start match the count given.
            data._PlayState.ExcavateState = Plays(plays, now);
            foreach (var item in ExcavateGameCtrl.Instance.FindConfigWhere(x => x.IsCollectAble))
            {
                ItemSystem.CollectableItemsCtrl.Instance.FindData(item.ID).FragmentNumber = fragments;
            }
            data._PlayerData.starPoint = star;
            data._PlayerData.lastRecoverHP_Timestamp = now;
            // A sign for today and a fresh HP timestamp are recorded, and every guide except the
            // dig's is marked complete. SaveAll then writes everything to the run's folder.
            data._SignRecord._SignData.Add(new Sign.SignData { _SignTimeStampSecond = now });
            foreach (var guide in new[] { "EnterRiddle", "Riddle", "HangUpGame", "ExStudent", "TeacherOffice" })
            {
                data._GameSettings.Set(guide, "Complete");
            }
            data.SaveAll();
        }, run.DataDir);
    }

    private static ExcavateState Plays(int count, int recoverTimestamp)
    {
        // JsonUtility fills the state's serialized currentValue and lastRecoverTimestamp fields
        // from this JSON, and leaves any others at their defaults.
        return JsonUtility.FromJson<ExcavateState>("{\"currentValue\": " + count + ", \"lastRecoverTimestamp\": " + recoverTimestamp + "}");
    }

    // The dig board of the game view, its blocks started.
    private static Excavate_Slots Board()
    {
        // The prefab bundle is loaded and the dig view is instantiated with its GameView_Excavate
        // component disabled, so the test drives the board alone. One frame then lets the blocks
        // start.
        AssetBundleManager.Instance.LoadAssetBundleAsync(AssetBundleNames.prefabs.ToString());
        var view = UnityEngine.Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "GameView_Excavate"));
        view.GetComponent<GameView_Excavate>().enabled = false;
        EngineLoop.Frame();
        return view.GetComponentInChildren<Excavate_Slots>();
    }

    // The game's data and controllers, in-process, over a save folder (a new one if none given).
    private static void InGame(Action work, string dataDir = null)
    {
        PlayerRun.InGame(dataDir, () =>
        {
            // LocalDataCtrl is initialized first, and then the teacher, dig and collection
            // controllers. The work runs only after all of them are ready.
            LocalDataCtrl.Init();
            Teacher.Professional.TeacherProfessionalCtrl.Init();
            TeacherCharacterCtrl.Init();
            ExcavateGameCtrl.Init();
            ItemSystem.CollectableItemsCtrl.Init();
            work();
        });
    }

    // The text of the first line named so.
    private static string Text(string shown, string name)
    {
        // Finds the first line whose text, after its indent, is the name followed by two spaces
        // and a quote. If there is none, the assertion prints the whole shown block.
        var line = shown.Split('\n').FirstOrDefault(x => x.TrimStart().StartsWith(name + "  \""));
        Assert.True(line != null, "no " + name + " in\n" + shown);
        // Returns the text between the first and last quotes. For example, `  _GameTimes  "3/5"`
        // gives 3/5.
        var start = line.IndexOf('"') + 1;
        return line.Substring(start, line.LastIndexOf('"') - start);
    }
}
