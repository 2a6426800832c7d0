using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;
using static PlayerRun;

// The quiz: its tile in the classroom, a round, the bonus, the unlock hint and its guide.
[Collection("Game")]
public class AnswerGameTests
{
    // Closes the first pop-up open (a notice of another part of the game), as a player would.
    private static readonly Func<string, string> CloseAnyPop = seen =>
    {
        var pop = Regex.Match(seen.Substring(seen.LastIndexOf("> show PopWindowPanel")), "\n  (Pop_\\w+\\(Clone\\))");
        return pop.Success ? "tap " + pop.Groups[1].Value + "/m_CloseButton" : "wait 0";
    };

    private static readonly object[] ToClassroom = { "wait 3", "tap clickStartRange", "wait 3", "tap EnterClassroom/_Button", "wait 3",
        "show PopWindowPanel", CloseAnyPop, "wait 1", "show PopWindowPanel", CloseAnyPop, "wait 1" };
    private static readonly object[] ToRound = ToClassroom.Concat(new object[] { "tap AnswerItem", "wait 1", "tap _HelpBox/_Button", "wait 1" }).ToArray();

    /// <summary>
    /// Writes a save under the run's folder as the game does: levels 1001-1002 cleared (the
    /// classroom is open) and their characters met, that many students, signed in today, the other
    /// guides done; the quiz's unlock hint and guide done unless asked to run.
    /// </summary>
    private static void Prepare(PlayerRun run, int students, bool quizSeen = true, Action<PlayState> state = null)
    {
        InGame(run.DataDir, () =>
        {
            PlayerData player = null;
            LocalDataManager.Load<PlayerData>(data => player = data);
            player.studentTotal = Enumerable.Range(0, students).Select(i => new ClassmateData()).ToList();
            LocalDataManager.Save(player);
            PlayState play = null;
            LocalDataManager.Load<PlayState>(data => play = data);
            ClearLevels(play, 1002);
            state?.Invoke(play);
            LocalDataManager.Save(play);
            Sign.SignDataRecord sign = null;
            LocalDataManager.Load<Sign.SignDataRecord>(data => sign = data);
            sign._SignData.Add(new Sign.SignData { _SignTimeStampSecond = Now() });
            LocalDataManager.Save(sign);
            GameSettings settings = null;
            LocalDataManager.Load<GameSettings>(data => settings = data);
            foreach (var guide in new[] { "EnterRiddle", "Riddle", "HangUpGame", "ExStudent" }.Concat(quizSeen ? new[] { "AnswerGame" } : new string[0]))
            {
                settings.Set(guide, "Complete");
            }
            if (quizSeen)
            {
                settings.Set("AnswerGameUnlock", "True");
            }
            LocalDataManager.Save(settings);
        });
    }

    /// <summary>
    /// The player's answer key: each question's text and its right answer, from the quiz's data.
    /// </summary>
    private static readonly Dictionary<string, string> RightAnswers = LoadAnswerKey();

    private static Dictionary<string, string> LoadAnswerKey()
    {
        var data = Path.Combine(AssetsDir(), "StreamingAssets", "gamedatas");
        var texts = JObject.Parse(File.ReadAllText(Path.Combine(data, "AnswerLanguage.json")))["answerLanguage"]
            .ToDictionary(t => (string)t["ID"], t => (string)t["Chinese"]);
        return JObject.Parse(File.ReadAllText(Path.Combine(data, "AnswerDatabase.json")))["answerDatabase"]
            .ToDictionary(q => texts[(string)q["Question"]], q => texts[(string)q["Right_1"]]);
    }

    /// <summary>
    /// Reads the card on top (the first with a question in the last `show GameViewPanel`) and
    /// taps the judge that is right, or wrong if asked.
    /// </summary>
    private static Func<string, string> Judge(bool right)
    {
        return seen =>
        {
            var screen = seen.Substring(seen.LastIndexOf("> show GameViewPanel"));
            var card = Regex.Match(screen, "_Question  \"(.+)\"\\s+_Answer  \"(.*)\"");
            var shownIsRight = RightAnswers[card.Groups[1].Value] == card.Groups[2].Value;
            return shownIsRight == right ? "tap _JudgeRight" : "tap _JudgeError";
        };
    }

    private static object[] Steps(params object[][] parts)
    {
        return parts.SelectMany(p => p).ToArray();
    }

    private static string After(string output, string command)
    {
        return output.Substring(output.LastIndexOf("> " + command));
    }

    [Fact]
    public void UnlockHintLeadsToTheClassroomWhereTheGuideShowsTheQuiz()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, 4, quizSeen: false);
            var output = run.Play("wait 3", "tap clickStartRange", "wait 3", "show PopWindowPanel",
                "tap Pop_AnswerFuncUnlockHint(Clone)/_Button", "wait 3", "show GuideMask", "tap 500 500", "wait 1", "show AnswerItem");
            Assert.Contains("Pop_AnswerFuncUnlockHint", After(output, "show PopWindowPanel"));
            Assert.Contains("Guide_AnswerGame\n    Tip  \"答题已解锁，点击答题开始挑战\"", After(output, "show GuideMask").Replace("\r", ""));
            Assert.Contains("TimeLimit  \"3/3\"", After(output, "show AnswerItem"));
        }
    }

    [Fact]
    public void LockedTileOpensTheUnlockPop()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, 2);
            var output = run.Play(Steps(ToClassroom, new object[] { "show AnswerItem", "tap AnswerItem", "wait 1", "show PopWindowPanel" }));
            Assert.Contains("lockText  \"还需2人解锁\"", After(output, "show AnswerItem"));
            Assert.Contains("_TextInfo  \"教室中有4名学生时解锁知识问答\"", After(output, "show PopWindowPanel"));
        }
    }

    // Without tries left the tile asks for more students until every student threshold (6, 10) is met.
    [Theory]
    [InlineData(4, 3, "Pop_AnswerSupplementByStudent")]
    [InlineData(10, 5, "Pop_AnswerSupplement(Clone)")]
    public void TileWithoutTriesOpensTheSupplementPop(int students, int played, string pop)
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, students, state: s =>
            {
                s.AnswerGameState.TodayPlayTimes = played;
                s.AnswerGameState.LastPlayTimeStamp = Now();
            });
            var output = run.Play(Steps(ToClassroom, new object[] { "tap AnswerItem", "wait 1", "show PopWindowPanel" }));
            Assert.Contains(pop, After(output, "show PopWindowPanel"));
            Assert.DoesNotContain("GameView_Answer", output);
        }
    }

    // The daily limit: 3, one more for each student threshold met (6, 10), plus character 1015's
    // bonus (2 at level 2); yesterday's plays do not count.
    [Theory]
    [InlineData(0, "2/7")]
    [InlineData(1, "7/7")]
    public void DailyLimitAddsStudentAndCharacterBonuses(int daysAgo, string tile)
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, 10, state: s =>
            {
                s.AnswerGameState.TodayPlayTimes = 5;
                s.AnswerGameState.LastPlayTimeStamp = Now() - daysAgo * 86400;
                var character = s.OwnCharacterState.GetCharacter("1015");
                character.IsUnlock = true;
                character.Level = 2;
            });
            var output = run.Play(Steps(ToClassroom, new object[] { "show AnswerItem" }));
            Assert.Contains("TimeLimit  \"" + tile + "\"", After(output, "show AnswerItem"));
        }
    }

    // The cooldown (PerAnserCD 60 s) since the last bonus: the tile says so and starts no round
    // until it is over.
    [Fact]
    public void CooldownHoldsTheTileUntilItEnds()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, 4, state: s => s.AnswerGameState.LastPlayCDTimeStamp = Now() - 30);
            var output = run.Play(Steps(ToClassroom, new object[] { "show AnswerItem", "tap AnswerItem", "wait 0.5", "show _UIHints",
                "show GameViewPanel", "wait 25", "tap AnswerItem", "wait 1", "show GameViewPanel" }));
            Assert.Matches("_CD_Text  \"正在收作业\\\\n00:\\d\\d\"", After(output, "show AnswerItem"));
            Assert.Contains("休息一下，稍后再来答题", After(output, "show _UIHints"));
            Assert.DoesNotContain("GameView_Answer", output.Substring(0, output.LastIndexOf("> show GameViewPanel")));
            Assert.Contains("GameView_Answer", After(output, "show GameViewPanel"));
        }
    }

    [Fact]
    public void RightAnswerGoesToTheNextQuestion()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, 4);
            var output = run.Play(Steps(ToRound, new object[] { "show _Score", "show GameViewPanel", Judge(true), "wait 2", "show PopWindowPanel", "show _Score" }));
            Assert.Contains("_Score  \"1/10\"", output);
            Assert.Contains("_Score  \"2/10\"", After(output, "show _Score"));
            Assert.DoesNotContain("Pop_Answer", After(output, "show PopWindowPanel"));
        }
    }

    // A wrong answer offers to go on by an ad; declined, the round ends with its bonus (the star
    // for entering), the play is counted and the cooldown starts.
    [Fact]
    public void WrongAnswerDeclinedEndsTheRound()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, 4);
            var output = run.Play(Steps(ToRound, new object[] { "show GameViewPanel", Judge(false), "wait 1", "show PopWindowPanel",
                "tap Pop_AnswerContinue(Clone)/m_CloseButton", "wait 1", "show Pop_AnswerBonus(Clone)",
                "tap Pop_AnswerBonus(Clone)/m_CloseButton", "wait 2", "show _StarPoint", "show AnswerItem" }));
            Assert.Contains("_Text  \"答错了！再答对5题可获得奖励，是否继续？\"", After(output, "show PopWindowPanel"));
            Assert.Contains("info  \"+1\"", After(output, "show Pop_AnswerBonus(Clone)"));
            Assert.Contains("_StarPoint  \"1\"", After(output, "show _StarPoint"));
            Assert.Contains("TimeLimit  \"2/3\"", After(output, "show AnswerItem"));
            Assert.Contains("正在收作业", After(output, "show AnswerItem"));
        }
    }

    // A timeout offers to go on too; watching the ad goes on to the next question.
    [Fact]
    public void TimeoutGoesOnByAnAd()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, 4);
            var output = run.Play(Steps(ToRound, new object[] { "wait 11", "show Pop_AnswerContinue(Clone)",
                "tap Pop_AnswerContinue(Clone)/_Continue", "wait 2", "show PopWindowPanel", "show _Score" }));
            Assert.Contains("_Continue", After(output, "show Pop_AnswerContinue(Clone)"));
            Assert.DoesNotContain("Pop_Answer", After(output, "show PopWindowPanel"));
            Assert.Contains("_Score  \"2/10\"", After(output, "show _Score"));
        }
    }

    // A full round of ten right answers: stars 1 + 10, committee time 30 s (question 5) and learn
    // points A*B (question 10: item 1004's level-up cost 50 times 4 students), all doubled by
    // the ad.
    [Fact]
    public void FullRoundBonusIsDoubledByAnAd()
    {
        using (var run = new PlayerRun())
        {
            Prepare(run, 4);
            var steps = new List<object>(ToRound);
            for (var i = 0; i < 10; i++)
            {
                steps.AddRange(new object[] { "show GameViewPanel", Judge(true), "wait 3" });
            }
            steps.AddRange(new object[] { "show Pop_AnswerBonus(Clone)", "tap _Double", "wait 0.5", "show _UIHints", "wait 2", "show _StarPoint" });
            var output = run.Play(steps.ToArray());
            var bonus = After(output, "show Pop_AnswerBonus(Clone)");
            Assert.Contains("info  \"+11\"", bonus);
            Assert.Contains("info  \"+200\"", bonus);
            Assert.Contains("info  \"+30秒\"", bonus);
            var message = After(output, "show _UIHints");
            Assert.Contains("_SampleText(Clone)  \" +22\"", message);
            Assert.Contains("_SampleText(Clone)  \" +400\"", message);
            Assert.Contains("_SampleText(Clone)  \" +60秒\"", message);
            Assert.Contains("_StarPoint  \"22\"", After(output, "show _StarPoint"));
        }
    }
}
