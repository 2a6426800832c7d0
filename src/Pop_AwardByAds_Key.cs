/*
 * Popup offering keys for a rewarded ad, with a shop button that is shown only on the Google Play
 * channel. While it is open, the key panel floats.
 */
using Emoji;
using UnityEngine;
using UnityEngine.UI;

public class Pop_AwardByAds_Key : PopWindowBase
{
    public UIButton _RewardButton;
    public UIButton _Purchase;
    public EmojiMessage _BonusValue;
    /// <summary>
    /// Read from the config on every use, so the amount shown and the amount granted both follow
    /// the current config.
    /// </summary>
    int _KeyBonus {
        get {
            return LocalConfigsCtrl.Instance._GameConfig._RewardKeyCount;
        }
    }

    #region 重写基类方法
    public override void Open()
    {
        base.Open();
        DataPannel<KeyPannel>.FloatStarPannel(true);
    }

    protected override void OnClose()
    {
        base.OnClose();
        DataPannel<KeyPannel>.FloatStarPannel(false);
    }
    #endregion

    #region 注册button
    protected override void OnEnable()
    {
        base.OnEnable();
        this._RewardButton.onClick.AddListener(this.OnClickReward);
        this._Purchase.onClick.AddListener(this.OpenShop);
        this._BonusValue.SetMessage(string.Format("[Key] +{0}", _KeyBonus));
        if(ChannelString.GetChannelID() != ChannelType.GooglePlay)
            _Purchase.gameObject.SetActive(false);
    }


    protected override void OnDisable()
    {
        base.OnDisable();
        this._RewardButton.onClick.RemoveListener(this.OnClickReward);
        this._Purchase.onClick.RemoveListener(this.OpenShop);
    }
    #endregion

    void OpenShop()
    {
        PopWindowManager.Instance.OpenWindow<Pop_Shop>(PopWindowName.Pop_Shop).SetOrder(Pop_Shop_Order.Key);
        this.Close();
    }
    /// <summary>
    /// The popup closes right after the ad is requested, without waiting for it. The keys are added
    /// later, in the reward callback.
    /// </summary>
    void OnClickReward()
    {
        AdPlayManager.Instance.PlayReward(()=>
        {
            PlayerDataCtrl.Instance.AddKey(_KeyBonus, ShowMessage: true);
        },new PlayRewardArgs() { _EventValueID_Format = "GA.1001.EventValue.1020" });
        //奖励的信息直接提示在屏幕上
        this.Close();
    }


}
