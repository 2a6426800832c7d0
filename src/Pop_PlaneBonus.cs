/*
 * Shows a bonus popup whose amount is the offline bonus for 60 seconds, along with the remaining
 * daily claims. The single button only closes the popup. The other button plays a rewarded ad, and
 * its callback appends the stored bonus as learn points and then closes.
 */
using UnityEngine.UI;


public class Pop_PlaneBonus : PopWindowBase {
    public UIButton _SingleBonus;
    public UIButton _DoubleBonus;
    public Text _BonusText;
    public Text _RemainClaimTimes;

    string _WillGetBonus;

    public override void Open() {
        base.Open();
        int sec = 60;
        _WillGetBonus = Singleton<PlayerDataCtrl>.Instance.GetOffLineBonusValue(sec);
        _BonusText.text = "x" + BigDecimal.ToScientific(_WillGetBonus);
        // Never shows less than 1: with 2 uses today it shows 4, and with 6 or more it shows 1.
        int remain = UnityEngine.Mathf.Max(1, 6 - Singleton<LocalDataCtrl>.Instance._DailyDatas._DailyPlane._UsedTime);
        _RemainClaimTimes.text = string.Format("今日剩余领取次数：{0}", remain);
    }

    protected override void OnEnable() {
        base.OnEnable();
        _SingleBonus.onClick.AddListener(OnClickSingle);
        _DoubleBonus.onClick.AddListener(OnClickRwd);
    }

    protected override void OnDisable() {
        base.OnDisable();
        _SingleBonus.onClick.RemoveListener(OnClickSingle);
        _DoubleBonus.onClick.RemoveListener(OnClickRwd);
    }

    void OnClickSingle() {
        Close();
    }

    void OnClickRwd()//双倍领取奖励
    {
        Singleton<AdPlayManager>.Instance.PlayReward(() => {
            Singleton<PlayerDataCtrl>.Instance.AppendLearnPoint(_WillGetBonus, true);
            Close();
        },new PlayRewardArgs() { _EventValueID_Format = "GA.1001.EventValue.1022" });
    }
}
