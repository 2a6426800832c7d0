/*
 * A popup offers heart points for watching a rewarded ad. _ShopOpenInfo records whether the player
 * opened it or another screen did, and that choice picks the broadcast event and the reward's
 * event value format.
 */
using EVVANOR;
using UnityEngine.Events;

public class Pop_Shop_HP : PopWindowBase
{
    public UIButton _Btn_Bonus_Ad;
    public UnityEngine.UI.Text _Txt_Bonus_Ad;

    #region Info
    /// <summary>
    /// Starts with initiativeOpen false. Each close calls Reset, so later opens count as
    /// player-initiated unless a caller assigns new info.
    /// </summary>
    public PopShopHpInfo _ShopOpenInfo = new PopShopHpInfo();

    public class PopShopHpInfo
    {
        public bool initiativeOpen;
        public string openFrom;
        public PopShopHpInfo()
        {

        }

        public PopShopHpInfo(string openFrom)
        {
            this.initiativeOpen = false;
            this.openFrom = openFrom;
        }

        public void Reset()
        {
            initiativeOpen = true;
            openFrom = "";
        }
    }
    #endregion

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _Btn_Bonus_Ad.onClick.AddListener(GetAdBonus);
    }

    private void GetAdBonus()
    {
        // On reward, one of two events is broadcast according to the open source, the configured
        // Bonus_Shop_Ad heart points are added, and the popup closes, which resets the info.
        Singleton<AdPlayManager>.Instance.PlayReward(() =>
        {
            if (_ShopOpenInfo.initiativeOpen)
            {
                EventCentre.Broadcast(GameEventType.OnGetHpInShop, new OnGetHpInShopArgs());
            }
            else
            {
                EventCentre.Broadcast(GameEventType.OnNoticeGetHPInShop, new OnNoticeGetHPInShopArgs());
            }
            Singleton<PlayerDataCtrl>.Instance.AppendHp(Singleton<LocalConfigsCtrl>.Instance._GameConfig.Bonus_Shop_Ad);
            Close();
        }, new PlayRewardArgs()
        {
            _EventValueID_Format = _ShopOpenInfo.initiativeOpen ? "GA.1001.EventValue.1011.A" : "GA.1001.EventValue.1011.B",
        });
    }

    protected override void OnClose()
    {
        base.OnClose();
        _ShopOpenInfo.Reset();
    }

    public override void Open()
    {
        base.Open();
        if (_Txt_Bonus_Ad)
        {
            // Shows the same configured bonus that the reward callback grants, for example "+5".
            _Txt_Bonus_Ad.text = string.Format("+{0}", Singleton<LocalConfigsCtrl>.Instance._GameConfig.Bonus_Shop_Ad.ToString());
        }
    }
}
