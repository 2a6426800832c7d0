/*
 * Offline reward pop-up: SetData computes the base bonus from the minutes offline and shows it,
 * and either button closes the window. The bonus is granted in OnClose with the current scale, 1
 * normally or 2 after a completed rewarded ad. The scale and base bonus are then reset for the
 * next opening.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pop_OffLineBonus : PopWindowBase
{
    public UnityEngine.UI.Text _textOffline;
    public UnityEngine.UI.Text _textBonus;
    public UIButton _singleBonus;
    public UIButton _doubleBonus;
    private string _basicBonus;
    private int _offLineMinu;
    private float bonusScale = 1;

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);

        _singleBonus.onClick.AddListener(OnClickSingleBonus);
        _doubleBonus.onClick.AddListener(OnClickADButton);
    }

    void OnClickSingleBonus()
    {
        EventCentre.Broadcast<AD_OffLineArgs>(GameEventType.AD_OffLine, new AD_OffLineArgs()
        {
            isAdBonus=false
        });
        Close();
    }

    // 收取离线奖励，播放广告--自定义设计
    void OnClickADButton()
    {
        Singleton<AdPlayManager>.Instance.PlayReward(
            () =>
            {
                Close();
                bonusScale = 2;
                EventCentre.Broadcast<AD_OffLineArgs>(GameEventType.AD_OffLine, new AD_OffLineArgs()
                {
                    isAdBonus=true
                });
            },
            new PlayRewardArgs()
            {
                _EventValueID_Format = "GA.1001.EventValue.1009"
            }
            );// 播放广告后资源翻倍
    }

    protected override void OnClose()
    {
        base.OnClose();
        GetBonus();
    }

    private void GetBonus()
    {
        // The scale is passed as a string, e.g. "1" or "2".
        Singleton<PlayerDataCtrl>.Instance.GetOfflineBonus(_basicBonus, bonusScale.ToString());
        ResetParams();
    }

    public void SetData(int offLineMinu)
    {
        this._offLineMinu = offLineMinu;
        _basicBonus = Singleton<PlayerDataCtrl>.Instance.GetOffLineBonusValue(_offLineMinu);
        UpdateUI();
    }

    private void ResetParams()
    {
        // Resetting here keeps a doubled scale from carrying over to the next offline reward.
        bonusScale = 1;
        _basicBonus = "";
    }

    public void UpdateUI()
    {
        // If no base bonus was computed, the labels keep their previous text.
        if (!string.IsNullOrEmpty(_basicBonus))
        {
            // Minutes are split into hours and a remainder, e.g. 135 shows as 2h:15m.
            int hour = this._offLineMinu / 60;       //转化为小时
            int minute = this._offLineMinu % 60;     //剩余的分钟数
            this._textOffline.text = string.Format("{0}h:{1}m", hour, minute);
            var bonusStr = BigDecimal.ToScientific(_basicBonus);
            _textBonus.text = string.Format("x{0}", bonusStr);
        }
    }
}
