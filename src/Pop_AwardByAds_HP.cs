/*
 * Popup offering HP for a rewarded ad, with a shop button that is shown only on the Google Play
 * channel. While it is open, the HP panel floats. _ShopOpenInfo decides which event and analytics
 * id the ad reward uses, and it is reset on close.
 */
using Emoji;
using UnityEngine;
using UnityEngine.UI;

public class Pop_AwardByAds_HP : PopWindowBase
{
    public UIButton _Btn_Bonus_Ad;
    public UIButton _Purchase;
    public EmojiMessage _Txt_Bonus_Ad;
    public PopShopHpInfo _ShopOpenInfo = new PopShopHpInfo();
    /// <summary>
    /// Records how the popup was opened. Reset marks it as opened on initiative with no origin, so
    /// an opening that does not set it counts as initiative.
    /// </summary>
    public class PopShopHpInfo
    {
        public bool initiativeOpen = false;
        public string openFrom;
        public PopShopHpInfo() { }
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
    #region 重写基类方法
    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _Btn_Bonus_Ad.onClick.AddListener(this.GetAdBonus);
    }


    public override void Open()
    {
        base.Open();

        // The amount shown comes from Bonus_Shop_Ad, the same value that AppendHp grants after the
        // ad.
        string bonus_ad = LocalConfigsCtrl.Instance._GameConfig.Bonus_Shop_Ad.ToString();
        _Txt_Bonus_Ad.SetMessage(string.Format("[{0}] +{1}", EmojiID.HeartPoint, bonus_ad));
        DataPannel<HpPanel>.FloatStarPannel(true);

    }

    protected override void OnClose()
    {
        base.OnClose();
        _ShopOpenInfo.Reset();

        DataPannel<HpPanel>.FloatStarPannel(false);

    }
    #endregion

    #region Button 设置

    protected override void OnEnable()
    {
        base.OnEnable();
        _Purchase.onClick.AddListener(OpenShop);
        // Hidden on any channel other than Google Play, although the listener is still added.
        if (ChannelString.GetChannelID() != ChannelType.GooglePlay)
            _Purchase.gameObject.SetActive(false);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        _Purchase.onClick.RemoveListener(OpenShop);

    }
    #endregion
    void OpenShop()
    {
        // The shop opens at its HP section, and then this popup closes.
        PopWindowManager.Instance.OpenWindow<Pop_Shop>(PopWindowName.Pop_Shop).SetOrder(Pop_Shop_Order.HP);
        this.Close();
    }
    void GetAdBonus()
    {
        AdPlayManager.Instance.PlayReward(() =>
        {
            // initiativeOpen is read at reward time to pick the event. The analytics id below is
            // chosen earlier, when the ad is requested.
            if (this._ShopOpenInfo.initiativeOpen)
            {
                EventCentre.Broadcast(GameEventType.OnGetHpInShop, new OnGetHpInShopArgs());

            }
            else
            {
                EventCentre.Broadcast(GameEventType.OnNoticeGetHPInShop, new OnNoticeGetHPInShopArgs());
            }
            PlayerDataCtrl.Instance.AppendHp(LocalConfigsCtrl.Instance._GameConfig.Bonus_Shop_Ad);
            this.Close();
        },new PlayRewardArgs() {
            _EventValueID_Format = this._ShopOpenInfo.initiativeOpen ?"GA.1001.EventValue.1011.A":"GA.1001.EventValue.1011.B"
        });
    }

}
