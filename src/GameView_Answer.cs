/*
 * Runs one timed true/false quiz round and shows its outcome. Open creates the question game,
 * seeds the bonus list with an entry bonus, builds one page per question and starts the
 * GameSchedule coroutine. For each question the coroutine unpauses so Update counts down the timer
 * and reads swipes. It then waits until a button, a swipe or the timer ends the question. A wrong
 * answer or timeout opens a continue popup: continuing forces the correct choice, declining calls
 * GameOver. Each answered question adds its config's bonus, and GameOver's result popup, when
 * closed, closes this view and opens the hang-up view.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AnswerGameSystem;
using Character;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One earned reward entry; values stay strings, and _BasicBonusValue must parse as an int for
/// GetTotalBasicBonus.
/// </summary>
public class AnswerBonus
{
    public AnswerBonusType _Type;
    public string _BonusValue;
    public string _BasicBonusValue;
}

public class GameView_Answer : GameViewBase
{
    public UIButton _JudgeRight;
    public UIButton _JudgeError;
    public Animator _EffectGetBonus;
    public Text _EffectGetBonus_Text;
    public DisplayChildSwitchTool _EffectBonusImageSwitch;
    public Text _Second;
    public Image _SecondRing;
    public Text _Score;
    public AnswerQuestionPage _PageSample;
    public AnswerHelpBox _HelpBox;
    public AnswerQuestionTopic _Topic;

    /// <summary>
    /// Update runs the countdown and gesture check only in Start, so the timer stays still while
    /// the help box is open (Ready) and after GameOver.
    /// </summary>
    enum AnswerGameState
    {
        Null = 0,
        Ready = 10,
        Start = 20,
        GameOver = 30,
    }

    private AnswerGameState GameState;

    /// <summary>
    /// 0 means no choice yet, 1 the right button or a right swipe, 2 the error button or a left
    /// swipe; reset to 0 before each question.
    /// </summary>
    private int _CurrentPlayerChoose;

    private bool _CurrentIsRight
    {
        get { return _AnswerGameSimulator.AnswerIsRight; }
    }

    private IAnswerGame _AnswerGameSimulator;
    /// <summary>
    /// Default only; Init replaces it through UpdateAnswerLimitSecond.
    /// </summary>
    float LimitSecond = 25f;

    /// <summary>
    /// Seconds left on the current question; reset to LimitSecond in UpdateQuestion and reduced in
    /// Update.
    /// </summary>
    private float _AnswerTimer;

    private int LimitAnswerNumber
    {
        get { return Singleton<AnswerGameCtrl>.Instance.GetQuestionLimit(); }
    }

    private int currentOrder
    {
        get { return _AnswerGameSimulator.GetOrder(); }
    }

    /// <summary>
    /// Set by TimeOut so the schedule's wait ends as if a choice had been made, with the choice
    /// still 0.
    /// </summary>
    private bool _TimeOutFlag;
    private List<AnswerBonus> _AnswerBonus;
    /// <summary>
    /// Every created page, kept so ClearPageInstace can destroy them all.
    /// </summary>
    private List<AnswerQuestionPage> _PageInstancesInScene;
    /// <summary>
    /// Unused pages; UpdateQuestion pops one per question.
    /// </summary>
    private Stack<AnswerQuestionPage> _PageInstances;
    private AnswerQuestionPage _CurrentPageInstance;
    private Coroutine _GameSchedule;

    /// <summary>
    /// The gesture already acted on, so one held swipe does not count again on later frames.
    /// </summary>
    private GestureInfo _GestureCatch;

    /// <summary>
    /// Sums the basic bonus of every entry, the entry bonus included; for example an entry bonus of
    /// "10" plus two answered configs of "5" gives 20. int.Parse throws on a non-numeric value.
    /// </summary>
    public int GetTotalBasicBonus()
    {
        int xp = 0;
        foreach (var bonus in _AnswerBonus)
        {
            xp += int.Parse(bonus._BasicBonusValue);
        }
        return xp;
    }

    public override void Init(GameViewName Name)
    {
        base.Init(Name);
        _JudgeRight.onClick.AddListener(JudgeRight);
        _JudgeError.onClick.AddListener(JudgeError);
        UpdateAnswerLimitSecond();
    }

    void UpdateAnswerLimitSecond()
    {
        // The limit is the config value plus the character bonus read for id 1007, e.g. 20 + 5
        // gives 25 seconds per question.
        float localDataAdd = Singleton<LocalConfigsCtrl>.Instance._GameConfig.AnswerLimitSecond;
        float characterAdd;
        Singleton<CharacterCtrl>.Instance.GetCharacterBonus(1007, out characterAdd);
        LimitSecond = localDataAdd + characterAdd;
    }

    public override void Open()
    {
        base.Open();
        _AnswerGameSimulator = new AnswerGame(LimitAnswerNumber);
        // The entry bonus is added before any question, so the result popup has it even if the
        // first answer fails.
        _AnswerBonus = new List<AnswerBonus>()
        {
            new AnswerBonus()
            {
                _Type = AnswerBonusType.None,
                _BonusValue = "",
                _BasicBonusValue = Singleton<LocalConfigsCtrl>.Instance._GameConfig.AnswerBasicBonusOnEnter
            }
        };
        _EffectGetBonus.gameObject.SetActive(false);
        SetPause(false);
        _AnswerGameSimulator.StartGame();
        // Pages must exist before the schedule pops them; their count equals AnswerTimesLimit.
        CreatePageInstance();
        GameState = AnswerGameState.Ready;
        // Stops a schedule left from an earlier Open so two loops never drive the same view.
        if (_GameSchedule != null)
        {
            StopCoroutine(_GameSchedule);
        }

        _GameSchedule = StartCoroutine(GameSchedule());
    }

    public override void Close()
    {
        base.Close();
        ClearPageInstace();
        _AnswerGameSimulator.ExitGame();
        Singleton<AnswerGameCtrl>.Instance.FinishGame();
    }

    protected override void OnPauseToggle(bool pause)
    {
        base.OnPauseToggle(pause);
    }

    IEnumerator CheckGuide()
    {
        // Shows the answer-times "-1" message, then waits until the help box closes.
        UIRoot.Instance.ShowMessageCenter(string.Format("[{0}] -1", Emoji.EmojiID.AnswerTimes));
        _HelpBox.Show();
        yield return new WaitWhile(() => _HelpBox._IsOpen);
    }

    IEnumerator GameSchedule()
    {
        yield return CheckGuide();
        // The play is recorded only after the help box is dismissed.
        Singleton<LocalDataCtrl>.Instance._PlayState.AnswerGameState.RecordPlay();
        GameState = AnswerGameState.Start;
        while (true)
        {
            int limit = _AnswerGameSimulator.AnswerTimesLimit;
            // The loop keeps going while currentOrder is at most the limit; the order advances
            // through Next at the end of each pass.
            if (currentOrder > limit)
            {
                break;
            }

            _CurrentPlayerChoose = 0;
            _TimeOutFlag = false;
            UpdateQuestion();
            SetPause(false);
            yield return new WaitUntil(() => _CurrentPlayerChoose != 0 || _TimeOutFlag);
            // Pausing stops the countdown and gesture reading while the answer is judged.
            SetPause(true);
            // A timeout fails this check too, since a choice of 0 matches neither correct value.
            if (!CheckAnswer())
            {
                _AnswerGameSimulator.OnAnswerError();
                UIButton playerChooseButton;
                // Only an actual button choice gets a punch animation; a timeout has no button.
                if (_CurrentPlayerChoose == 1)
                {
                    playerChooseButton = _JudgeRight;
                }
                else if (_CurrentPlayerChoose == 2)
                {
                    playerChooseButton = _JudgeError;
                }
                else
                {
                    playerChooseButton = null;
                }

                if (null != playerChooseButton)
                {
                    yield return playerChooseButton.transform.DOPunchScale(Vector2.one * 0.1f, 0.5f).SetRelative()
                        .WaitForCompletion();
                }

                // xOrder counts the questions until the first special config, in list order, whose
                // Order is at or past the current one, capped by the limit. With current 3,
                // special at 6 and limit 10 it is 3 and the popup shows 4; with no special it
                // shows 1.
                int xOrder = 0;

                var otherSpecial =
                    Singleton<AnswerGameCtrl>.Instance._AnswerConfigs.answerConfigs.FirstOrDefault(x =>
                        x.IsSpecial & x.Order >= currentOrder);
                if (otherSpecial != null)
                {
                    xOrder = Mathf.Min(otherSpecial.Order, LimitAnswerNumber) - currentOrder;
                }
                Pop_AnswerContinue popContinue = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AnswerContinue>(PopWindowName.Pop_AnswerContinue);
                bool continueFlag = false;
                bool popClosedFlag = false;
                popContinue._Text.text = string.Format(ExtendMethod.ToLanguage("Answer.1004"), xOrder + 1);
                popContinue.onContinue = () =>
                {
                    continueFlag = true;
                    _AnswerGameSimulator.OnContinueByAD();
                };
                // Closing the popup ends the wait whichever way it closes; continueFlag tells
                // whether continue was chosen.
                popContinue.onCloseDoOnce.AddListener(() => { popClosedFlag = true; });
                SetPause(true);
                yield return new WaitUntil(() => popClosedFlag);
                SetPause(false);
                if (continueFlag)
                {
                    // After continuing, the choice is set to the correct one, so the matching
                    // effect plays and the bonus is granted as for a right answer.
                    _CurrentPlayerChoose = _CurrentIsRight ? 1 : 2;
                }
                else
                {
                    GameOver();
                    yield break;
                }
            }

            if (_CurrentPlayerChoose == 1)
            {
                yield return _CurrentPageInstance.JudgeRightEffect();
            }
            else if (_CurrentPlayerChoose == 2)
            {
                yield return _CurrentPageInstance.JudgeErrorEffect();
            }

            // A null config means this question gives no bonus.
            AnswerConfig config = Singleton<AnswerGameCtrl>.Instance.GetAnswerConfig(currentOrder);
            if (config != null)
            {
                string bonusValue = config.GetBonusValue();
                _AnswerBonus.Add(new AnswerBonus()
                {
                    _Type = (AnswerBonusType)config.BonusType,
                    _BonusValue = bonusValue,
                    _BasicBonusValue = config.BasicBonusValue
                });
                // Special questions play the bonus animation for 1.5 seconds and show a further
                // message unless this is the last question.
                if (config.IsSpecial)
                {
                    _EffectBonusImageSwitch.Display(config.BonusType);
                    _EffectGetBonus_Text.text = AnswerGameCtrl.GetAnswerBonusStr((AnswerBonusType)config.BonusType, bonusValue);
                    _EffectGetBonus.gameObject.SetActive(true);
                    _EffectGetBonus.Play("Start");
                    yield return new WaitForSeconds(1.5f);
                    _EffectGetBonus.gameObject.SetActive(false);
                    // limit was read at the top of this pass, so the message is skipped on the
                    // final question.
                    if (currentOrder != limit)
                    {
                        UIRoot.Instance.ShowMessageCenter(ExtendMethod.ToLanguage("Answer.1003"));
                    }
                }

                // Shows the updated running basic-bonus total.
                _Topic.PlayAnim(GetTotalBasicBonus().ToString());
            }

            _AnswerGameSimulator.Next();
        }

        // Reached only when every question has been answered.
        GameOver();
    }

    void JudgeRight()
    {
        _CurrentPlayerChoose = 1;
    }

    void JudgeError()
    {
        _CurrentPlayerChoose = 2;
    }

    /// <summary>
    /// Called every unpaused Start frame: a new gesture moving over 100 left chooses error, right
    /// chooses right.
    /// </summary>
    void CheckGesture()
    {
        if (MonoSingleton<GestureManager>.Instance._CurrentGesture != null)
        {
            if (!ReferenceEquals(_GestureCatch, MonoSingleton<GestureManager>.Instance._CurrentGesture))
            {
                if (MonoSingleton<GestureManager>.Instance._CurrentGesture.IsMoveOverThan(Direction4.Left, 100))
                {
                    JudgeError();
                    _GestureCatch = MonoSingleton<GestureManager>.Instance._CurrentGesture;
                }
                else if (MonoSingleton<GestureManager>.Instance._CurrentGesture.IsMoveOverThan(Direction4.Right, 100))
                {
                    JudgeRight();
                    _GestureCatch = MonoSingleton<GestureManager>.Instance._CurrentGesture;
                }
            }
        }
    }

    bool CheckAnswer()
    {
        if ((_CurrentIsRight && _CurrentPlayerChoose != 1) || (!_CurrentIsRight && _CurrentPlayerChoose != 2))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Shows the next question: takes a page from the stack, fills it, refreshes the score label
    /// and restarts the timer; with no question data it logs and calls GameOver.
    /// </summary>
    void UpdateQuestion()
    {
        AnswerData data = _AnswerGameSimulator.GetQuestion();

        if (data == null)
        {
            Debug.LogError("Could not find question exception");
            GameOver();
            return;
        }

        AnswerConfig answerConfig = Singleton<AnswerGameCtrl>.Instance.GetAnswerConfig(currentOrder);

        _CurrentPageInstance = _PageInstances.Pop();
        _CurrentPageInstance.SetConfig(answerConfig, data);
        if (answerConfig.IsSpecial)
        {
            UIRoot.Instance.ShowMessageCenter(ExtendMethod.ToLanguage("Answer.1002"));
        }

        _CurrentPageInstance._Answer.text = ExtendMethod.ToLanguage(_AnswerGameSimulator.ShownAnswerForJudgeID);
        // Score reads "order/limit", e.g. "3/10".
        _Score.text = string.Format("{0}/{1}", _AnswerGameSimulator.GetOrder(),
            _AnswerGameSimulator.AnswerTimesLimit);

        _AnswerTimer = LimitSecond;
        UpdateSecond();
    }

    void UpdateSecond()
    {
        // Rounds up, so 24.2 seconds shows "25"; the label is set only when the text changes.
        string lastSecond = Mathf.Ceil(_AnswerTimer).ToString();
        if (_Second.text != lastSecond)
        {
            _Second.text = lastSecond;
        }

        // The ring empties from 1 to 0 as the timer runs down.
        _SecondRing.fillAmount = _AnswerTimer / LimitSecond;
    }

    void TimeOut()
    {
        _TimeOutFlag = true;
    }

    /// <summary>
    /// The GameOver state stops the countdown; the result popup gets every bonus entry, and its
    /// one-time close callback switches to the hang-up view.
    /// </summary>
    void GameOver()
    {
        GameState = AnswerGameState.GameOver;
        SetPause(true);
        Pop_AnswerBonus a = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AnswerBonus>(PopWindowName.Pop_AnswerBonus);
        a.MakeResultByScore(_AnswerBonus);
        a.onCloseDoOnce.AddListener(() =>
        {
            Debug.Log("Game Over");
            Close();
            MonoSingleton<GameViewManager>.Instance.OpenWindow<GameView_HangUp>(GameViewName.GameView_HangUp);
        });
    }

    private void Update()
    {
        if (IsPaused)
            return;
        switch (GameState)
        {
            case AnswerGameState.Start:
            {
                CheckGesture();
                _AnswerTimer -= Time.deltaTime;
                UpdateSecond();
                // Clamped to 0 so the ring never goes negative; the schedule pauses on its next
                // check of _TimeOutFlag.
                if (_AnswerTimer < 0)
                {
                    _AnswerTimer = 0;
                    TimeOut();
                }
            }
                break;
        }
    }

    /// <summary>
    /// Clones the sample page once per question under the same parent, each raised by index / n
    /// world units, e.g. n = 10 gives 0, 0.1 … 0.9; the last pushed is popped first.
    /// </summary>
    void CreatePageInstance()
    {
        _PageInstancesInScene = new List<AnswerQuestionPage>();
        _PageInstances = new Stack<AnswerQuestionPage>();
        int n = _AnswerGameSimulator.AnswerTimesLimit;
        float offset = 1f / n;
        for (int i = 0; i < n; i++)
        {
            AnswerQuestionPage instance = Instantiate(_PageSample);
            instance.transform.SetParent(_PageSample.transform.parent, false);
            instance.transform.position += new Vector3(0, offset * i);
            instance.gameObject.SetActive(true);
            _PageInstances.Push(instance);
            _PageInstancesInScene.Add(instance);
        }
    }

    void ClearPageInstace()
    {
        // Skips the cleanup when no pages have been created yet.
        if (_PageInstancesInScene == null)
            return;
        foreach (var i in _PageInstancesInScene)
        {
            Destroy(i.gameObject);
        }

        _PageInstances.Clear();
        _PageInstancesInScene.Clear();
    }
}
