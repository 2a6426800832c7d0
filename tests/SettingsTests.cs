/*
 * Scripted PlayerRun sessions check the settings pop-up, rate-us and more-games, the guides, local
 * notifications, the version pop-up, the load-error pop-up and text lookup. Steps puts a fixed
 * command array, usually ToMap, in front of further commands, and After cuts the output from a
 * command's last echo. PrepareSave seeds a save in-process before a run. For the version tests,
 * StartServer launches a separate server process on the run's port, and ServerProcess kills it on
 * dispose. The text-table test runs fully in-process and resets EngineLoop in its finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using static PlayerRun;

// Settings, rate us and more games, texts, guides, local notifications, the version check, the
// error pop-ups and analytics.
[Collection("Game")]
public class SettingsTests
{
    // The title, then the level map; on a new save the first-level guide starts there.
    private static readonly string[] ToMap = { "wait 3", "tap clickStartRange", "wait 3" };

    // Level 1001 on the first page of the map, in screen points.
    private const string Level1001 = "tap -330 300";

    /// <summary>
    /// The first array is copied in front of the rest; parts in more are not flattened, so ToMap
    /// plus two commands gives five entries.
    /// </summary>
    private static object[] Steps(string[] first, params object[] more)
    {
        var steps = new object[first.Length + more.Length];
        first.CopyTo(steps, 0);
        more.CopyTo(steps, first.Length);
        return steps;
    }

    // What the start printed from the last run of that command on.
    private static string After(string output, string command)
    {
        // This returns everything from the last echo to the end, later commands included; a
        // command that never ran gives -1, and Substring throws on it.
        return output.Substring(output.LastIndexOf("> " + command));
    }

    /// <summary>
    /// Writes a save under dataDir as the game does: levels 1001 and 1002 cleared (the classroom is
    /// open) and the first-level guide done.
    /// </summary>
    private static void PrepareSave(string dataDir)
    {
        InGame(dataDir, () =>
        {
            PlayState state = null;
            LocalDataManager.Load<PlayState>(data => state = data);
            // 1001 and 1002 are cleared, and 1003 is unlocked with a ClearCount of 0.
            for (var id = 1001; id <= 1003; id++)
            {
                state.PlayRiddleStates.Get(id).IsUnlock = true;
                state.PlayRiddleStates.Get(id).ClearCount = id < 1003 ? 1 : 0;
            }
            LocalDataManager.Save(state);
            GameSettings settings = null;
            LocalDataManager.Load<GameSettings>(data => settings = data);
            // Only the EnterRiddle guide is marked Complete;
            // ClassroomGuideLeadsFromTheMapIntoTheClassroomOnce marks the Riddle guide itself.
            settings.Set(GuideSystem.GuideGroupID.EnterRiddle.ToString(), "Complete");
            LocalDataManager.Save(settings);
        });
    }

    [Fact]
    public void SettingsTurnSoundOffForGoodAndGoBackToTheMap()
    {
        using (var run = new PlayerRun())
        {
            // The first run skips the guide, toggles sound in the map's settings, enters level
            // 1001, and goes back through that level's settings.
            var first = run.Play(Steps(ToMap, "tap passGuide", "wait 1", "tap SettingButton/Setting", "wait 1",
                "show Pop_Setting(Clone)", "tap BtnToggleAudio", "wait 1", "show BtnToggleAudio", "tap m_CloseButton", "wait 1",
                Level1001, "wait 3", "tap SettingButton/Setting", "wait 1", "tap BtnBackMap", "wait 3", "show WindowPanel", "show GameViewPanel"));
            // The second run reuses the same data directory, so its audio button shows whether the
            // toggle was kept across a restart.
            var second = run.Play(Steps(ToMap, "tap Pop_Sign(Clone)/m_CloseButton", "wait 1", "tap SettingButton/Setting", "wait 1", "show BtnToggleAudio"));

            var opened = After(first, "show Pop_Setting(Clone)");
            // Only the part before the toggle tap is checked, which proves sound starts on and the
            // map's settings has no back-to-map button.
            Assert.Contains("SoundOn", opened.Substring(0, opened.IndexOf("> tap BtnToggleAudio")));
            // Texts by ID: LanguageTextComponent and UGUIText_LanguegeText fill their Text.
            Assert.Contains("Title  \"设置\"", opened);
            Assert.Contains("Label  \"声音\"", opened);
            Assert.DoesNotContain("_backToMap", opened.Substring(0, opened.IndexOf("> tap BtnToggleAudio")));
            Assert.Contains("SoundOff", After(first, "show BtnToggleAudio"));
            Assert.Contains("Window_ChooseLevel", After(first, "show WindowPanel"));
            // After going back to the map, the riddle view is gone from the game view panel.
            Assert.DoesNotContain("GameView_Riddle", After(first, "show GameViewPanel"));
            Assert.Contains("SoundOff", After(second, "show BtnToggleAudio"));
        }
    }

    [Fact]
    public void MoreGamesIsHiddenOnYouLiangHui()
    {
        using (var run = new PlayerRun())
        {
            // The channel reaches the game process through its environment when Play starts it.
            run.Env["GAME_CHANNEL"] = "YouLiangHui";
            var output = run.Play(Steps(ToMap, "tap passGuide", "wait 1", "tap SettingButton/Setting", "wait 1", "show Pop_Setting(Clone)"));
            Assert.Contains("BtnRateUs", After(output, "show Pop_Setting(Clone)"));
            Assert.DoesNotContain("BtnMoreGame", After(output, "show Pop_Setting(Clone)"));
        }
    }

    [Fact]
    public void RateUsAndMoreGamesOpenTheChannelAddressesAndFeedbackIsThanked()
    {
        using (var run = new PlayerRun())
        {
            var output = run.Play(Steps(ToMap, "tap passGuide", "wait 1",
                "tap SettingButton/Setting", "wait 1", "tap BtnMoreGame", "wait 1",
                "tap SettingButton/Setting", "wait 1", "tap BtnRateUs", "wait 1", "tap _Complain", "wait 1", "show Pop_RateUs(Clone)",
                "tap _ComplainSubmit", "show _UIHints", "wait 1",
                "tap SettingButton/Setting", "wait 1", "tap BtnRateUs", "wait 1", "tap _Rate", "wait 1", "show PopWindowPanel"));
            // The more-games tap prints an OpenURL line with the channel's developer page.
            Assert.Contains("OpenURL: https://www.taptap.com/developer/DEVELOPER_ID", After(output, "tap BtnMoreGame"));
            Assert.Contains("告诉我们哪里不好", After(output, "show Pop_RateUs(Clone)"));
            Assert.Contains("反馈已收到，感谢您!", After(output, "show _UIHints"));
            // This slice runs from the last rate tap to the end, covering the review address and
            // the analytics event.
            var rated = After(output, "tap _Rate");
            Assert.Contains("OpenURL: https://www.taptap.com/app/APP_ID/review", rated);
            // The choice reaches the analytics stand-in.
            Assert.Contains("[TalkingData] OnEvent RateUs {GA_1023_EventKey=GA_1023_EventValue_1001}", rated);
            // Once the player has rated, the rate pop-up is no longer up.
            Assert.DoesNotContain("Pop_RateUs", After(output, "show PopWindowPanel"));
        }
    }

    [Fact]
    public void GuideRunsItsPointsInOrderAndNotAgainAfterARestart()
    {
        using (var run = new PlayerRun())
        {
            // A fresh save starts the first-level guide on the map; entering the level moves it to
            // its second point, and tapping 0 0 ends it.
            var first = run.Play(Steps(ToMap, "show GuideMask", Level1001, "wait 3", "show GuideMask", "tap 0 0", "wait 2", "show GuideMask"));
            var second = run.Play(Steps(ToMap, "show GuideMask", "show PopWindowPanel"));

            // IndexOf takes the first GuideMask show, which is the map's point before any tap.
            Assert.Contains("Tip  \"点击第一关，开始解谜\"", first.Substring(first.IndexOf("> show GuideMask")));
            // The guide's start reaches the analytics stand-in.
            Assert.Contains("[TalkingData] Mission OnBegin GA_TakingData_NewbieTask_1", first);
            // The second point's tip is searched in the output after the level tap.
            var secondPoint = first.Substring(first.IndexOf("> " + Level1001));
            Assert.Contains("Tip  \"找出图中不对的地方，点一下任意处继续\"", secondPoint);
            Assert.DoesNotContain("Guide_EnterRiddle", After(first, "show GuideMask"));
            // After a restart the guide does not come back, and the sign-in pop-up is queued
            // instead.
            Assert.DoesNotContain("Guide_EnterRiddle", After(second, "show GuideMask"));
            Assert.Contains("Pop_Sign", After(second, "show PopWindowPanel"));
        }
    }

    [Fact]
    public void PassButtonSkipsTheGuideForGood()
    {
        using (var run = new PlayerRun())
        {
            // The first show offers passGuide; pressing it clears the guide for the rest of this
            // run and for the next one.
            var first = run.Play(Steps(ToMap, "show GuideMask", "tap passGuide", "wait 2", "show GuideMask"));
            var second = run.Play(Steps(ToMap, "show GuideMask"));
            Assert.Contains("passGuide", first.Substring(first.IndexOf("> show GuideMask")));
            Assert.DoesNotContain("Guide_EnterRiddle", After(first, "show GuideMask"));
            Assert.DoesNotContain("Guide_EnterRiddle", After(second, "show GuideMask"));
        }
    }

    [Fact]
    public void ClassroomGuideLeadsFromTheMapIntoTheClassroomOnce()
    {
        // The run starts without its own server, and this one listens on the run's port serving
        // version code 2. The usings dispose in reverse order, so the server is stopped before the
        // run.
        using (var run = new PlayerRun(withServer: false))
        using (var server = StartServer(run.Port, "2", "Version 2"))
        {
            PrepareSave(run.DataDir);
            // With the Riddle guide also done, the classroom guide is the only one that can start
            // on the map.
            InGame(run.DataDir, () => Edit<GameSettings>(data => data.Set(GuideSystem.GuideGroupID.Riddle.ToString(), "Complete")));
            var first = run.Play(Steps(ToMap, "show GuideMask", "tap EnterClassroom/_Button", "wait 2", "show GuideMask", "tap 0 0", "wait 2"));
            // The second run closes the sign-in pop-up, then the version pop-up, then enters the
            // classroom and looks for a guide.
            var second = run.Play(Steps(ToMap, "show GuideMask", "show PopWindowPanel", "tap Pop_Sign(Clone)/m_CloseButton", "wait 1",
                "show PopWindowPanel", "tap Pop_NewVersion(Clone)/m_CloseButton", "tap EnterClassroom/_Button", "wait 2", "show GuideMask"));
            Assert.Contains("Guide_EnterClassroom", Shown(first, "show GuideMask"));
            Assert.Contains("Tip  \"学生会自动学习，点击道具升级\"", Shown(first, "show GuideMask", 2));
            Assert.DoesNotContain("Guide_", Shown(second, "show GuideMask"));
            Assert.Contains("Pop_Sign", Shown(second, "show PopWindowPanel"));
            Assert.Contains("_Topic  \"Version 2\"", Shown(second, "show PopWindowPanel", 2));
            Assert.DoesNotContain("Guide_", Shown(second, "show GuideMask", 2));
        }
    }

    [Fact]
    public void NotificationsAreScheduledInTheBackgroundAndCancelledOnReturn()
    {
        using (var run = new PlayerRun())
        {
            // The output is cut from the pause, so only what happened while the game sat in the
            // background and on its return is checked.
            var output = After(run.Play(Steps(ToMap, "pause 60", "wait 1")), "pause 60");
            var scheduled = output.IndexOf("[LocalNotification] #5 in");
            var cancelled = output.IndexOf("[LocalNotification] #5 cancelled");
            // Notification #5 must be scheduled and then cancelled, in that order; the output is
            // passed as the failure message.
            Assert.True(scheduled >= 0 && cancelled > scheduled, output);
        }
    }

    [Fact]
    public void NotificationPopUpTurnsThemOnForItsBonus()
    {
        using (var run = new PlayerRun())
        {
            PrepareSave(run.DataDir);
            // The two new-student pop-ups are closed so the notification pop-up is in front when
            // it is shown.
            var output = run.Play(Steps(ToMap, "tap Pop_Sign(Clone)/m_CloseButton", "wait 1", "tap EnterClassroom/_Button", "wait 5",
                "tap Pop_NewExStudentUnlock(Clone)/m_CloseButton", "wait 2", "tap Pop_NewExStudentUnlock(Clone)/m_CloseButton", "wait 2",
                "show PopWindowPanel", "show txtHeartPoint", "tap _OpenNotification", "pause 5", "wait 1", "show PopWindowPanel", "show txtHeartPoint"));
            Assert.Contains("Pop_LocalNotification", output.Substring(output.IndexOf("> show PopWindowPanel")));
            Assert.Contains("_Intro1  \"打开通知，体力满时提醒你\"", output);
            // IndexOf takes the first HP show, before the notification pop-up is answered.
            Assert.Contains("txtHeartPoint  \"10\"", output.Substring(output.IndexOf("> show txtHeartPoint")));
            Assert.DoesNotContain("Pop_LocalNotification", After(output, "show PopWindowPanel"));
            // Turning notifications on raises HP from 10 to 13.
            Assert.Contains("txtHeartPoint  \"13\"", After(output, "show txtHeartPoint"));
            Assert.Contains("[TalkingData] OnEvent NotificationPopClose {GA.1018.EventKey.1001=GA.1018.EventValue.1004}", output);
        }
    }

    [Fact]
    public void NewerVersionOnTheServerOpensThePopUp()
    {
        using (var run = new PlayerRun(withServer: false))
        using (var server = StartServer(run.Port, "2", "Version 2"))
        {
            PrepareSave(run.DataDir);
            // The sign-in pop-up closes first, then the version pop-up's download button opens a
            // local address.
            var output = run.Play(Steps(ToMap, "tap Pop_Sign(Clone)/m_CloseButton", "wait 1", "show PopWindowPanel", "tap _Download", "wait 1"));
            Assert.Contains("_Topic  \"Version 2\"", After(output, "show PopWindowPanel"));
            Assert.Contains("OpenURL: http://127.0.0.1/download", After(output, "tap _Download"));
        }
    }

    [Fact]
    public void UnreadableSaveShowsTheLoadErrorPopUpOnce()
    {
        using (var run = new PlayerRun())
        {
            run.Play(Steps(ToMap, "quit"));
            // After a first run writes the saves, every file under Local is overwritten with text
            // that does not parse.
            foreach (var file in Directory.GetFiles(Path.Combine(run.DataDir, "Local")))
            {
                File.WriteAllText(file, "not a save");
            }
            // The start tap brings up the load-error pop-up; after it is closed, a second start
            // tap reaches the map on a fresh save.
            var output = run.Play("wait 3", "tap clickStartRange", "wait 1", "show PopWindowPanel",
                "tap Pop_LoadError(Clone)/m_CloseButton", "wait 1", "tap clickStartRange", "wait 3", "show WindowPanel");
            Assert.Contains("存档读取失败，已恢复为新存档", After(output, "show PopWindowPanel"));
            Assert.Contains("Window_ChooseLevel", After(output, "show WindowPanel"));
        }
    }

    [Fact]
    public void TextsComeFromTheTablesAndAMissingIdShowsItself()
    {
        // A unique temp directory keeps this test's files apart from every other run.
        var dataDir = Path.Combine(Path.GetTempPath(), "game-texts-" + Guid.NewGuid().ToString("N"));
        try
        {
            OpenGame(dataDir);
            Singleton<LanguageManager>.Instance.Init();
            Assert.Equal("设置", "UI_Setting_Title".ToLanguage());
            Assert.Equal("Settings", "UI_Setting_Title".ToLanguageEnglish());
            // An ID missing from the tables comes back as the ID itself.
            Assert.Equal("UI_No_Such_Text", "UI_No_Such_Text".ToLanguage());
        }
        finally
        {
            // Reset runs in finally so the next in-process test starts from a clean engine even
            // when an assert fails.
            EngineLoop.Reset();
            if (Directory.Exists(dataDir))
            {
                Directory.Delete(dataDir, true);
            }
        }
    }

    /// <summary>
    /// The game server stand-in in a process of its own, so its settings are its own.
    /// </summary>
    private static ServerProcess StartServer(int port, string versionCode, string title)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll")) { RedirectStandardOutput = true };
        // Port, version code and title reach the server only through its environment.
        info.Environment["GAME_SERVER_PORT"] = port.ToString();
        info.Environment["GAME_SERVER_VERSION_CODE"] = versionCode;
        info.Environment["GAME_SERVER_VERSION_TITLE"] = title;
        var server = new ServerProcess(Process.Start(info));
        // Up to 100 connection attempts are made 100 ms apart, about ten seconds in all; once the
        // port accepts, the probe connection is closed and the server is returned, and after the
        // last attempt it is returned anyway.
        for (var tries = 0; tries < 100; tries++)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                {
                    return server;
                }
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
        return server;
    }

    private sealed class ServerProcess : IDisposable
    {
        private readonly Process _Process;

        public ServerProcess(Process process)
        {
            _Process = process;
        }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree, and waiting for exit before disposing
            // ensures the server is gone when the test ends.
            _Process.Kill(true);
            _Process.WaitForExit();
            _Process.Dispose();
        }
    }
}
