using System;
using System.Collections.Generic;
using System.Linq;
using Achieve;
using RedPoint;
using Sign;
using Xunit;
using static PlayerRun;

// Daily: missions, achievements, sign-in and red points, played through the start over saves
// prepared with the game's own LocalDataManager.
[Collection("Game")]
public class DailyTests
{
    private const int Day = 86400;

    private static readonly string[] ToMap = { "wait 3", "tap clickStartRange", "wait 3" };

    private static readonly string[] ToClassroom = ToMap.Concat(new[] { "tap Pop_Sign(Clone)/m_CloseButton", "wait 1", "tap EnterClassroom/_Button", "wait 3" }).ToArray();

    private static string[] Then(string[] start, params string[] commands)
    {
        return start.Concat(commands).ToArray();
    }

    /// <summary>
    /// The part of the output from the first from on, up to the next to (or to the end).
    /// </summary>
    private static string Between(string output, string from, string to = null)
    {
        var start = output.IndexOf(from);
        var end = to == null ? -1 : output.IndexOf(to, start + from.Length);
        return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
    }

    /// <summary>
    /// Loads one save of the run in-process (configs loaded, as PlayState needs), lets edit change
    /// it and writes it back; without edit it is only read.
    /// </summary>
    private static T Save<T>(PlayerRun run, Action<T> edit = null) where T : ILocalData, new()
    {
        return InGame(run.DataDir, () =>
        {
            T data = default;
            LocalDataManager.Load<T>(loaded => data = loaded);
            if (edit != null)
            {
                edit(data);
                LocalDataManager.Save(data);
            }
            return data;
        });
    }

    /// <summary>
    /// A player past every guide and the first notification pop-up, with levels 1001-1002 cleared
    /// (the classroom is open) and their characters unlocked.
    /// </summary>
    private static void PastTheGuides(PlayerRun run)
    {
        Save<GameSettings>(run, settings =>
        {
            foreach (GuideSystem.GuideGroupID id in Enum.GetValues(typeof(GuideSystem.GuideGroupID)))
            {
                settings.Set(id.ToString(), "Complete");
            }
            settings.Set("LocalNotification_AutoPop", "True");
        });
        Save<PlayState>(run, state =>
        {
            for (var id = 1001; id <= 1002; id++)
            {
                state.PlayRiddleStates.Get(id).IsUnlock = true;
                state.PlayRiddleStates.Get(id).ClearCount = 1;
            }
            foreach (var character in LocalConfigsCtrl.Instance._CharacterConfigs.CharacterDic.Values.Where(c => c.UnlockLevelID == "1001" || c.UnlockLevelID == "1002"))
            {
                state.OwnCharacterState.GetCharacter(character.ID).IsUnlock = true;
            }
        });
    }

    /// <summary>
    /// Signs on those days before today, with the first-week rewards of their slots taken.
    /// </summary>
    private static void SignedDaysAgo(PlayerRun run, params int[] daysAgo)
    {
        Save<SignDataRecord>(run, record =>
        {
            for (var week = 1; week <= daysAgo.Length; week++)
            {
                record._SignData.Add(new SignData { _SignTimeStampSecond = Now() - daysAgo[week - 1] * Day });
                if (LocalConfigsCtrl.Instance._SignBonusConfig.GetConfigByWeek(week).FirstWeekBonusIsConfiged())
                {
                    record.GetFirstWeekAward(week);
                }
            }
        });
    }

    // Today's missions 1001 and 1007: the class committee counts 1007, its claim counts 1001,
    // whose claim is doubled by an ad.
    [Fact]
    public void MissionIsCountedAndClaimedWithItsDoubledBonus()
    {
        using (var run = new PlayerRun())
        {
            PastTheGuides(run);
            Save<PlayState>(run, state =>
            {
                state.DailyMissionState._TodayMissionsID = new List<string> { "1001", "1007" };
                state.DailyMissionState.LastTimeStampRecorded = Now();
            });
            var before = Save<PlayerData>(run);
            var output = run.Play(Then(ToClassroom, "tap btnClassCommittee", "wait 1", "tap mainBtn", "wait 1",
                "tap _Btn_Mission", "wait 1", "show MissionList", "tap MissionList/m_Content/m_RenderGO(Clone)/_Button", "wait 1",
                "tap SpMission/_Button", "wait 1", "show PopWindowPanel", "tap _BtnDouble", "wait 1"));
            Assert.Contains("_TextProgress  \"1/1\"", output);
            Assert.Contains("Pop_MissionBonusDouble", output);
            var state = Save<PlayState>(run).DailyMissionState;
            Assert.True(state.Get(1007).IsComplete && state.Get(1001).IsComplete);
            var after = Save<PlayerData>(run);
            Assert.Equal(before.heartPoint + 2 + 5 * 2, after.heartPoint);
            Assert.Equal(before.starPoint + 5 + 10 * 2, after.starPoint);
        }
    }

    // One patrol meets mission 1007: its card and the missions button show a red point; the tap on
    // the button clears its badge, which stays clear after a restart; the claim clears the card's.
    [Fact]
    public void ClaimableMissionShowsItsRedPointUntilSeen()
    {
        using (var run = new PlayerRun())
        {
            PastTheGuides(run);
            Save<PlayState>(run, state =>
            {
                state.DailyMissionState._TodayMissionsID = new List<string> { "1001", "1007" };
                state.DailyMissionState.LastTimeStampRecorded = Now();
            });
            var output = run.Play(Then(ToClassroom, "show _Btn_Mission", "tap btnClassCommittee", "wait 1", "tap mainBtn", "wait 1",
                "show _Btn_Mission", "tap _Btn_Mission", "wait 1", "show _Btn_Mission", "show MissionList"));
            Assert.DoesNotContain("_RedPoint", Shown(output, "show _Btn_Mission"));
            Assert.Contains("_RedPoint", Shown(output, "show _Btn_Mission", 2));
            Assert.DoesNotContain("_RedPoint", Shown(output, "show _Btn_Mission", 3));
            Assert.Contains("_Notice", Shown(output, "show MissionList"));
            var again = run.Play(Then(ToClassroom, "show _Btn_Mission", "tap _Btn_Mission", "wait 1", "show MissionList",
                "tap MissionList/m_Content/m_RenderGO(Clone)/_Button", "wait 1", "show MissionList"));
            Assert.DoesNotContain("_RedPoint", Shown(again, "show _Btn_Mission"));
            Assert.Contains("_Notice", Shown(again, "show MissionList"));
            Assert.DoesNotContain("_Notice", Shown(again, "show MissionList", 2));
        }
    }

    // A done achievement shows full progress and pays HP, stars and learn points once.
    [Fact]
    public void AchievementIsClaimedOnce()
    {
        using (var run = new PlayerRun())
        {
            PastTheGuides(run);
            Save<AchieveState>(run, state => state.GetData("1001").HasDone = true);
            var before = Save<PlayerData>(run);
            var output = run.Play(Then(ToClassroom, "tap _Btn_Achieve", "wait 1", "show AchieveList",
                "tap _Butotn", "wait 0.5", "show _UIHints", "tap _Butotn", "wait 1", "show AchieveList"));
            Assert.Contains("_ProgressText  \"1/1\"", output);
            Assert.Contains("\" +100\"", output);
            Assert.Contains("Claimed", output);
            Assert.True(Save<AchieveState>(run).GetData("1001").HasGetBonus);
            var after = Save<PlayerData>(run);
            Assert.Equal(before.heartPoint + 10, after.heartPoint);
            Assert.Equal(before.starPoint + 50, after.starPoint);
        }
    }

    // The map offers the sign; the next start that day it does not, and the sign window shows
    // today as signed with no sign button.
    [Fact]
    public void SignOnceADayThenRefused()
    {
        using (var run = new PlayerRun())
        {
            PastTheGuides(run);
            var first = run.Play(Then(ToMap, "show PopWindowPanel", "tap btnSign", "wait 2"));
            Assert.Contains("Pop_Sign(Clone)", first);
            var stars = Save<PlayerData>(run).starPoint;
            var second = run.Play(Then(ToMap, "show PopWindowPanel", "tap EnterClassroom/_Button", "wait 3",
                "tap _Btn_Sign", "wait 1", "show Pop_Sign(Clone)", "tap btnSign", "wait 2"));
            Assert.DoesNotContain("Pop_Sign", Between(second, "> show PopWindowPanel", "> tap"));
            Assert.Contains("_HasSignText  \"今日已签到\"", second);
            Assert.Contains("no active object btnSign", second);
            Assert.Single(Save<SignDataRecord>(run)._SignData);
            Assert.Equal(stars, Save<PlayerData>(run).starPoint);
        }
    }

    // Signed yesterday: the map offers day 2, whose reward the ad doubles.
    [Fact]
    public void SignTheNextDayDoubledByAnAd()
    {
        using (var run = new PlayerRun())
        {
            PastTheGuides(run);
            SignedDaysAgo(run, 1);
            var stars = Save<PlayerData>(run).starPoint;
            var output = run.Play(Then(ToMap, "show Day1", "show Day2", "tap btnDoubleSign", "wait 2"));
            Assert.Contains("HasGot", Between(output, "> show Day1", "> show Day2"));
            Assert.Contains("Focus", Between(output, "> show Day2", "> tap"));
            Assert.Equal(2, Save<SignDataRecord>(run)._SignData.Count);
            Assert.Equal(stars + 5 * 2, Save<PlayerData>(run).starPoint);
        }
    }

    // Day 7 pays its reward and unlocks its character; the eighth sign starts the cycle again at
    // day 1 with its normal reward, the first-week one being taken.
    [Fact]
    public void SignCycleTurnsOverAfterSevenDays()
    {
        using (var run = new PlayerRun())
        {
            PastTheGuides(run);
            SignedDaysAgo(run, 6, 5, 4, 3, 2, 1);
            var before = Save<PlayerData>(run);
            run.Play(Then(ToMap, "tap btnSign", "wait 2"));
            var seventh = Save<PlayerData>(run);
            Assert.Equal(before.starPoint + 20, seventh.starPoint);
            Assert.True(Save<PlayState>(run).OwnCharacterState.GetCharacter("1014").IsUnlock);

            Save<SignDataRecord>(run, record => record._SignData.ForEach(sign => sign._SignTimeStampSecond -= Day));
            var output = run.Play(Then(ToMap, "show Days", "tap btnSign", "wait 2"));
            Assert.Contains("Focus", Between(output, "  Day1", "  Day2"));
            Assert.DoesNotContain("HasGot", Between(output, "> show Days", "> tap"));
            var eighth = Save<PlayerData>(run);
            Assert.Equal(seventh.heartPoint + 5, eighth.heartPoint);
            Assert.Equal(seventh.starPoint, eighth.starPoint);
        }
    }

    // A restart the same day keeps the missions and their progress; the first start of a new day
    // draws them again.
    [Fact]
    public void MissionsAreDrawnOncePerDayAcrossRestarts()
    {
        using (var run = new PlayerRun())
        {
            PastTheGuides(run);
            run.Play(ToMap);
            var drawn = Save<PlayState>(run, state => state.DailyMissionState.Get(1001).CurrentCount = 1).DailyMissionState;
            Assert.Equal(7, drawn._TodayMissionsID.Count);

            run.Play(ToMap);
            var sameDay = Save<PlayState>(run).DailyMissionState;
            Assert.Equal(drawn.LastTimeStampRecorded, sameDay.LastTimeStampRecorded);
            Assert.Equal(1, sameDay.Get(1001).CurrentCount);

            Save<PlayState>(run, state => state.DailyMissionState.LastTimeStampRecorded -= Day);
            run.Play(ToMap);
            var nextDay = Save<PlayState>(run).DailyMissionState;
            Assert.True(nextDay.LastTimeStampRecorded >= drawn.LastTimeStampRecorded);
            Assert.Equal(0, nextDay.Get(1001).CurrentCount);
        }
    }

    // Midnight passing while playing draws new missions and records the new day.
    [Fact]
    public void DayChangeInGameDrawsMissionsAndRecordsTheNewDay()
    {
        using (var run = new PlayerRun())
        {
            PastTheGuides(run);
            var start = Now();
            Save<PlayState>(run, state =>
            {
                state.DailyMissionState._TodayMissionsID = new List<string> { "1001", "1007" };
                state.DailyMissionState.LastTimeStampRecorded = start;
                state.DailyMissionState.Get(1001).CurrentCount = 1;
            });
            run.Play(Then(ToMap, "pause " + Day, "wait 3"));
            var missions = Save<PlayState>(run).DailyMissionState;
            Assert.True(missions.LastTimeStampRecorded >= start + Day);
            Assert.Equal(7, missions._TodayMissionsID.Count);
            Assert.Equal(0, missions.Get(1001).CurrentCount);
        }
    }

    // A completed achievement's badge, and the achievements button's, stay until tapped, and stay
    // gone.
    [Fact]
    public void RedPointShowsUntilSeen()
    {
        using (var run = new PlayerRun())
        {
            PastTheGuides(run);
            Save<AchieveState>(run, state => state.GetData("1001").HasDone = true);
            Save<RedPointData>(run, data =>
            {
                data.AddUnCheck(new RedPointDataCheck(RedPointType.AchieveComplete, "1001"));
                data.AddUnCheck(new RedPointDataCheck(RedPointType.AchieveComplete, ""));
            });
            var output = run.Play(Then(ToClassroom, "show _Btn_Achieve", "tap _Btn_Achieve", "wait 1", "tap Pop_Mission(Clone)/m_CloseButton", "wait 1",
                "tap _Btn_Achieve", "wait 1", "show AchieveList", "tap _Butotn", "wait 1", "show AchieveList"));
            Assert.Contains("_RedPoint", Shown(output, "show _Btn_Achieve"));
            Assert.Contains("_Notice", Between(output, "> show AchieveList", "> tap"));
            Assert.DoesNotContain("_Notice", Between(output, "> tap _Butotn"));
            var again = run.Play(Then(ToClassroom, "show _Btn_Achieve", "tap _Btn_Achieve", "wait 1", "show AchieveList"));
            Assert.DoesNotContain("_RedPoint", Shown(again, "show _Btn_Achieve"));
            Assert.DoesNotContain("_Notice", Between(again, "> show AchieveList"));
        }
    }

    // 36 students and item 1004 at level 100 (bonus 850, the all-top tier): the final test at day 0
    // completes achievement 1001, whose card then shows 1/1 and pays once.
    [Fact]
    public void AllBestScoreIsCompletedByTheFinalTest()
    {
        using (var run = new PlayerRun())
        {
            PastTheGuides(run);
            Save<PlayerData>(run, player =>
            {
                player.studentTotal = Enumerable.Range(0, 36).Select(i => new ClassmateData()).ToList();
                player.dayRemaining = 1;
            });
            Save<PlayState>(run, state => state.HangupItemStates.Get(1004).lv = "100");
            var stars = Save<PlayerData>(run).starPoint;
            var output = run.Play(Then(ToClassroom, "wait 10", "tap _btnStartTest", "tap getBonusAD", "wait 6",
                "tap _Btn_Achieve", "wait 1", "show AchieveList", "tap _Butotn", "wait 1"));
            Assert.Contains("_ProgressText  \"1/1\"", Between(output, "> show AchieveList"));
            Assert.True(Save<AchieveState>(run).GetData("1001").HasGetBonus);
            Assert.Equal(stars + 50, Save<PlayerData>(run).starPoint);
        }
    }
}
