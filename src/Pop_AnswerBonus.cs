/*
 * Shows the rewards earned in an answer round and pays them out when the popup closes. A caller
 * passes the round's bonus list to MakeResultByScore, which sums it into per-type totals held in
 * fields and spawns one display cell for each non-zero type. Watching a rewarded ad through the
 * double button sets a flag and closes the popup. OnClose then grants the totals, doubled if the
 * flag is set, records the cooldown, shows the collected messages, and clears the totals and cells
 * for the next round.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Pop_AnswerBonus : PopWindowBase
{
    public UIButton _Double;
    public Transform _ShowItemSample;//带格式、样式的格子子物体
    public Text _Hint;

    /// <summary>
    /// Cells cloned from _ShowItemSample. The list is created lazily by DestroyCopySamples, which
    /// must run before CreateItemBonus adds to it.
    /// </summary>
    private List<Transform> _CopySamples;
    private List<AnswerBonus> _AnswerBonus;
    private StringBuilder _MsgCenter = new StringBuilder();
    /// <summary>
    /// The learn-point total is kept as a decimal string so it can be summed through BigDecimal.
    /// "0" is the empty value that GetBonusFromValue skips.
    /// </summary>
    private string learnPointTotal = "0";
    /// <summary>
    /// Set only by the rewarded-ad callback and reset on each Open. When set, every total granted
    /// in GetBonusFromValue is doubled.
    /// </summary>
    bool _DoubleBonusFlag;

    #region Window 实现
    public override void Open()
    {
        base.Open();

        _DoubleBonusFlag = false;
        // The remaining answer count is filled into the localized hint format.
        _Hint.text = string.Format( "Answer.1006".ToLanguage(),AnswerGameSystem.AnswerGameCtrl.Instance.GetAnswerTimesRemain());
    }
    protected override void OnClose()
    {
        base.OnClose();

        // Granting must come before ShowMessage because GetBonusFromValue is what fills the three
        // message fields. Resetting afterwards keeps the same totals from being granted again on a
        // later close.
        this.GetBonus();
        this.ShowMessage();

        this.ResetBonusValue();
        this.DestroyCopySamples();
    }
    #endregion
    void ShowMessage()
    {
        // Empty message fields add nothing, so only the types that were granted appear. _MsgCenter
        // is only recreated in MakeResultByScore.
        this._MsgCenter.Append(fivePointedStar_Msg);
        this._MsgCenter.Append(learnPointTotal_Msg);
        this._MsgCenter.Append(classcommitteeTimeTotal_Msg);

        UIRoot.Instance.ShowMessageCenter(this._MsgCenter.ToString());
    }
    void GetBonus()
    {
        this.GetBonusFromValue();
        // The cooldown is recorded and the bonus event broadcast only after the totals are
        // credited.
        LocalDataCtrl.Instance._PlayState.AnswerGameState.RecordCD();
        EventCentre.Broadcast(GameEventType.OnGetAnswerBonus_NoArgs);
    }
    #region Button 注册
    protected override void OnEnable()
    {
        base.OnEnable();
        // The listener is added on enable and removed on disable, so a re-enabled popup does not
        // fire OnClickDouble twice.
        this._Double.onClick.AddListener(this.OnClickDouble);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        this._Double.onClick.RemoveListener(this.OnClickDouble);
    }
    void OnClickDouble()
    {
        // The flag is set inside the reward callback before Close, so the OnClose that follows
        // pays doubled totals.
        AdPlayManager.Instance.PlayReward(() =>
        {
            this._DoubleBonusFlag = true;
            this.Close();
        },new PlayRewardArgs()
        {
            _EventValueID_Format = "GA.1001.EventValue.1002"
        });
    }
    #endregion
    #region 处理奖励
    private string learnPointTotal_Msg;
    private int classcommitteeTimeTotal;
    private string classcommitteeTimeTotal_Msg;
    private int fivePointedStar;
    private string fivePointedStar_Msg;

    /// <summary>
    /// Returns every total to its empty value (0, "0" or an empty message) and drops the stored
    /// bonus list.
    /// </summary>
    void ResetBonusValue()
    {
        this.classcommitteeTimeTotal = 0;
        this.classcommitteeTimeTotal_Msg = "";

        this.learnPointTotal = "0";
        this.learnPointTotal_Msg = "";

        this.fivePointedStar = 0;
        this.fivePointedStar_Msg = "";

        this._AnswerBonus = null;
    }

    void GetBonusFromValue()
    {
        // mul is 2 after a watched ad and 1 otherwise. For example, 30 committee time and 6 stars
        // become 60 and 12.
        int mul = this._DoubleBonusFlag ? 2 : 1;

        // Each type is granted only when its total is non-zero. Its message is formatted as
        // "[Type] text" for the message center.
        if (this.classcommitteeTimeTotal != 0)
        {
            int adddvalue = this.classcommitteeTimeTotal * mul;
            LocalDataCtrl.Instance._PlayerData.AddCmTime(adddvalue);
            AnswerBonusType bonustype = AnswerBonusType.ClassCommittee;
            string msg = AnswerGameSystem.AnswerGameCtrl.GetAnswerBonusStr(bonustype,adddvalue.ToString());
            this.classcommitteeTimeTotal_Msg = string.Format("[{0}] {1}", bonustype.ToString(), msg);
        }

        if (this.learnPointTotal != "0")
        {
            // Learn points are multiplied as strings through BigDecimal rather than as an int.
            string addValue = BigDecimal.Mul(this.learnPointTotal, mul.ToString(),false);
            PlayerDataCtrl.Instance.AppendLearnPoint(addValue, false);
            AnswerBonusType bonustype = AnswerBonusType.LearnPoint;
            string msg = AnswerGameSystem.AnswerGameCtrl.GetAnswerBonusStr(bonustype, addValue.ToString());
            this.learnPointTotal_Msg = string.Format("[{0}] {1}", bonustype.ToString(), msg);
        }

        if (this.fivePointedStar != 0)
        {
            int addValue = this.fivePointedStar * mul;
            PlayerDataCtrl.Instance.AppendStarPoint(addValue, false);
            AnswerBonusType bonustype = AnswerBonusType.StarPoint;
            string msg = AnswerGameSystem.AnswerGameCtrl.GetAnswerBonusStr(bonustype, addValue.ToString());
            this.fivePointedStar_Msg = string.Format("[{0}] {1}", bonustype.ToString(), msg);
        }
    }

    /// <summary>
    /// Rebuilds the message buffer, clears the old cells and totals, and sums the values per type.
    /// It then creates cells in the order star, learn point, committee.
    /// </summary>
    public void MakeResultByScore(List<AnswerBonus> answerBonus)
    {
        this._MsgCenter = new StringBuilder();
        this._AnswerBonus = answerBonus;
        DestroyCopySamples();
        ResetBonusValue();

        int temp;
        int bonusListLenth = answerBonus.Count;
        for (int i = 0; i < bonusListLenth; i++)
        {
            AnswerBonus bonus = answerBonus[i];
            switch (bonus._Type)
            {
                case AnswerBonusType.ClassCommittee:
                    // A value that fails int.TryParse is skipped without error.
                    if (int.TryParse(bonus._BonusValue, out temp))
                        this.classcommitteeTimeTotal += temp;
                    break;
                case AnswerBonusType.LearnPoint:
                    this.learnPointTotal = BigDecimal.Add(bonus._BonusValue, this.learnPointTotal, false);
                    break;
                case AnswerBonusType.StarPoint:
                    if (int.TryParse(bonus._BonusValue, out temp))
                        this.fivePointedStar += temp;
                    break;
            }
            // The basic value of every entry, whatever its type, is added to the star total. For
            // example, entries {ClassCommittee "30", basic "1"} and {StarPoint "3", basic "2"}
            // give committee 30 and stars 3+1+2 = 6.
            if (int.TryParse(bonus._BasicBonusValue, out temp))
                this.fivePointedStar += temp;

        }

        CreateItemBonus(AnswerBonusType.StarPoint, this.fivePointedStar.ToString());
        CreateItemBonus(AnswerBonusType.LearnPoint, this.learnPointTotal.ToString());
        CreateItemBonus(AnswerBonusType.ClassCommittee, this.classcommitteeTimeTotal.ToString());

    }

    /// <summary>
    /// Clones the hidden sample under the same parent. The clone needs children named "icon" and
    /// "info". An empty or "0" value creates no cell.
    /// </summary>
    void CreateItemBonus(AnswerBonusType bonusType, string bonusValue)
    {
        if (string.IsNullOrEmpty(bonusValue) || bonusValue == "0")
            return;
        GameObject bonusObject = GameObject.Instantiate(this._ShowItemSample.gameObject);
        bonusObject.transform.SetParent(this._ShowItemSample.parent, false);
        DisplayChildSwitchTool icon = bonusObject.transform.Find("icon").GetComponent<DisplayChildSwitchTool>();
        Text info = bonusObject.transform.Find("info").GetComponent<Text>();

        // The icon child shown is chosen by the enum's integer value.
        icon.Display((int)bonusType);
        string msg = AnswerGameSystem.AnswerGameCtrl.GetAnswerBonusStr(bonusType, bonusValue);
        info.text = msg;
        bonusObject.gameObject.SetActive(true);
        // Tracked so that DestroyCopySamples can remove it on the next round or on close.
        this._CopySamples.Add(bonusObject.transform);
    }
    void DestroyCopySamples()
    {
        // The first call only creates the list. Later calls destroy every tracked clone and clear
        // the list.
        if (this._CopySamples == null)
        {
            this._CopySamples = new List<Transform>();
            return;
        }
        if (this._CopySamples.Count == 0)
            return;
        for (int i = 0, iMax = this._CopySamples.Count; i < iMax; i++)
            UnityEngine.Object.Destroy(this._CopySamples[i].gameObject);
        this._CopySamples.Clear();
    }
    #endregion
}
