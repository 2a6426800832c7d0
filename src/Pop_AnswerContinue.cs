/*
 * Popup offering an extra answer attempt for a rewarded ad. After the reward it closes, calls the
 * continuation a caller stored in onContinue if one is set, and broadcasts AnswerContinue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class Pop_AnswerContinue : PopWindowBase
{
    public UIButton _Continue;
    public Text _Text;
    public Text _Hint;

    //可存ID，Object，暂定用委托
    public Action onContinue;

    #region 重写基类
    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _Continue.onClick.AddListener(this.OnClickContinue);
    }

    public override void Open()
    {
        base.Open();
        
        _Hint.text = string.Format( "Answer.1007".ToLanguage(), AnswerGameSystem.AnswerGameCtrl.Instance.GetAnswerTimesRemain());
    }
    protected override void OnClose()
    {
        base.OnClose();
        // Cleared on close so that a continuation is not carried into a later opening of this
        // popup.
        this.onContinue = null;
    }
    #endregion
    void OnClickContinue()
    {
        AdPlayManager.Instance.PlayReward(() =>
        {
            this.Close();
            if (null != this.onContinue)
                this.onContinue();
            EventCentre.Broadcast(GameEventType.AnswerContinue, new AnswerContinueArgs());
        },new PlayRewardArgs()
        {
            _EventValueID_Format = "GA.1001.EventValue.1003"
        }   );
    }

}
