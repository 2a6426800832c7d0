/*
 * Tests the teacher office end to end. Each Fact first seeds a save with Prepare, then drives the
 * player process through PlayerRun.Play with a script of waits, taps and "show" commands. It then
 * cuts the printed output with Shown, Text and Count to check UI texts and object counts. The two
 * Theories skip the process: they run the controllers in-process through InGame, set levels and
 * points directly and read back a refusal or a rank. Prepare must write run.DataDir before Play,
 * because that folder is the save the process starts from. Lang and Config take expected strings
 * from the game's JSON data, so those checks follow the data rather than fixed texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Teacher;
using Teacher.Professional;
using Xunit;
using static PlayerRun;

// The teacher office: entry, slots and list, unlocks and their catch-up, teacher info and level-up,
// preparing lessons and bulbs, the professional rank, the time machine and drinks.
[Collection("Game")]
public class OfficeTests
{
    /// <summary>
    /// Shared opening for every Fact that starts inside the office: enter the game, tap the office
    /// entry and let it settle. Callers concatenate their own steps after it.
    /// </summary>
    private static readonly string[] ToOffice = { "wait 3", "tap clickStartRange", "wait 3", "tap _Office", "wait 2" };

    [Fact]
    public void OfficeOpensAfterLevel12WithItsSlotsHelpListAndWayBack()
    {
        using (var run = new PlayerRun())
        {
            // This Play runs before any Prepare, so the save has no cleared levels. The office tap
            // is expected to raise the locked hint and open no office window.
            var locked = run.Play("wait 3", "tap clickStartRange", "wait 3", "tap _Office", "show _UIHints", "wait 2", "show WindowPanel");
            Assert.Contains(Lang("Msg_TeacherOffice_Entry_FuncIsLocked"), Shown(locked, "show _UIHints"));
            Assert.DoesNotContain("Window_TeacherOffice", Shown(locked, "show WindowPanel"));

            // With lastCleared left at 1012, levels 1001 to 1012 are cleared and teachers 1002 to
            // 1004 sit at Lv0. That makes them known but not recruited, while 1001 keeps the level
            // the fresh save gives it.
            Prepare(run, "1002:0 1003:0 1004:0");
            // The first "show PopWindowPanel" echo captures the help pop-up and the second
            // captures the teacher list. Each pop-up is closed before the next tap so that later
            // captures hold only one pop-up.
            var output = run.Play(ToOffice.Concat(new[] { "show WindowPanel", "tap _Help", "wait 1", "show PopWindowPanel",
                "tap Pop_OfficeHelp(Clone)/m_CloseButton", "wait 1", "tap _TeacherList", "wait 1", "show PopWindowPanel",
                "tap Pop_TeacherList(Clone)/m_CloseButton", "wait 1", "tap _BackHangUp", "wait 3", "show GameViewPanel" }).ToArray());
            var office = Shown(output, "show WindowPanel");
            // Three slot states in one window: 1001 shows its level, 1002 at Lv0 offers
            // recruiting, and 1005 was left out of Prepare, so it shows the level that unlocks it.
            Assert.Equal("Lv.1", Text(office, "Slot_1001", "_Lv"));
            Assert.Equal("招募", Text(office, "Slot_1002", "_UnlockHint"));
            Assert.Equal("14关解锁", Text(office, "Slot_1005", "_UnlockHint"));
            // Only the opening of this line is fixed (a red 0 before the slash), so the check
            // matches that prefix instead of reading the whole quoted text.
            Assert.Contains("_ItemsCollectionProgress  \"<Color=red>0</Color>/", office);
            Assert.Equal("Lv.20", Text(Shown(output, "show PopWindowPanel"), "PLv0", "Lv"));
            // The second echo of the same command, the one after tapping _TeacherList, is the list
            // pop-up.
            var list = Shown(output, "show PopWindowPanel", 2);
            Assert.Equal("林", Text(list, "Item_1001", "_Name"));
            Assert.Equal("16关解锁", Text(list, "Item_1006", "_UnlockHint"));
            Assert.Contains("GameView_HangUp(Clone)", Shown(output, "show GameViewPanel"));
        }
    }

    [Fact]
    public void ClearingLevel4UnlocksItsTeacherWithItsPopUp()
    {
        using (var run = new PlayerRun())
        {
            // No teachers are named and lastCleared is 1003, so levels 1001 to 1003 are cleared
            // and level 1004 is open but not yet cleared.
            Prepare(run, "", lastCleared: 1003);
            // Level 4 is the first tile of the map's second row.
            var steps = new List<string> { "wait 3", "tap clickStartRange", "wait 3", "tap -330 -200", "wait 3" };
            // Steps yields each trigger spot of level 1004 as "x y" screen coordinates. Each spot
            // is tapped, exposed and its success pop-up closed, so the level is cleared once the
            // loop's steps have run.
            foreach (var spot in Steps(1004))
            {
                steps.AddRange(new[] { "tap " + spot, "tap _BtnExpose", "wait 3", "tap Pop_Riddle_Suc(Clone)/m_CloseButton", "wait 2" });
            }
            // The student-unlock pop-up comes up first after nextLevel and is closed, so the next
            // capture holds the teacher-unlock pop-up.
            steps.AddRange(new[] { "tap nextLevel", "wait 3", "tap Pop_NewExStudentUnlock(Clone)/m_CloseButton", "wait 1", "show PopWindowPanel" });
            var output = run.Play(steps.ToArray());
            // Level 4's teacher is 1002, so the pop-up's introduction must equal 1002's configured
            // Introduce text.
            Assert.Equal(Config("1002", "Introduce"), Text(Shown(output, "show PopWindowPanel"), "Pop_NewTeacherUnlock(Clone)", "_Introduce"));
        }
    }

    [Fact]
    public void ClearedLevelsCatchUpTwoTeachersWithBothCompensationsAndLockedSlotsJumpToTheirLevel()
    {
        using (var run = new PlayerRun())
        {
            // Level 12 was seen with its teacher; levels 4 and 8 still owe theirs.
            Prepare(run, "1004:0");
            // The first capture is 1002's pop-up. Closing it brings up 1003's pop-up, and that
            // pop-up's button leads into the office. After that, a locked slot opens a go-to-level
            // check whose _GotoUnlock tap returns to the map.
            var output = run.Play("wait 3", "tap clickStartRange", "wait 3", "show PopWindowPanel", "tap m_CloseButton", "wait 1",
                "show PopWindowPanel", "tap Pop_NewTeacherUnlock(Clone)/_Button", "wait 3", "show WindowPanel", "show PopWindowPanel",
                "tap Slot_1005/_DiffStyle/Locked", "wait 1", "show PopWindowPanel", "tap _GotoUnlock", "wait 3", "show UIRoot(Clone)");
            Assert.Equal(Config("1002", "Introduce"), Text(Shown(output, "show PopWindowPanel"), "Pop_NewTeacherUnlock(Clone)", "_Introduce"));
            // The second owed teacher comes in its own pop-up after the first is closed, not in
            // the same one.
            Assert.Equal(Config("1003", "Introduce"), Text(Shown(output, "show PopWindowPanel", 2), "Pop_NewTeacherUnlock(Clone)", "_Introduce"));
            var office = Shown(output, "show WindowPanel");
            Assert.Equal("招募", Text(office, "Slot_1003", "_UnlockHint"));
            // Prepare set no prepare points, so the 20 shown is what the two catch-ups paid
            // together.
            Assert.Equal("20", Text(office, "PreparePoint", "_PreparePoint"));
            // After the button leads into the office, no pop-up is left open.
            Assert.DoesNotContain("Pop_", Shown(output, "show PopWindowPanel", 3));
            Assert.Contains("Pop_GotoLvCheck(Clone)", Shown(output, "show PopWindowPanel", 4));
            var map = Shown(output, "show UIRoot(Clone)");
            // Slot 1005 unlocks at level 14, and the map is expected to open on its page 3 with
            // the office and the check pop-up both gone.
            Assert.Contains("page  \"3/", map);
            Assert.DoesNotContain("Window_TeacherOffice", map);
            Assert.DoesNotContain("Pop_GotoLvCheck", map);
        }
    }

    [Fact]
    public void AListRowClosesTheListAndShowsItsTeacher()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, "1002:0 1003:0 1004:0");
            // Three kinds of list row are tapped in turn: the Active row of 1001, the Lv0 row of
            // 1002 and the Locked row of 1005. Each tap should close the list before showing its
            // result.
            var output = run.Play(ToOffice.Concat(new[] { "tap _TeacherList", "wait 1", "tap Item_1001/_DiffStyle/Active", "wait 1", "show PopWindowPanel",
                "tap Pop_TeacherInfo(Clone)/m_CloseButton", "wait 1", "tap _TeacherList", "wait 1", "tap Item_1002/_DiffStyle/Lv0", "wait 1",
                "show PopWindowPanel", "tap Pop_TeacherInfo(Clone)/m_CloseButton", "wait 1", "tap _TeacherList", "wait 1",
                "tap Item_1005/_DiffStyle/Locked", "wait 1", "show PopWindowPanel" }).ToArray());
            // Checks the whole output, so an exception thrown during any of the taps fails the
            // test.
            Assert.DoesNotContain("Exception", output);
            var active = Shown(output, "show PopWindowPanel");
            Assert.DoesNotContain("Pop_TeacherList", active);
            Assert.Equal("林", Text(active, "Data", "_NameText"));
            Assert.Equal("等级:1", Text(active, "Data", "_LevelText"));
            var lv0 = Shown(output, "show PopWindowPanel", 2);
            Assert.DoesNotContain("Pop_TeacherList", lv0);
            Assert.Equal(Config("1002", "Name"), Text(lv0, "Data", "_NameText"));
            // A Lv0 teacher's info shows its configured name but the unrecruited text instead of a
            // level.
            Assert.Equal("未招募", Text(lv0, "Data", "_LevelText"));
            // A locked row leads to the go-to-level check rather than to teacher info.
            Assert.Contains("Pop_GotoLvCheck(Clone)", Shown(output, "show PopWindowPanel", 3));
            Assert.DoesNotContain("Pop_TeacherList", Shown(output, "show PopWindowPanel", 3));
        }
    }

    [Fact]
    public void TeacherInfoRecruitsLevelsUpByPointsAndItsCooldownClearsByAnAd()
    {
        using (var run = new PlayerRun())
        {
            // 100 stars and 100 prepare points cover every cost in this script. Per the refusal
            // table below, Lv1 costs 10 prepare points and Lv2 costs 15 stars.
            Prepare(run, "1002:0 1003:0 1004:0", star: 100, prepare: 100);
            // The second level-up tap falls inside the cooldown, so it opens the cooldown pop-up,
            // whose _OK clears the cooldown. The script then moves to 1002 at Lv0, whose level-up
            // button recruits.
            var output = run.Play(ToOffice.Concat(new[] { "tap Slot_1001/_DiffStyle/Active/_ClickTeacher", "wait 1", "tap _LevelUpBtn", "wait 1",
                "show PopWindowPanel", "show PreparePoint", "tap _LevelUpBtn", "wait 1", "show PopWindowPanel", "tap _OK", "wait 2", "show PopWindowPanel",
                "tap Pop_TeacherInfo(Clone)/m_CloseButton", "wait 1", "tap Slot_1002/_DiffStyle/Lv0", "wait 1", "show PopWindowPanel", "tap _LevelUpBtn", "wait 1",
                "show PopWindowPanel", "show Slot_1002" }).ToArray());
            var levelled = Shown(output, "show PopWindowPanel");
            Assert.Equal("等级:2", Text(levelled, "Data", "_LevelText"));
            Assert.EndsWith("后可升级", Text(levelled, "Progress", "_BarText"));
            // Worked: 100 prepare points minus the 10 that Lv1 to Lv2 costs leaves 90.
            Assert.Equal("90", Text(Shown(output, "show PreparePoint"), "PreparePoint", "_PreparePoint"));
            Assert.Contains("Pop_ClearLeveUpCD(Clone)", Shown(output, "show PopWindowPanel", 2));
            var cleared = Shown(output, "show PopWindowPanel", 3);
            Assert.Equal("可升级", Text(cleared, "Progress", "_BarText"));
            // Once the cooldown is cleared, the next step (Lv2 to Lv3) shows its cost of 15 stars.
            Assert.Equal("15", Text(cleared, "Button", "_ConsumeText"));
            var recruit = Shown(output, "show PopWindowPanel", 4);
            Assert.Equal("可招募", Text(recruit, "Progress", "_BarText"));
            Assert.Equal("招募", Text(recruit, "Button", "_LevelUpBtnText"));
            Assert.DoesNotContain("Pop_TeacherInfo", Shown(output, "show PopWindowPanel", 5));
            // Recruiting closes the info pop-up and turns 1002's slot to Lv.1.
            Assert.Equal("Lv.1", Text(Shown(output, "show Slot_1002"), "Slot_1002", "_Lv"));
        }
        using (var run = new PlayerRun())
        {
            // Play copies Env into the process environment. With this channel set and only 5 of
            // the 10 points Lv1 needs, the level-up tap is expected to open the shop in place of
            // the teacher info.
            run.Env["GAME_CHANNEL"] = "GooglePlay";
            Prepare(run, "1002:0 1003:0 1004:0", prepare: 5);
            var output = run.Play(ToOffice.Concat(new[] { "tap Slot_1001/_DiffStyle/Active/_ClickTeacher", "wait 1", "tap _LevelUpBtn", "wait 1", "show PopWindowPanel" }).ToArray());
            var shop = Shown(output, "show PopWindowPanel");
            Assert.Contains("Pop_Shop(Clone)", shop);
            Assert.DoesNotContain("Pop_TeacherInfo", shop);
        }
    }

    [Fact]
    public void PreparingFillsACycleWhoseBulbsPayOnATapAndTheSchoolMasterDoublesIt()
    {
        using (var run = new PlayerRun())
        {
            // Steps: start 1001's preparation and show the slot at 40 s and again at 61 s, which
            // is past the 60 s cycle. Then tap one bulb and read the points.
            Prepare(run, "1002:0 1003:0 1004:0");
            var output = run.Play(ToOffice.Concat(new[] { "tap Slot_1001/_DiffStyle/Active/_Prepare", "wait 1", "show PopWindowPanel",
                "tap Pop_PrepareLessons(Clone)/_Button", "wait 40", "show Slot_1001", "wait 21", "show Slot_1001", "tap Bulb(Clone)", "wait 2",
                "show Slot_1001", "show PreparePoint" }).ToArray());
            Assert.Equal("林老师备课需要1分0秒，可获得4个备课点", Text(Shown(output, "show PopWindowPanel"), "Pop_PrepareLessons(Clone)", "_Info"));
            // Forty seconds into a sixty-second cycle, the slot shows as preparing with no bulb
            // yet.
            Assert.Contains("Preparing", Shown(output, "show Slot_1001"));
            Assert.DoesNotContain("Bulb(Clone)", Shown(output, "show Slot_1001"));
            // After the cycle ends the slot holds two bulbs. One tap clears them both and pays the
            // cycle's 4 points, so the count goes from 0 to 4.
            Assert.Equal(2, Count(Shown(output, "show Slot_1001", 2), "Bulb(Clone)"));
            Assert.DoesNotContain("Bulb(Clone)", Shown(output, "show Slot_1001", 3));
            Assert.Equal("4", Text(Shown(output, "show PreparePoint"), "PreparePoint", "_PreparePoint"));
        }
        using (var run = new PlayerRun())
        {
            // Nothing here taps prepare. The save gives the school master's countdown 600 and the
            // run only waits in the office.
            Prepare(run, "1002:0 1003:0 1004:0", master: 600);
            var output = run.Play(ToOffice.Concat(new[] { "wait 30", "show Slot_1001" }).ToArray());
            // A cycle at single speed takes 60 s; the run has lasted under 40 s.
            Assert.True(Count(Shown(output, "show Slot_1001"), "Bulb(Clone)") > 0);
        }
    }

    [Fact]
    public void TheRankRisesWithALevelUpShowingItsNewDigItemsAndItsIconOpensTheHelp()
    {
        using (var run = new PlayerRun())
        {
            // 1001 starts at Lv2, so the rank panel reads 2 of the 3 needed for rank 1. The
            // level-up to Lv3 (15 stars) reaches 3, and the rank-up pop-up appears only after the
            // info pop-up is closed.
            Prepare(run, "1001:2 1002:0 1003:0 1004:0", star: 100);
            var output = run.Play(ToOffice.Concat(new[] { "show ProfessionalPannel", "tap Slot_1001/_DiffStyle/Active/_ClickTeacher", "wait 1",
                "tap _LevelUpBtn", "wait 1", "tap Pop_TeacherInfo(Clone)/m_CloseButton", "wait 1", "show PopWindowPanel",
                "tap Pop_ProfessionalUp(Clone)/m_CloseButton", "wait 1", "show ProfessionalPannel", "tap ProfessionalIcon/_Button", "wait 1", "show PopWindowPanel" }).ToArray());
            var before = Shown(output, "show ProfessionalPannel");
            Assert.Equal("2/3", Text(before, "ProfessionalPannel", "_CurrentTeachersLv"));
            Assert.Contains("PLv0", before);
            var up = Shown(output, "show PopWindowPanel");
            // Rank 0 caps teachers at Lv3 and rank 1 at Lv4, so the pop-up shows the cap moving
            // from Lv.3 to Lv.4.
            Assert.Equal("Lv.3", Text(up, "Pop_ProfessionalUp(Clone)", "_TeacherLvText_From"));
            Assert.Equal("Lv.4", Text(up, "Pop_ProfessionalUp(Clone)", "_TeacherLvText_To"));
            Assert.Equal("Lv.40", Text(up, "Pop_ProfessionalUp(Clone)", "_ClassroomItemLv_To"));
            Assert.Contains("_NewUnlockItemsIcon_0", up);
            Assert.DoesNotContain("_NewUnlockItemsIcon_1", up);
            var after = Shown(output, "show ProfessionalPannel", 2);
            // Worked: the sum is now 3, and 8 is the next threshold, so the panel reads 3/8 at
            // rank PLv1.
            Assert.Equal("3/8", Text(after, "ProfessionalPannel", "_CurrentTeachersLv"));
            Assert.Contains("PLv1", after);
            Assert.Contains("Pop_OfficeHelp(Clone)", Shown(output, "show PopWindowPanel", 2));
        }
    }

    [Fact]
    public void TheTimeMachineFinishesEveryPreparationByAnAdThenCoolsDownEightHours()
    {
        using (var run = new PlayerRun())
        {
            // The first time-machine use comes before any preparation and fails with a hint. The
            // second comes after both 1001 and 1002 have started preparing. The third comes while
            // it is cooling down.
            Prepare(run, "1002:1 1003:0 1004:0");
            var output = run.Play(ToOffice.Concat(new[] { "tap TimeMachine/_Button", "wait 1", "tap _Reward", "wait 0.5", "show _UIHints",
                "tap Pop_TimeMachine(Clone)/m_CloseButton", "wait 1",
                "tap Slot_1001/_DiffStyle/Active/_Prepare", "wait 1", "tap Pop_PrepareLessons(Clone)/_Button", "wait 1",
                "tap Slot_1002/_DiffStyle/Active/_Prepare", "wait 1", "tap Pop_PrepareLessons(Clone)/_Button", "wait 1",
                "tap TimeMachine/_Button", "wait 1", "tap _Reward", "wait 2", "show PopWindowPanel", "show Slot_1001", "show Slot_1002",
                "tap TimeMachine/_Button", "wait 1.5", "show PopWindowPanel", "tap _Reward", "wait 0.5", "show _UIHints" }).ToArray());
            Assert.Contains(Lang("Msg_TimeMachine_UseFail_TeacherNoPrepare"), Shown(output, "show _UIHints"));
            // A successful use closes the time-machine pop-up, and each slot holds the two bulbs
            // of a finished cycle.
            Assert.DoesNotContain("Pop_TimeMachine", Shown(output, "show PopWindowPanel"));
            Assert.Equal(2, Count(Shown(output, "show Slot_1001"), "Bulb(Clone)"));
            Assert.Equal(2, Count(Shown(output, "show Slot_1002"), "Bulb(Clone)"));
            // A few seconds into the eight-hour cooldown, the remaining time is expected to read 7
            // h 59 min.
            Assert.Equal("7小时59分后可用", Text(Shown(output, "show PopWindowPanel", 2), "Pop_TimeMachine(Clone)", "_TextCD"));
            Assert.Contains(Lang("Msg_TimeMachine_UseFail_CD"), Shown(output, "show _UIHints", 2));
        }
    }

    [Fact]
    public void ADrinkShortensTheLongestPreparation()
    {
        using (var run = new PlayerRun())
        {
            // Both drinks start at 2. The first use comes before any preparation is running; the
            // second comes after 1001 (Lv1) and 1002 (Lv2) have both started.
            Prepare(run, "1002:2 1003:0 1004:0", drinks: 2);
            var output = run.Play(ToOffice.Concat(new[] { "tap Drink_1001/_RenderNode/_Button", "wait 1", "tap Pop_UseItem_Drink(Clone)/_UseItem", "wait 0.5",
                "show _UIHints", "tap Pop_UseItem_Drink(Clone)/m_CloseButton", "wait 1",
                "tap Slot_1001/_DiffStyle/Active/_Prepare", "wait 1", "tap Pop_PrepareLessons(Clone)/_Button", "wait 1",
                "tap Slot_1002/_DiffStyle/Active/_Prepare", "wait 1", "tap Pop_PrepareLessons(Clone)/_Button", "wait 1",
                "tap Drink_1001/_RenderNode/_Button", "wait 1", "show PopWindowPanel", "tap Pop_UseItem_Drink(Clone)/_UseItem", "wait 2",
                "show Drinks", "show Slot_1001", "show Slot_1002" }).ToArray());
            // The use before any preparation fails with a hint.
            Assert.Contains(Lang("Msg_UseItemDrink_Fail"), Shown(output, "show _UIHints"));
            // The pop-up's content is expected to start with the teacher the drink goes to.
            Assert.StartsWith("给王老师", Text(Shown(output, "show PopWindowPanel"), "Pop_UseItem_Drink(Clone)", "_Content"));
            // Worked: 2 drinks, the failed use takes none and the successful one takes one,
            // leaving x1.
            Assert.Equal("x1", Text(Shown(output, "show Drinks"), "Drink_1001", "_NumberText"));
            // After the drink only 1002's slot holds bulbs, three of them, while 1001's
            // preparation is still running with none.
            Assert.Equal(0, Count(Shown(output, "show Slot_1001"), "Bulb(Clone)"));
            Assert.Equal(3, Count(Shown(output, "show Slot_1002"), "Bulb(Clone)"));
        }
    }

    // Level-up refusals, each from a state of its own (1001's rows: Lv1 costs 10 prepare points, Lv2
    // 15 stars, the last row is Lv5; rank 0 caps at Lv3, rank 1 at Lv4). A locked teacher has no
    // level row, so its refusal is the missing row's.
    [Theory]
    [InlineData("1005", -1, false, 100, 100, LevelUpResult.Error)]
    [InlineData("1001", 5, false, 100, 100, LevelUpResult.Fail_SelfLvLimit)]
    [InlineData("1001", 4, false, 100, 100, LevelUpResult.Fail_GlobalLvLimit)]
    [InlineData("1001", 1, true, 100, 100, LevelUpResult.Fail_CD)]
    [InlineData("1001", 1, false, 100, 9, LevelUpResult.Fail_PayPreparePoint)]
    [InlineData("1001", 2, false, 14, 100, LevelUpResult.Fail_PayStarPoint)]
    public void LevelUpIsRefusedWhenLockedAtItsOwnOrTheRanksCapCoolingDownOrShortOfPoints(string id, int lv, bool cooling, int star, int prepare, LevelUpResult refusal)
    {
        // Runs in-process over a new save folder that InGame deletes afterwards, so every row of
        // the table starts from its own fresh state.
        InGame(() =>
        {
            var teachers = TeacherCharacterCtrl.Instance;
            teachers.FindState(id).Lv = lv;
            // A timestamp of now counts as a level-up just made, which puts the cooldown in force.
            // Zero leaves the last level-up far in the past.
            teachers.FindState(id).LastLevelUpTimestamp = cooling ? TimeHelp.NowTimeStampTicks : 0;
            LocalDataCtrl.Instance._PlayerData.starPoint = star;
            LocalDataCtrl.Instance._PlayerData.preparePoint = prepare;
            // Worked from the table: 9 prepare points against Lv1's cost of 10 gives
            // Fail_PayPreparePoint, and 14 stars against Lv2's cost of 15 gives Fail_PayStarPoint.
            Assert.False(teachers.SimulateLevelUpResult(id, false, out var result));
            Assert.Equal(refusal, result);
        });
    }

    // Rank thresholds on the sum of levels: 3, 8, 14 (the last rank is the top).
    [Theory]
    [InlineData(2, 0, 0, 0, false)]
    [InlineData(3, 0, 0, 1, false)]
    [InlineData(5, 3, 0, 2, false)]
    [InlineData(5, 5, 4, 3, true)]
    public void TheRankRisesWithTheSumOfTeacherLevels(int lv1, int lv2, int lv3, int rank, bool top)
    {
        // Only 1001 to 1003 are set, so the other teachers keep the levels the fresh save gives
        // them.
        InGame(() =>
        {
            TeacherCharacterCtrl.Instance.FindState("1001").Lv = lv1;
            TeacherCharacterCtrl.Instance.FindState("1002").Lv = lv2;
            TeacherCharacterCtrl.Instance.FindState("1003").Lv = lv3;
            // Worked: 2 gives rank 0, 3 gives rank 1, 5+3+0=8 gives rank 2, and 5+5+4=14 gives
            // rank 3, the top, where _PlvMaxFlag turns true. PLv is compared as text.
            Assert.Equal(rank.ToString(), TeacherProfessionalCtrl.Instance.TpcGlobal().PLv);
            Assert.Equal(top, TeacherProfessionalCtrl.Instance._PlvMaxFlag);
        });
    }

    /// <summary>
    /// Writes a save under the run's folder as the game does: levels 1001 to lastCleared cleared with their
    /// characters met, signed in today, the guides before the office done; the teachers at the levels
    /// given ("1002:0 1003:0"), the points, drinks 1001 and 1002 and the school master's time.
    /// </summary>
    private static void Prepare(PlayerRun run, string teachers, int star = 0, int prepare = 0, int drinks = 0, int master = 0, int lastCleared = 1012)
    {
        // Works over run.DataDir, which InGame does not delete because it is passed in. The Play
        // calls that follow read the save from this folder.
        InGame(() =>
        {
            var now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var data = LocalDataCtrl.Instance;
            // Opens levels 1001 to lastCleared + 1 and clears all but the last, meeting each
            // cleared level's character.
            ClearLevels(data._PlayState, lastCleared);
            for (var id = 1001; id <= lastCleared + 1; id++)
            {
                // HasGetFreeHP is set true for every cleared level and false for the one open
                // level after them.
                data._PlayState.PlayRiddleStates.Get(id).HasGetFreeHP = id <= lastCleared;
            }
            // "1002:0 1003:0" splits on spaces into id:level pairs. An empty string yields no
            // pairs, which leaves every teacher at its saved level. A pair without a number makes
            // int.Parse throw.
            foreach (var teacher in teachers.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split(':')))
            {
                TeacherCharacterCtrl.Instance.FindState(teacher[0]).Lv = int.Parse(teacher[1]);
            }
            // Both drinks receive the same count.
            foreach (var item in new[] { "1001", "1002" })
            {
                ItemSystem.UseableItemsCtrl.Instance.FindData(item).Count = drinks;
            }
            data._PlayState.SchoolMasterState._TotalCountDown = master;
            data._PlayerData.starPoint = star;
            data._PlayerData.preparePoint = prepare;
            // Hearts are set to 10, with their recovery time starting now.
            data._PlayerData.heartPoint = 10;
            data._PlayerData.lastRecoverHP_Timestamp = now;
            // The sign-in record is stamped with the same second as the heart recovery.
            data._SignRecord._SignData.Add(new Sign.SignData { _SignTimeStampSecond = now });
            // Marks these guides complete, up to and including the office's own.
            foreach (var guide in new[] { "EnterRiddle", "Riddle", "HangUpGame", "ExStudent", "TeacherOffice" })
            {
                data._GameSettings.Set(guide, "Complete");
            }
            // Writes everything to disk before InGame resets the engine; data not saved here would
            // not reach the process.
            data.SaveAll();
        }, run.DataDir);
    }

    // The game's data and the office's controllers, in-process, over a save folder (a new one if none given).
    private static void InGame(Action work, string dataDir = null)
    {
        // The controllers are initialised after OpenGame, which its summary leaves to the caller,
        // and before work runs. That way each assertion reads live controller state.
        PlayerRun.InGame(dataDir, () =>
        {
            LocalDataCtrl.Init();
            TeacherProfessionalCtrl.Init();
            TeacherCharacterCtrl.Init();
            ItemSystem.UseableItemsCtrl.Init();
            work();
        });
    }

    /// <summary>
    /// Scans every file under gamedatas whose name contains "Language". Each top-level property is
    /// read as an array of entries, and the first entry whose ID matches returns its Chinese text.
    /// IDs are compared through ToString, so numeric and string IDs both match. If no file holds
    /// the ID, it throws.
    /// </summary>
    private static string Lang(string id)
    {
        foreach (var file in Directory.GetFiles(Path.Combine(AssetsDir(), "StreamingAssets", "gamedatas"), "*Language*.json"))
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (var list in doc.RootElement.EnumerateObject())
                {
                    foreach (var entry in list.Value.EnumerateArray())
                    {
                        if (entry.TryGetProperty("ID", out var key) && key.ToString() == id)
                        {
                            return entry.GetProperty("Chinese").GetString();
                        }
                    }
                }
            }
        }
        throw new ArgumentException("no text " + id);
    }

    /// <summary>
    /// Returns one field of the teacher whose ID matches. If no teacher matches, First throws,
    /// which fails the calling test.
    /// </summary>
    private static string Config(string teacherID, string field)
    {
        using (var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AssetsDir(), "StreamingAssets", "gamedatas", "TeacherCharacterConfigs.json"))))
        {
            return doc.RootElement.GetProperty("teacherCharacterConfigs").EnumerateArray()
                .First(x => x.GetProperty("ID").GetString() == teacherID).GetProperty(field).GetString();
        }
    }

    // The trigger spots of a level, as taps (the board sits at the screen's centre).
    private static string[] Steps(int levelID)
    {
        // Each event's colPos x and y are joined with a space as their raw JSON text, so "tap "
        // plus an entry becomes a tap at that point. If the level is missing, First throws.
        using (var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AssetsDir(), "StreamingAssets", "gamedatas", "RiddleTriggerConfigs.json"))))
        {
            return doc.RootElement.GetProperty("riddleTriggerConfigs").EnumerateArray().First(x => x.GetProperty("ID").GetInt32() == levelID)
                .GetProperty("events").EnumerateArray().Select(e => e.GetProperty("colPos").GetProperty("x") + " " + e.GetProperty("colPos").GetProperty("y")).ToArray();
        }
    }

    // The text of the first line named child below the first line named parent.
    private static string Text(string shown, string parent, string child)
    {
        // Skip(from) keeps the parent line itself. The child must be followed by two spaces and a
        // quote. Worked: `_Lv  "Lv.1"` gives Lv.1, which is the text between the first and the
        // last quote. If no such child follows the parent, First throws.
        var lines = shown.Split('\n');
        var from = Array.FindIndex(lines, x => x.TrimStart().StartsWith(parent));
        Assert.True(from >= 0, "no " + parent + " in\n" + shown);
        var line = lines.Skip(from).First(x => x.TrimStart().StartsWith(child + "  \""));
        var start = line.IndexOf('"') + 1;
        return line.Substring(start, line.LastIndexOf('"') - start);
    }

    /// <summary>
    /// Counts only lines that, once trimmed, equal name exactly, so each listed object is counted
    /// once and lines carrying more text are skipped.
    /// </summary>
    private static int Count(string shown, string name)
    {
        return shown.Split('\n').Count(x => x.Trim() == name);
    }
}
