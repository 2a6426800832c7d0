/*
 * Time machine popup whose reward button is gated by a cooldown from TeacherCharacterCtrl.
 * CheckEnable runs on enable and then on every PerSecond event, switching the button between CD
 * and Active and updating the countdown text; a click while Active and allowed plays a rewarded ad
 * whose callback uses the machine and closes.
 */
using Newtonsoft.Json;
using Sign;
using Teacher;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// 时间机器
/// </summary>
public class Pop_TimeMachine : PopWindowBase
{
    public UIButton _Reward;
    public DisplayObjectGroup _DisplayButton;
    public Text _TextCD;

    Pop_TimeMachine_ButtonState _State;




    protected override void OnEnable()
    {
        base.OnEnable();

        CheckEnable();
        _Reward.onClick.AddListener(OnClickReward);
        EventCentre.AddListener(GameEventType.PerSecond_NoArgs, Persecond);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        _Reward.onClick.RemoveListener(OnClickReward);
        EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, Persecond);
    }

    private void Persecond()
    {
        CheckEnable();
    }

    private void CheckEnable()
    {
        int cd;
        // Only the out cooldown is used here; any value above zero means the machine is still
        // cooling down.
        Singleton<TeacherCharacterCtrl>.Instance.CheckTimeMachineCDFinish(out cd);
        if (cd > 0)
        {
            _State = Pop_TimeMachine_ButtonState.CD;
        }
        else
        {
            _State = Pop_TimeMachine_ButtonState.Active;
        }
        _DisplayButton.Display(_State);
        _TextCD.text = cd.Second2String_Ch2() + "后可用";
    }

    private void OnClickReward()
    {
        // The state from the latest CheckEnable decides; a click during cooldown only shows a
        // message.
        if (_State != Pop_TimeMachine_ButtonState.Active)
        {
            UIRoot.Instance.ShowMessageCenter("Msg_TimeMachine_UseFail_CD".ToLanguage());
            return;
        }

        // CanUseMachine(true) gets the final say; a false result just returns, with no message
        // from this popup.
        if (!Singleton<TeacherCharacterCtrl>.Instance.CanUseMachine(true))
        {
            return;
        }

        Singleton<AdPlayManager>.Instance.PlayReward(() =>
        {
            Singleton<TeacherCharacterCtrl>.Instance.UseTimeMachine();
            Close();
        }, new PlayRewardArgs() { _EventValueID_Format = "GA.1001.EventValue.1023" });
    }
}
