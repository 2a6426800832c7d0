/*
 * Runs a timed tapping minigame in which a teacher bar must catch a student bar before the student
 * reaches the end. Open restarts a countdown coroutine that resets parameters, poses and bars,
 * then sets state 1. While in state 1, each button tap pushes the teacher forward and speeds up
 * its sprite animation, and Update moves the student along a fixed five-second track while the
 * teacher drifts back. Catching the student sets state 2 and reports success to the riddle view;
 * the student reaching 1 sets state 3, plays a run-away tween and reports failure. Both outcomes
 * close this view after a timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class GameView_Educate : GameViewBase
{
    public UIButton btnChase;
    public Slider student;
    public DisplayChildSwitchTool studentShowStyle;
    public UIFrame studentSheet;
    public Slider teacher;
    public DisplayChildSwitchTool teacherShowStyle;
    public UIFrame teacherSheet;
    private const float runawayTime = 1f;
    private float fastFrame = 0.03f;
    private float slowFrame = 0.1f;

    /// <summary>
    /// 1 means playing, 2 success and 3 failure; any value other than 1 makes Chase and Update
    /// return at once.
    /// </summary>
    int _gameState;
    int _ChaseCountDown;
    float _TeacherProgress;
    float _TeacherSpeed;
    float _StudentProgress;
    float _studentProgressBegine = 0.3f;
    float animFrameSpeed;
    float _releaseSpeed;
    float _studentMoveTimer;
    const float _studentMoveTime = 5f;

    public override void Init(GameViewName Name)
	{
		base.Init(Name);
        AddListener();
	}

    void AddListener()
    {
        btnChase.onClick.AddListener(Chase);
    }

    public override void Open()
    {
        base.Open();
        // Stopping the running countdown keeps a second Open from leaving two countdowns that
        // would both start the game.
        if (_Ready != null)
        {
            StopCoroutine(_Ready);
        }
        _Ready = StartCoroutine(Ready());
    }

    Coroutine _Ready;
    IEnumerator Ready()
    {
        SoundManager.Instance.StopBGM();
        SetPausePose(true);
        ResetPararms();
        UpdateProgressBar();
        ResetPose();
        // Counts from the configured value down to 0 inclusive, one second per step, so a value of
        // 3 shows 3, 2, 1, Start! and waits four seconds.
        for (int i = _ChaseCountDown; i >= 0; i--)
        {
            if (i == 0)
            {
                SoundManager.Instance.PlayEffect(SoundName.countdown_start);
            }
            else
            {
                SoundManager.Instance.PlayEffect(SoundName.countdown_second);
            }
            UIRoot.Instance.ShowCenterFocusTxt((i == 0) ? "Start!" : i.ToString());
            yield return new WaitForSeconds(1);
        }
        SetPausePose(false);
        OnStartGame();
    }

    void ResetPose()
    {
        studentShowStyle.Display(0);
        teacherShowStyle.Display(0);
        // Puts the student back at its origin, undoing the 500-unit offset a previous Fail tween
        // left behind.
        studentShowStyle.GetComponentInChildren<RectTransform>().anchoredPosition = Vector2.zero;
    }

    void SetPausePose(bool pause)
    {
        studentSheet.SetPause(pause);
        teacherSheet.SetPause(pause);
    }

    void ResetPararms()
    {
        _releaseSpeed = Singleton<LocalConfigsCtrl>.Instance._GameConfig.TeacherChaseReleaseSpeed;
        _ChaseCountDown = Singleton<LocalConfigsCtrl>.Instance._GameConfig.ChaseCountDown;
        _TeacherProgress = 0;
        _StudentProgress = _studentProgressBegine;
        _studentMoveTimer = 0;
        _TeacherSpeed = 0.05f;
    }

    void OnStartGame()
    {
        _gameState = 1;
        SoundManager.Instance.PlayBGM(SoundName.bgm_educate);
    }

    void OnFinishGame()
    {
        SoundManager.Instance.StopBGM();
    }

    void Chase()
    {
        if (_gameState != 1) return;
        _TeacherProgress += _TeacherSpeed;
        // Each tap adds 0.2 to a factor that Update drains by one per second and clamps at 0; five
        // quick taps reach 1, the fastest animation.
        animFrameSpeed += 0.2f;
    }

    void Update()
    {
        if (_gameState != 1) return;

        _studentMoveTimer += Time.deltaTime;
        animFrameSpeed -= Time.deltaTime;
        animFrameSpeed = Mathf.Max(0, animFrameSpeed);
        // Lerp clamps its factor to 0..1, so perTime runs from slowFrame 0.1 with no recent taps
        // to fastFrame 0.03 once the factor is 1 or more.
        teacherSheet.perTime = Mathf.Lerp(slowFrame, fastFrame, animFrameSpeed);
        _TeacherSpeed = Mathf.Max(0, _TeacherSpeed);

        // Student progress depends only on elapsed time: 0.3 at start, 1 after five seconds; at
        // 2.5 s it is 0.3 + 0.7 * 0.5 = 0.65.
        _StudentProgress = _studentProgressBegine + (1 - _studentProgressBegine) * (_studentMoveTimer / _studentMoveTime);
        // Nothing clamps the teacher at zero here, so idle time builds a deficit that later taps
        // must make up before the bar moves visibly.
        _TeacherProgress -= _releaseSpeed * Time.deltaTime;
        UpdateProgressBar();
        if (_StudentProgress >= 1)
        {
            Fail();
        }
        if (_TeacherProgress >= _StudentProgress)
        {
            Suc();
        }
    }

    void Suc()
    {
        _gameState = 2;
        studentShowStyle.Display(1);
        teacherShowStyle.Display(1);
        OnFinishGame();
        SoundManager.Instance.PlayEffect(SoundName.educate_suc);
        SoundManager.Instance.PlayEffect(SoundName.educate, false);
        // The one-second delay lets the success poses and sounds play before the riddle view gets
        // the result and this view closes.
        MonoSingleton<TimerManager>.Instance.AddTimer("EducateResult_Suc", 1f, delegate ()
        {
            MonoSingleton<GameViewManager>.Instance.GetWindow<GameView_Riddle>(GameViewName.GameView_Riddle).PopEducateSuc();
            Close();
        });
    }

    void Fail()
    {
        _gameState = 3;
        // Slides the student 500 units right over runawayTime; the timer below uses the same
        // duration, so the view closes as the tween ends.
        studentShowStyle.GetComponentInChildren<RectTransform>().DOAnchorPos(new Vector2(500, 0), runawayTime);
        OnFinishGame();
        MonoSingleton<TimerManager>.Instance.AddTimer("EducateResult_Fail", runawayTime, delegate ()
        {
            MonoSingleton<GameViewManager>.Instance.GetWindow<GameView_Riddle>(GameViewName.GameView_Riddle).PopEducateFail();
            Close();
        });
    }

    void UpdateProgressBar()
    {
        teacher.value = _TeacherProgress;
        student.value = _StudentProgress;
    }
}
