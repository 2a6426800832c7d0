/*
 * These tests check the classroom screen by driving the game through PlayerRun. Each test first
 * writes a save with Prepare, then runs Play, which puts the ToClassroom steps in front of its own
 * steps and returns the text of everything shown. Text, Points and Books read values out of that
 * text, picked by command and by which occurrence of that command. One run may repeat Prepare and
 * Play, and each Prepare rewrites the save before the next Play. The "Game" collection keeps these
 * tests from running in parallel with other tests in that collection.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

// The classroom: entry, students and their books, items, class committee, school master, the day
// clock and its tests, offline bonus, award plane, header panels and the left menu.
[Collection("Game")]
public class ClassroomTests
{
    /// <summary>
    /// Every Play starts with these steps, so a test's own steps run from inside the classroom;
    /// their output is part of the returned text too.
    /// </summary>
    private static readonly string[] ToClassroom = { "wait 3", "tap clickStartRange", "wait 3", "tap EnterClassroom/_Button", "wait 1" };

    /// <summary>
    /// Writes a save under the run's folder as the game does: levels up to lastCleared cleared (and
    /// their characters met), signed in today, the guides before the classroom done (the classroom's too unless asked to
    /// run), then lets player and play change the rest.
    /// </summary>
    private static void Prepare(PlayerRun run, int lastCleared = 1002, Action<PlayerData> player = null, Action<PlayState> play = null,
        Action<DailyDatas> daily = null, bool classroomGuideDone = true)
    {
        // The edits run in this order against the run's data folder; each callback from the test
        // runs after the defaults here, so it can override them.
        InGame(run.DataDir, () =>
        {
            Edit<PlayerData>(data =>
            {
                // With the recovery stamp at now, no HP cycle has passed unless the player
                // callback moves it back, as the HP tests do.
                data.lastRecoverHP_Timestamp = Now();
                player?.Invoke(data);
            });
            Edit<PlayState>(data =>
            {
                // The default 1002 opens the classroom; the first test passes 1001 to see it still
                // locked.
                ClearLevels(data, lastCleared);
                play?.Invoke(data);
            });
            Edit<DailyDatas>(data => daily?.Invoke(data));
            // A sign record stamped now counts as signed in today.
            Edit<Sign.SignDataRecord>(data => data._SignData.Add(new Sign.SignData { _SignTimeStampSecond = Now() }));
            Edit<GameSettings>(data =>
            {
                foreach (var guide in new[] { "EnterRiddle", "Riddle", "ExStudent", "AnswerGame" })
                {
                    data.Set(guide, "Complete");
                }
                // With false, the classroom guide still runs, which the first test taps through.
                if (classroomGuideDone)
                {
                    // Past the first visit: the guide and the notification prompt seen.
                    data.Set("HangUpGame", "Complete");
                    data.Set("LocalNotification_AutoPop", "True");
                }
            });
        });
    }

    private static string Play(PlayerRun run, params string[] steps)
    {
        // Only the returned text is kept, so assertions use what was shown, not game state.
        return run.Play(ToClassroom.Concat(steps).ToArray());
    }

    private static string Text(string output, string command, string name, int nth = 1)
    {
        // Matches a line such as learnDay  "60天", meaning the name, two spaces, then quoted text,
        // inside the nth block shown for command; that returns 60天, and empty quotes return "".
        var match = Regex.Match(Shown(output, command, nth), Regex.Escape(name) + "  \"([^\"]*)\"");
        Assert.True(match.Success, name + " not shown in\n" + Shown(output, command, nth));
        return match.Groups[1].Value;
    }

    // A shown amount of points: "60.72", "1.56K".
    private static double Points(string shown)
    {
        shown = shown.Trim();
        // Trimming first lets a trailing K be seen: "1.56K" gives 1.56 * 1000 = 1560, and "60.72"
        // gives 60.72.
        return shown.EndsWith("K") ? double.Parse(shown.TrimEnd('K')) * 1000 : double.Parse(shown);
    }

    private static int Books(string output, string command, int nth = 1)
    {
        // Counts lines that start with spaces and then book plus digits, meaning one per book node
        // in the nth shown tree.
        return Regex.Matches(Shown(output, command, nth), "\n +book\\d+").Count;
    }

    [Fact]
    public void ClassroomOpensOnceItsLevelIsClearedAndSeatsEachStudent()
    {
        using (var run = new PlayerRun())
        {
            // One level short of the unlock, so only the hint shows and no Window_HangUp is
            // opened.
            Prepare(run, lastCleared: 1001, classroomGuideDone: false);
            var locked = Play(run, "show _UIHints", "show WindowPanel");
            Assert.Contains("通关第2关后解锁教室", Shown(locked, "show _UIHints"));
            Assert.DoesNotContain("Window_HangUp", Shown(locked, "show WindowPanel"));

            // Rewrites the save with the default levels cleared and one extra student, so the
            // classroom opens with its guide still pending.
            Prepare(run, classroomGuideDone: false, player: p => p.studentTotal.Add(new ClassmateData { sex = 1 }));
            var open = Play(run, "wait 2", "show GuideMask", "tap 0 0", "wait 2", "show classmateAnchorNode", "show learnDay");
            Assert.Contains("学生会自动学习", Shown(open, "show GuideMask"));
            var seats = Shown(open, "show classmateAnchorNode");
            // student1 and student2 show a person; student3 shows the wake-up effect instead.
            Assert.Matches("student1\n    Render\n      peroson", seats);
            Assert.Matches("student2\n    Render\n      peroson", seats);
            Assert.Matches("student3\n    Render\n      wakeUpEffect", seats);
            // Finishing the classroom's guide fills every desk.
            Assert.InRange(Books(open, "show classmateAnchorNode"), 15, 20);
            Assert.Equal("60天", Text(open, "show learnDay", "learnDay"));

            // Nine characters at a level, one more than the seats: the last gets no seat.
            Prepare(run, play: s =>
            {
                // Ids 1001 through 1009, nine characters in all.
                for (var id = 1001; id <= 1009; id++)
                {
                    s.OwnCharacterState.GetCharacter(id.ToString()).IsUnlock = true;
                    s.OwnCharacterState.GetCharacter(id.ToString()).Level = 1;
                }
            });
            var crowded = Play(run, "show classmateAnchorNode");
            // Seating one more character than there are seats must not throw.
            Assert.DoesNotContain("Exception:", crowded);
            Assert.Matches("student1\n    Render\n      peroson", Shown(crowded, "show classmateAnchorNode"));
        }
    }

    [Fact]
    public void AFingerOnAStudentTurnsTheBooksIntoLearnPointsAndStudentsTalk()
    {
        using (var run = new PlayerRun())
        {
            // The first student starts with 10 books.
            Prepare(run, player: p => p.studentTotal[0].nowBookNumber = 10);
            // Four rounds of wait 2 and show, so student1 is shown five times; the fifth, 8 s
            // after the first, is checked for books growing back.
            var talk = Enumerable.Range(0, 4).SelectMany(i => new[] { "wait 2", "show student1" }).ToArray();
            var output = Play(run, new[] { "tap student1", "wait 1", "show student1", "show learnPoint" }.Concat(talk).ToArray());
            Assert.Equal(0, Books(output, "show student1"));
            // Item 1001 at level 1 gives 2 learn points a book.
            Assert.Equal("70", Text(output, "show learnPoint", "learnPoint"));
            Assert.InRange(Books(output, "show student1", 5), 3, 5);
            // Only output from the first "wait 2" on counts; ToClassroom has no such step, so a
            // dialogue line with text must appear after the tap.
            Assert.Matches("DialoguePop\n\\s+_Render\n\\s+Layout\n\\s+_Text  \".+\"", output.Substring(output.IndexOf("> wait 2")));
        }
    }

    [Fact]
    public void BouncingItemsCollectBooksFromTheStudentsTheyTouch()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, player: p =>
            {
                // Three students with 10 books each give the items something to collect.
                p.studentTotal = Enumerable.Range(0, 3).Select(i => new ClassmateData { nowBookNumber = 10 }).ToList();
            });
            var output = Play(run, "show GameItems", "show learnPoint", "wait 20", "show learnPoint");
            // Item1002 shows and Item1005 does not, with levels cleared only up to 1002.
            Assert.Contains("Item1002", Shown(output, "show GameItems"));
            Assert.DoesNotContain("Item1005", Shown(output, "show GameItems"));
            // Points shown after 20 s must be greater than those before.
            Assert.True(double.Parse(Text(output, "show learnPoint", "learnPoint", 2)) > double.Parse(Text(output, "show learnPoint", "learnPoint")));
        }
    }

    [Fact]
    public void EveryTenthItemLevelOffersThreeFreeLevelsForAnAd()
    {
        using (var run = new PlayerRun())
        {
            // Enough points for the tap to take item 1001 from level 9 to 10, the level that
            // offers the free levels.
            Prepare(run, player: p => p.learnPoint = "5000", play: s => s.HangupItemStates.Get(1001).lv = "9");
            var output = Play(run, "tap Item1001", "wait 1", "show PopWindowPanel", "tap _Btn_Get", "wait 1", "show Item1001");
            Assert.Equal("LV.10", Text(output, "show PopWindowPanel", "_Txt_FromLV"));
            // 10 plus the 3 free levels gives Lv.13.
            Assert.Equal("Lv.13", Text(output, "show Item1001", "txtLv"));
        }
    }

    [Fact]
    public void ItemCostGrowsWithTheLevelAndTheRankCapSendsToTheOffice()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run);
            var output = Play(run, "show Item1001", "tap Item1001", "wait 1", "show Item1001", "show learnPoint");
            // LvUpConsume 10*lv*lv; character 1006 at level 1 takes 5% off.
            Assert.Equal("10", Text(output, "show Item1001", "txtLearnPoint"));
            // After one tap the level is 2, so the next cost is 10*2*2 = 40, and 50 - 10 leaves 40
            // points.
            Assert.Equal("40", Text(output, "show Item1001", "txtLearnPoint", 2));
            Assert.Equal("40", Text(output, "show learnPoint", "learnPoint"));
            Prepare(run, play: s =>
            {
                s.OwnCharacterState.GetCharacter("1006").IsUnlock = true;
                s.OwnCharacterState.GetCharacter("1006").Level = 1;
            });
            // 40 less 5% gives 38.
            Assert.Equal("38", Text(Play(run, "show Item1001"), "show Item1001", "txtLearnPoint"));

            // At level 20 with points to spare, the tap must hit the rank cap rather than spend.
            Prepare(run, player: p => p.learnPoint = "50000", play: s => s.HangupItemStates.Get(1001).lv = "20");
            var capped = Play(run, "tap Item1001", "wait 1", "show PopWindowPanel", "show Item1001", "show learnPoint");
            Assert.Contains("Pop_GotoTeacherOffice", Shown(capped, "show PopWindowPanel"));
            Assert.Equal("Lv.20", Text(capped, "show Item1001", "txtLv"));
            // Level and points are unchanged: 50000 shows as 50K.
            Assert.Equal("50K", Text(capped, "show learnPoint", "learnPoint"));
        }
    }

    [Fact]
    public void TheCommitteePatrolsForAnAdAndStudentsStudyFast()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run);
            var output = Play(run, "tap btnClassCommittee", "wait 1", "tap mainBtn", "wait 3", "show btnClassCommittee", "show student1");
            // About 3 s after the ad, under a minute of patrol is left, shown as 00:5x.
            Assert.Matches("^00:5\\d$", Text(output, "show btnClassCommittee", "partrolRemain"));
            Assert.Matches("_SwitchStateStyle\n\\s+Fast", Shown(output, "show student1"));
        }
    }

    [Fact]
    public void StudentsNeverSleepWhileTheCommitteePatrols()
    {
        using (var run = new PlayerRun())
        {
            // 600 s of patrol outlasts the 30 rounds of 5 s (150 s) below.
            Prepare(run, player: p => p._ClassCommitteePatrolTimeRemain = 600);
            var steps = Enumerable.Range(0, 30).SelectMany(i => new[] { "wait 5", "show classmateAnchorNode" }).ToArray();
            var output = Play(run, steps);
            Assert.Contains("Fast", output.Substring(output.IndexOf("> wait 5")));
            // Output before the first "wait 5" is skipped; the newline makes only a line ending in
            // Sleep count.
            Assert.DoesNotContain("Sleep\n", output.Substring(output.IndexOf("> wait 5")));
        }
    }

    [Fact]
    public void TheSchoolMasterWorksForAnAdWithinItsLimit()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run);
            var output = Play(run, "tap SchoolMasterButton/_ButtonTrigger", "wait 1", "tap _RewardButton", "wait 2", "show SchoolMasterButton", "show SchoolMasterAnim");
            // The 5-minute work has run about 3 s, so 04:5x is left.
            Assert.Matches("^04:5\\d$", Text(output, "show SchoolMasterButton", "_CountDown"));
            Assert.Contains("_ShownIsOn", Shown(output, "show SchoolMasterButton"));
            Assert.Contains("_Animator", Shown(output, "show SchoolMasterAnim"));

            // Work ends 5 s in and an ad starts it again while the figure walks off: it comes back.
            Prepare(run, play: s => s.SchoolMasterState._TotalCountDown = 12);
            var again = Play(run, "wait 5.3", "tap SchoolMasterButton/_ButtonTrigger", "wait 1", "tap _RewardButton", "wait 3", "show SchoolMasterAnim");
            Assert.Contains("_Animator", Shown(again, "show SchoolMasterAnim"));

            // Close to the limit, so one more ad is refused: a hint and a popup appear, and no ad
            // is shown anywhere in the output.
            Prepare(run, play: s => s.SchoolMasterState._TotalCountDown = 3400);
            var limited = Play(run, "tap SchoolMasterButton/_ButtonTrigger", "wait 1", "tap _RewardButton", "wait 0.2", "show _UIHints", "show PopWindowPanel");
            Assert.Contains("校长巡视时间已达上限", Shown(limited, "show _UIHints"));
            Assert.Contains("Pop_OpenSchoolMaster", Shown(limited, "show PopWindowPanel"));
            Assert.DoesNotContain("WatchAd", limited);
        }
    }

    [Fact]
    public void DaysPassTheMonthBonusOpensItsTestAndDayZeroTheFinalTest()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, player: p => p.dayRemaining = 31);
            // Starting at 31 days left, 10 s of play passes the month mark, shown as 29天.
            var month = Play(run, "wait 10", "show learnDay", "tap scoreList/m_Button", "wait 1", "show PopWindowPanel", "tap getBonusAD", "wait 1", "show learnPoint");
            Assert.Equal("29天", Text(month, "show learnDay", "learnDay"));
            // The ad pays 5 times the shown bonus on top of the 50 points; 0.1 allows for rounding
            // in the shown amounts.
            Assert.Equal(50 + 5 * Points(Text(month, "show PopWindowPanel", "_bonus")), Points(Text(month, "show learnPoint", "learnPoint")), 0.1);

            Prepare(run, player: p =>
            {
                // One day left, so day zero comes within the wait and opens the final test.
                p.dayRemaining = 1;
                p.learnPoint = "50";
            });
            var final = Play(run, "wait 10", "show PopWindowPanel", "tap _btnStartTest", "tap getBonusAD", "wait 6", "show learnPoint", "show learnDay");
            // The final test's ad pays 10 times the bonus; the wide tolerance covers the points
            // shown after 6 more seconds.
            Assert.Equal(50 + 10 * Points(Text(final, "show PopWindowPanel", "_bonus")), Points(Text(final, "show learnPoint", "learnPoint")), 10.0);
            // After day zero the counter shows 59天.
            Assert.Equal("59天", Text(final, "show learnDay", "learnDay"));
        }
    }

    [Fact]
    public void OfflineTimeBringsABonusOnReturnAndOnResumeUpToItsCap()
    {
        using (var run = new PlayerRun())
        {
            // 1800 s offline shows as 0h:30m with a bonus of x60, which is 2 per minute.
            Prepare(run, player: p => p.offLineBonusFrom_Timestamp = Now() - 1800);
            var output = Play(run, "show PopWindowPanel", "tap _doubleBonus", "wait 1", "show learnPoint", "pause 600", "wait 1", "show PopWindowPanel");
            Assert.Equal("0h:30m", Text(output, "show PopWindowPanel", "_textOffline"));
            Assert.Equal("x60", Text(output, "show PopWindowPanel", "_textBonus"));
            // Doubling 60 gives 120, plus 50 gives 170.
            Assert.Equal("170", Text(output, "show learnPoint", "learnPoint"));
            // The 600 s pause counts as offline time on resume, shown as 0h:10m.
            Assert.Equal("0h:10m", Text(output, "show PopWindowPanel", "_textOffline", 2));

            // LimitOutlineBonus caps the time at 120 minutes.
            Prepare(run, player: p => p.offLineBonusFrom_Timestamp = Now() - 100000);
            var capped = Play(run, "show PopWindowPanel");
            Assert.Equal("2h:0m", Text(capped, "show PopWindowPanel", "_textOffline"));
            // 120 minutes at 2 per minute gives x240.
            Assert.Equal("x240", Text(capped, "show PopWindowPanel", "_textBonus"));
        }
    }

    [Fact]
    public void ThePlaneBringsABonusForAnAdUpToItsDailyLimit()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run);
            // 61 s of play is enough for the plane to appear before it is tapped.
            var output = Play(run, "wait 61", "show AwardPlane", "tap AwardPlane/_PlaneAnim", "wait 1", "show PopWindowPanel", "tap _DoubleBonus", "wait 3", "show learnPoint");
            Assert.Contains("_PlaneAnim", Shown(output, "show AwardPlane"));
            Assert.Equal("今日剩余领取次数：6", Text(output, "show PopWindowPanel", "_RemainClaimTimes"));
            // As with offline time, 50 + 120 = 170.
            Assert.Equal("170", Text(output, "show learnPoint", "learnPoint"));

            Prepare(run, daily: d =>
            {
                d._DailyPlane._UsedTime = DailyPlane.LimitUseTime;
                // The next day is an hour away, so the used-up count stays in force during the
                // test.
                d._NextDayStamp = Now() + 3600;
            });
            var limited = Play(run, "wait 61", "show AwardPlane");
            Assert.DoesNotContain("_PlaneAnim", Shown(limited, "show AwardPlane"));
        }
    }

    [Fact]
    public void HeaderShowsHpKeysStarsAndPointsAndTheLeftMenuOpensItsPopUps()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, player: p =>
            {
                p.heartPoint = 5;
                p.starPoint = 4;
                p.preparePoint = 7;
                // 650 s back: 5 + 2 whole cycles gives 7 HP.
                p.lastRecoverHP_Timestamp = Now() - 650;
            });
            var output = Play(run, "show HpPanel", "show KeyPannel", "show _Star", "show PreparePoint",
                "tap LeftPannel/_Toggle", "tap LeftPannel/_Btn_Sign", "wait 1", "show PopWindowPanel");
            // Two whole cycles of 300 s have passed; the third is 50 s on.
            Assert.Equal("7", Text(output, "show HpPanel", "txtHeartPoint"));
            // 300 - 50 = 250 s is 04:10; the range allows for time that passes before the panel is
            // shown.
            Assert.Matches("^04:(0\\d|10)后\\+1$", Text(output, "show HpPanel", "txtRecoverTime"));
            Assert.Equal("3", Text(output, "show KeyPannel", "_KeyNumber"));
            Assert.Equal("4", Text(output, "show _Star", "_StarPoint"));
            Assert.Equal("7", Text(output, "show PreparePoint", "_PreparePoint"));
            Assert.Contains("Pop_Sign", Shown(output, "show PopWindowPanel"));
        }
    }

    [Fact]
    public void HpRecoversByWholeCyclesUpToItsMaximum()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, player: p =>
            {
                p.heartPoint = 8;
                // 1196 s holds 3 whole cycles of 300 s, and 8 + 3 = 11 is held at the maximum of
                // 10.
                p.lastRecoverHP_Timestamp = Now() - 299 * 4;
            });
            var output = Play(run, "show HpPanel");
            Assert.Equal("10", Text(output, "show HpPanel", "txtHeartPoint"));
            // At the maximum, no recovery time is shown.
            Assert.Equal("", Text(output, "show HpPanel", "txtRecoverTime"));
        }
    }
}
