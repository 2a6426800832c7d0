/*
 * Final test pop-up that pauses all games while open, generates a score simulation and bonus
 * through ScoreCreator, and reveals the bonus buttons once the typewriter text finishes. A timer
 * keyed by the class name closes the window after a configured number of seconds unless the player
 * starts the test, and Update shows the remaining seconds meanwhile. Claiming the plain or
 * ad-multiplied bonus adds learn points and broadcasts completion. Closing by any path resets the
 * remaining day count and unpauses games.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pop_FinalTest : PopWindowBase
{
    public UIButton getBonus;
    public UIButton getBonusAD;
    public UIButton _btnStartTest;
    public DisplayChildSwitchTool _TestingSwitch;
    public UGUITypeWritter _typeWritter;
    public DisplayChildSwitchTool _BonusSwitch;
    public Transform _scoreTotal;
    public UnityEngine.UI.Text _Countdown;
    public UnityEngine.UI.Text _averageScore;
    public Text _bonus;

    private GameBase[] allGameItem;
    private ScoreCreator _Creator;

    private string _closeTimerKey;
    private bool _isCountDown;

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _btnStartTest.onClick.AddListener(StartTest);
        getBonus.onClick.AddListener(OnClickBonus);
        getBonusAD.onClick.AddListener(OnClickAdBonus);

        // The creator is built once here, then reset and regenerated on every Open.
        _Creator = new ScoreCreator(2);
        _closeTimerKey = nameof(Pop_FinalTest);
    }

    public override void Open()
    {
        base.Open();
        GameBase.SetPauseAll(true);
        _Creator.Reset();
        _Creator.CreateBonus();

        RefreshBonus();

        _TestingSwitch.Display(0);
        _BonusSwitch.Display(0);

        // The listener is removed again in OnTypewritterComplete, so it does not stack across
        // openings once the text has finished.
        _typeWritter.onComplete.AddListener(OnTypewritterComplete);
        _typeWritter.Play();

        _Countdown.text = "";
        _isCountDown = true;

        float delay = Singleton<LocalConfigsCtrl>.Instance._GameConfig.autoCloseFinalTestSecond;
        // BreakTimer and GetTimerLeft use the same key, so this window has only one auto-close
        // timer.
        MonoSingleton<TimerManager>.Instance.AddTimer(_closeTimerKey, delay, Close);
    }

    protected override void OnClose()
    {
        base.OnClose();

        ResetDayremain();
        GameBase.SetPauseAll(false);
    }

    private void StartTest()
    {
        _isCountDown = false;
        _Countdown.text = "";
        MonoSingleton<TimerManager>.Instance.BreakTimer(_closeTimerKey);
        _TestingSwitch.Display(1);
    }

    private void OnTypewritterComplete()
    {
        _typeWritter.onComplete.RemoveListener(OnTypewritterComplete);
        _BonusSwitch.Display(1);
        SoundManager.Instance.PlayEffect(SoundName.win_01);
    }

    public void OnClickBonus()
    {
        EventCentre.Broadcast<AD_FinalTestArgs>(GameEventType.AD_FinalTest, new AD_FinalTestArgs()
        {
            isAdBonus = false
        });
        Close();
        GetBonus();
    }

    private void OnClickAdBonus()
    {
        Singleton<AdPlayManager>.Instance.PlayReward(
            () =>
            {
                EventCentre.Broadcast<AD_FinalTestArgs>(GameEventType.AD_FinalTest, new AD_FinalTestArgs()
                {
                    isAdBonus = true
                });
                // The multiplier is applied before GetBonus so that RefreshBonus returns and
                // displays the multiplied amount.
                _Creator.SetBonusMult(Singleton<LocalConfigsCtrl>.Instance._GameConfig.Reward_FinalTestMult);
                GetBonus();
                Close();
            },
            new PlayRewardArgs()
            {
                _EventValueID_Format = "GA.1001.EventValue.1006"
            }
            );
    }

    private string RefreshBonus()
    {
        string bonus = _Creator.GetBonus();
        _bonus.text = string.Format(" {0}", BigDecimal.ToScientific(bonus).ToString());
        // One label per child of _scoreTotal is filled from the distribution at the same index, so
        // the distribution needs at least as many entries as there are children.
        for (int i = 0, j = _scoreTotal.childCount; i < j; i++)
        {
            _scoreTotal.GetChild(i).GetComponent<Text>().text = string.Format("{0}人", _Creator.simulate._scoreDistribute[i]);
        }
        _averageScore.text = _Creator.simulate._averageScore.ToString();
        return bonus;
    }


    private void ResetDayremain()
    {
        // Sets the day counter back to a full cycle taken from the game config.
        Singleton<LocalDataCtrl>.Instance._PlayerData.dayRemaining = Singleton<LocalConfigsCtrl>.Instance._GameConfig.MatriculateCycle;
    }

    private void GetBonus()
    {
        var bonus = RefreshBonus();
        Singleton<PlayerDataCtrl>.Instance.AppendLearnPoint(bonus, true);
        EventCentre.Broadcast<PopFinalTestCompleteArgs>(GameEventType.PopFinalTestComplete, new PopFinalTestCompleteArgs(_Creator));
    }

    private void Update()
    {
        if (_Countdown)
        {
            if (_isCountDown)
            {
                // The time left is truncated to whole seconds, e.g. 4.7 shows as 4.
                _Countdown.text = string.Format("<color=#F54657>{0} </color> 秒后自动结束高考"
                    , ((int)MonoSingleton<TimerManager>.Instance.GetTimerLeft(_closeTimerKey)).ToString());
            }
            else
            {
                _Countdown.text = "";
            }
        }
    }
}
