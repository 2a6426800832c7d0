/*
 * Month test pop-up that generates a score simulation and bonus on each Open and shows the bonus,
 * the average score and the per-band counts. Both buttons close the window, and the bonus is
 * granted in OnClose. Any close therefore adds learn points and broadcasts the completion and done
 * events.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pop_MonthTest : PopWindowBase
{
    public UIButton getBonus;
    public UIButton getBonusAD;
    public Transform _scoreTotal;
    public Text _averageScore;
    public Text _bonus;
    private ScoreCreator _Creator;

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        getBonus.onClick.AddListener(Bonus);
        getBonusAD.onClick.AddListener(AdBonus);

        _Creator = new ScoreCreator();
    }

    public override void Open()
    {
        base.Open();
        _Creator.Reset();
        _Creator.CreateBonus();
        RefreshBonus();
    }

    protected override void OnClose()
    {
        base.OnClose();
        GetBonus();
        EventCentre.Broadcast(GameEventType.MonthTestDone_NoArgs);
    }

    private void GetBonus()
    {
        // RefreshBonus is called again so that the granted amount and the display reflect any
        // multiplier set since Open.
        var bonus = RefreshBonus();
        Singleton<PlayerDataCtrl>.Instance.AppendLearnPoint(bonus, true);
        EventCentre.Broadcast(GameEventType.OnPopMonthTestComplete_NoArgs);
    }

    public void Bonus()
    {
        EventCentre.Broadcast<AD_MonthTestArgs>(GameEventType.AD_MonthTest, new AD_MonthTestArgs()
        {
            isAdBonus = false
        });
        Close();
    }

    private void AdBonus()
    {
        Singleton<AdPlayManager>.Instance.PlayReward(
            () =>
            {
                // Set before Close so that GetBonus, run from OnClose, reads the multiplied bonus.
                _Creator.SetBonusMult(Singleton<LocalConfigsCtrl>.Instance._GameConfig.Reward_MonthTestMult);
                EventCentre.Broadcast<AD_MonthTestArgs>(GameEventType.AD_MonthTest, new AD_MonthTestArgs()
                {
                    isAdBonus = true
                });
                Close();
            },
            new PlayRewardArgs()
            {
                _EventValueID_Format = "GA.1001.EventValue.1008"
            }
            );
    }

    private string RefreshBonus()
    {
        string bonus = _Creator.GetBonus();
        _bonus.text = string.Format(" {0}", BigDecimal.ToScientific(bonus).ToString());
        // One label per child of _scoreTotal is filled from the distribution at the same index, so
        // the distribution must have at least as many entries.
        for (int i = 0, j = _scoreTotal.childCount; i < j; i++)
        {
            _scoreTotal.GetChild(i).GetComponent<Text>().text = string.Format("{0}人", _Creator.simulate._scoreDistribute[i]);
        }
        _averageScore.text = _Creator.simulate._averageScore.ToString();
        return bonus;
    }
}
