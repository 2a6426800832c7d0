/*
 * Main window of the idle classroom game. Init registers event listeners, prepares the learn-point
 * pulse tween and starts a repeating day timer. Open refreshes the board, then runs a coroutine
 * that plays any pending guides one by one with the game paused, before it grants offline rewards
 * and shows new students. AfterDay counts down the term in LocalDataCtrl's player data and opens
 * the month and final tests. Close records offline time and cancels the guide coroutine. The
 * classmate count from the last open is kept on StudentCtrl, not on this window.
 */
using DG.Tweening;
using HangupGame;
using System;
using System.Collections;
using System.Collections.Generic;
using Teacher.Professional;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Window_HangUp : WindowBase
{
    public UIButton GoOffice;
    public UIButton btnClassCommittee;
    public UIButton helpClose;
    public DisplayChildSwitchTool _ProfDiff;
    public TextMeshProUGUI learnPoint;
    public TextMeshProUGUI learnDay;
    public TextsCreator _textsCreator;
    public StarPannel _Star;
    public Transform _textsMoveto;
    public BonusButton scoreList;
    public Transform help;

    Tweener _learnPointTween;

    public GameObject _BulbNotice;

    public UIButton _LeiShenSkill;

    int classmateNumberOnLastOpen
    {
        // Stored on the StudentCtrl singleton, so the value survives this window being closed and
        // reopened.
        get => StudentCtrl.Instance._StudentNumberLastCheck;
        set => StudentCtrl.Instance._StudentNumberLastCheck = value;
    }

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        AddListener();
        InitTween();
    }
    private void InitTween()
    {
        var duration = 0.5f;
        // The target is 1.5 times the font size at Init, so 40 grows to 60. Two yoyo loops grow it
        // and then shrink it back over 1 second in total.
        var growOffset = (int)(learnPoint.fontSize * 1.5f);
        _learnPointTween = DOTween.To(() => learnPoint.fontSize, x => learnPoint.fontSize = x, growOffset, duration).SetLoops(2, LoopType.Yoyo);
        // Kept paused and not auto-killed, so that Restart can replay the same tween after each
        // learn-point gain.
        _learnPointTween.Pause().SetAutoKill(false);
    }

    public override void Open()
    {
        base.Open();
        // When PopUnReliable returns true, Open stops right after base.Open and skips all
        // refreshing below.
        if (UIRoot.Instance.PopUnReliable())
        {
            return;
        }

        // Only starts the coroutine; offline bonus and new-student checks run later, in
        // HangUpReady, once the guides are done.
        CheckAtFirst();

        UpdateBorad();
        UpdateProf();
        UpdateBulbNotice();
        _Star.UpdateStarPoint();
        EventCentre.Broadcast(GameEventType.OnEnterHangUpGame_NoArgs);
        StudentCtrl.Instance.OnEnterClassroom();
    }

    public override void Close()
    {
        base.Close();
        //退出游戏界面的时候记录离线时间
        PlayerDataCtrl.Instance.RecordOffLineTime();
        //离开游戏界面的时候个字上课的学生停止上课
        CoroutineManager.Instance.RemoveCoroutine("HangUpCheckAtFirst");
        // Removing the coroutine by the same name used in CheckAtFirst stops a guide sequence in
        // progress from reaching HangUpReady after the window has closed.
        StudentCtrl.Instance.OnExitClassroom();
    }

    void AddListener()
    {
        EventCentre.AddListener<OnChangeLearnPointArgs>(GameEventType.OnChangeLearnPoint, UpdateLearnPoint);
        EventCentre.AddListener(GameEventType.OnGetStudent_NoArgs, UpdateClassmates);
        EventCentre.AddListener<OnAppPauseArgs>(GameEventType.OnAppPause, OnAppPause);


        EventCentre.AddListener<TeacherProfessionalUpArgs>(GameEventType.TeacherProfessionalUp, UpdateProf);
        EventCentre.AddListener<GuideCompleteAllArgs>(GameEventType.GuideCompleteAll, GuideCompleteAll);
        EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateBulbNotice);

        // Only reports while the character's skill is active with time left. The remaining seconds
        // are truncated, so 12.7 shows as 12.
        _LeiShenSkill.onClick.AddListener(() =>
        {
            if (null == Char_1017_Skill.Instance)
            {
                return;
            }
            if (Char_1017_Skill.Instance._IsSkillActive)
            {
                var remain = Char_1017_Skill.Instance._Skill.GetTimeRemain();
                if (remain > 0)
                {
                    var 
                     g = Character.CharacterCtrl.Instance.FindConfig("1017").NameID;
                    var name = g.ToLanguage();
                    UIRoot.Instance.ShowMessageCenter(string.Format("{0} 技能将在 {1}秒 后自动施放", name, (int)remain));
                }
            }
        });

        GoOffice.onClick.AddListener(ChooseOffice);

        var gameConfig = LocalConfigsCtrl.Instance._GameConfig;
        float secondPerDay = gameConfig.SecondPerDay;
        // Registered once in Init and repeating every SecondPerDay seconds; AfterDay itself skips
        // ticks while the window is closed or paused.
        MonoSingleton<TimerManager>.Instance.AddTimerRepeat("AfterDay", secondPerDay, AfterDay);

    }

    private void GuideCompleteAll(GuideCompleteAllArgs args)
    {
        // When the hang-up guide finishes, every student's books are refilled to the configured
        // maximum and each Student in the scene refreshes its book display.
        if (args._GuideID == GuideSystem.GuideGroupID.HangUpGame)
        {
            var max = LocalConfigsCtrl.Instance._GameConfig.MaxBookNumber;
            foreach (var item in LocalDataCtrl.Instance._PlayerData.studentTotal)
            {
                item.nowBookNumber = max;
            }

            var all = FindObjectsOfType<Student>();
            foreach (var item in all)
            {
                item.UpdateBookUI();
            }
        }
    }

    void OnAppPause(OnAppPauseArgs args)
    {
        // Ignores pause events while the window is closed, so offline time is recorded only from
        // this screen.
        if (IsOpen == false)
        {
            return;
        }
        if (args.isPause)
        {
            //App暂停的时候记录离线时间
            PlayerDataCtrl.Instance.RecordOffLineTime();
        }
        else
        {
            //App继续的时候开始获取离线时间
            PlayerDataCtrl.Instance.CheckOfflineBonus();
        }
    }

    void CheckAtFirst()
    {
        CoroutineManager.Instance.AddCoroutine("HangUpCheckAtFirst", ICheckAtFirst());
    }

    IEnumerator ICheckAtFirst()
    {
        bool guideFlag;

        // Guides are queued in a fixed order, hang-up game, answer game and then ex-student, each
        // only if its controller asks for it.
        var guides = new List<GuideSystem.GuideGroupID>();
        if (HangUpGame_Classroom_Ctrl.Instance.NeedGuide())
        {
            guides.Add(GuideSystem.GuideGroupID.HangUpGame);
        }
        if (AnswerGameSystem.AnswerGameCtrl.Instance._GameUnlocked)
        {
            guides.Add(GuideSystem.GuideGroupID.AnswerGame);
        }
        if (Character.CharacterCtrl.Instance.NeedGuideNow())
        {
            guides.Add(GuideSystem.GuideGroupID.ExStudent);
        }



        for (int i = 0, imax = guides.Count; i < imax; i++)
        {
            var req = new GuideSystem.GuideRequest(guides[i]);
            // The exit callback unpauses the game and clears the flag that the WaitUntil below is
            // polling.
            req._OnExitGuide = () =>
            {
                GameBase.SetPauseAll(false);
                guideFlag = false;
            };
            guideFlag = MonoSingleton<GuideSystem.GuideManager>.Instance.StartGuide(req);
            // A guide that fails to start is skipped without pausing. A started one holds the loop
            // until its exit callback runs.
            if (guideFlag)
            {
                GameBase.SetPauseAll(true);
                yield return new WaitUntil(() => { return !guideFlag; });
            }
        }
        // Reached after every queued guide has ended or been skipped.
        HangUpReady();
    }

    void HangUpReady()
    {
        PlayerDataCtrl.Instance.CheckOfflineBonus();//放在这里要讲引导足够时长等待社团成果
        // Must come after the guides, since it may open a popup.
        NewStudentGetNumber();
        //学生上课
        StudentCtrl.Instance.FindLoseStudent();
        GameNotification.LocalNotificationCtrl.Instance.AutoPopAtFirst();
    }

    public void ChooseOffice()
    {
        Utility.SceneUtility.GotoTeacherOffice();
    }

    void UpdateBulbNotice()
    {
        if (IsOpen)
        {
            var has = Teacher.TeacherCharacterCtrl.Instance.HasAnyUncheckStorePrepareBonus();
            _BulbNotice.gameObject.SetActive(has);
        }
    }

    void AfterDay()
    {
        if (IsOpen == false)
        {
            return;
        }
        if (IsPaused)
        {
            return;
        }
        // Negative values are treated as 0. At 0 the final test opens only when no popup is
        // already open; otherwise the next tick tries again.
        var rmd = LocalDataCtrl.Instance._PlayerData.dayRemaining;
        rmd = Mathf.Max(0, rmd);
        if (rmd == 0)//学期结束
        {
            if (false == MonoSingleton<PopWindowManager>.Instance._HasPopOpenning)
            {
                GetPerformace_Final();
            }
            return;
        }
        // Every 30th remaining day offers a month-test bonus; e.g. 60 offers it and then becomes
        // 59.
        if (rmd % 30 == 0)
        {
            this.scoreList.NewBonus(LocalConfigsCtrl.Instance._GameConfig.MonthGiftLifeTime, GetPerformace_Month);
        }

        LocalDataCtrl.Instance._PlayerData.dayRemaining = Mathf.Max(0, rmd - 1);
        UpdateRemainDay();

        // Saves whenever the new count is a multiple of 5, including 0; e.g. 56 becomes 55 and is
        // saved.
        if (LocalDataCtrl.Instance._PlayerData.dayRemaining % 5 == 0)
        {
            LocalDataCtrl.Instance.SavePlayerData();
        }
    }

    private void GetPerformace_Month()
    {
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_MonthTest>(PopWindowName.Pop_MonthTest);
    }
    private void GetPerformace_Final()
    {
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_FinalTest>(PopWindowName.Pop_FinalTest);
    }

    public void UpdateBorad()
    {
        UpdateLearnPoint();
        UpdateClassmates();
        UpdateRemainDay();
    }

    void UpdateRemainDay()
    {
        learnDay.text = string.Format("{0}天", LocalDataCtrl.Instance._PlayerData.dayRemaining);
    }

    void UpdateLearnPoint()
    {
        UpdateLearnPoint(null);
    }

    void UpdateLearnPoint(OnChangeLearnPointArgs args)
    {
        // With no args, an empty value or one the string compare does not rate at least "0", the
        // text is set at once. Otherwise the gain flies to _textsMoveto first, and the text
        // updates and pulses when it lands.
        if (null == args || string.IsNullOrEmpty(args.appendValue) || false == args.appendValue.IsBiggerOrEqualThan("0"))
        {
            learnPoint.text = Singleton<PlayerDataCtrl>.Instance.LearnPoint.ToString().ToScientific();
        }
        else
        {
            var duration = 0.5f;
            var grow = args.appendValue.ToScientific();
            Action onFinish = () =>
            {
                learnPoint.text = Singleton<PlayerDataCtrl>.Instance.LearnPoint.ToString().ToScientific();
                _learnPointTween.Restart();
            };
            _textsCreator.Show(grow, _textsMoveto.position, duration, onFinish);
        }
    }

    void UpdateClassmates()
    {

    }

    void NewStudentGetNumber()
    {
        var currTotalNumber = LocalDataCtrl.Instance._PlayerData.studentTotal.Count;
        var diff = currTotalNumber - classmateNumberOnLastOpen;
        // A stored count of 0 skips the popup, so the first open only records the count. Going
        // from 5 to 8 students shows "X3".
        if (classmateNumberOnLastOpen > 0 && diff > 0)
        {
            var getStudentPanel = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_GetStudent>(PopWindowName.Pop_GetStudent);
            getStudentPanel.studentNumber.text = string.Format("X{0}", diff);
        }
        classmateNumberOnLastOpen = currTotalNumber;
    }

    void UpdateProf(TeacherProfessionalUpArgs args)
    {
        UpdateProf();
    }
    void UpdateProf()
    {
        // The teacher's professional level is used directly as the child index in _ProfDiff.
        var prof = Teacher.Professional.TeacherProfessionalCtrl.Instance.TpcGlobal().PLv.ToInt(0);
        _ProfDiff.Display(prof);
    }
}
