/*
 * Class committee popup that also sells a permanent unlock (product 9) and lets owners switch the
 * permanent effect on or off. Open derives a purchase state and a reward state from saved player
 * data and shows the matching layouts. The main button plays a rewarded ad for extra patrol time
 * unless the reward state is NoAds. The toggle is written to player data when the popup is enabled
 * and when a purchase succeeds. A change the user makes is saved and announced on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pop_ClassCommitteeGP : PopWindowBase
{

    public UIButton _MainBtn;
    public UIButton _PurchaseBtn;
    public DisplayObjectGroup _PurchaseDiff;
    public DisplayObjectGroup _RewardDiff;
    public UIToggle _EternalActiveToggle;
    public Text _FirstOpenDecs;
    public Text _ContinueDecs;
    public Text _NoAdsDecs;
    public Text _EternalPurchasePrice;
    /// <summary>
    /// The toggle value to save on close. It is changed by SetToggle and, only in the NoAds state,
    /// by the user.
    /// </summary>
    bool _ToggleIsOn = true;

    Pop_ClassCommitteeGP_PurchaseState _PurchaseState;
    Pop_ClassCommitteeGP_RewardState _RewardState;

    #region 初始化
    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _MainBtn.onClick.AddListener(OnClickBtn);
        _PurchaseBtn.onClick.AddListener(OnClickPurchase);
        _EternalActiveToggle.onValueChanged.AddListener(OnEternalActiveToggle);
    }
    #endregion

    #region 重写基类方法
    public override void Open()
    {
        base.Open();

        UdpateState();           

        _FirstOpenDecs.text = string.Format("Pop_ClassCommittee_FirstOpen_Content_Format1".ToLanguage(), LocalConfigsCtrl.Instance._GameConfig.ClassCommitteePatrolTime);
        _ContinueDecs.text = string.Format("Pop_ClassCommittee_Continue_Content_Format1".ToLanguage(), LocalConfigsCtrl.Instance._GameConfig.ClassCommitteePatrolTime);
        _NoAdsDecs.text = "Pop_ClassCommittee_Eternal_Toggle_Content".ToLanguage();

        // An empty or "0" price shows nothing; otherwise the price is shown with a "$" prefix.
        var price = IAPManager.Instance.GetProdectPrice(9);
        if (string.IsNullOrEmpty(price) || price == "0")
        {
            _EternalPurchasePrice.text = string.Empty;
        }
        else
        {
            _EternalPurchasePrice.text = "$" + price;
        }
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Saves any toggle change the user made before the popup goes away.
        UpdateTargetState();
    }

    protected override void OnPauseToggle(bool pause)
    {
        base.OnPauseToggle(pause);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Syncs the toggle, the cached value and the saved value to the stored setting.
        SetToggle();
        EventCentre.AddListener<OnIAPPurchaseSucArgs>(GameEventType.OnIAPPurchaseSuc, OnIAPPurchaseSuc);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        EventCentre.RemoveListener<OnIAPPurchaseSucArgs>(GameEventType.OnIAPPurchaseSuc, OnIAPPurchaseSuc);
    }
    #endregion

    void OnIAPPurchaseSuc(OnIAPPurchaseSucArgs args)
    {        
        // Any purchase-success event turns the permanent effect on at once.
        SetToggle(true);
    }

    void SetToggle()
    {
        SetToggle(LocalDataCtrl.Instance._PlayerData._ClassCommitteeEternalActive);
    }

    /// <summary>
    /// Writes the cached value, the toggle visual and the player data together, so
    /// UpdateTargetState later finds no difference for this change.
    /// </summary>
    void SetToggle(bool isOn)
    {        
        _ToggleIsOn = isOn;
        _EternalActiveToggle.Toggle(isOn);
        LocalDataCtrl.Instance._PlayerData._ClassCommitteeEternalActive = isOn;
    }

    #region 点击方法
    void OnClickBtn()
    {
        // Owners (NoAds) get no ad. The popup closes in both cases, before any ad reward arrives.
        if (_RewardState != Pop_ClassCommitteeGP_RewardState.NoAds)
        {
            AdPlayManager.Instance.PlayReward(AddTime, new PlayRewardArgs() { _EventValueID_Format = "GA.1001.EventValue.1004" });
        }
        this.Close();
    }

    void OnClickPurchase()
    {
        IAPCtrl.Instance.Purchase(9);
        this.Close();
    }
    #endregion

    void UpdateTargetState()
    {
        // Only a change the user made in the NoAds state differs here. In that case the saved
        // value is overwritten and a message key for on or off is shown.
        if (LocalDataCtrl.Instance._PlayerData._ClassCommitteeEternalActive == _ToggleIsOn)
        {
            return;
        }

        LocalDataCtrl.Instance._PlayerData._ClassCommitteeEternalActive = _ToggleIsOn;        
        if (LocalDataCtrl.Instance._PlayerData._ClassCommitteeEternalActive)
        {
            UIRoot.Instance.ShowMessageCenter("Msg_ClassCommittee_Eternal_Toggle_True");
        }
        else
        {
            UIRoot.Instance.ShowMessageCenter("Msg_ClassCommittee_Eternal_Toggle_False");
        }
    }

    void OnEternalActiveToggle(bool isOn)
    {
        // In other states the user's toggling is ignored and is not saved.
        if (_RewardState == Pop_ClassCommitteeGP_RewardState.NoAds)
        {
            _ToggleIsOn = isOn;
        }
    }

    /// <summary>
    /// Uses the configured patrol time plus the character's committee-time bonus, for example 60 +
    /// 15 = 75 s.
    /// </summary>
    public void AddTime()
    {
        //增长时间，
        float baseTime = LocalConfigsCtrl.Instance._GameConfig.ClassCommitteePatrolTime;
        float addValue;
        Character.CharacterCtrl.Instance.GetCharacterBonus((int)(Character.CharacterAttribute.ClassCommitteeTime), out addValue);
        float _addTimeValue = baseTime + addValue;
        LocalDataCtrl.Instance._PlayerData.AddCmTime(_addTimeValue);
        //更新界面
        EventCentre.Broadcast(GameEventType.OnAddCmTimeFromPop_NoArgs);

    }


    void UdpateState()
    {
        // Owning the permanent unlock gives Purchased and NoAds. Otherwise the state is
        // NotPurchase, with Continue while a patrol is running or FirstOpen when none is.
        _PurchaseState = Pop_ClassCommitteeGP_PurchaseState.NotInit;
        _RewardState = Pop_ClassCommitteeGP_RewardState.NotInit;

        if (PlayerDataCtrl.Instance._PlayerData._IsClassCommitteeEternal)
        {
            _PurchaseState = Pop_ClassCommitteeGP_PurchaseState.Purchased;
            _RewardState = Pop_ClassCommitteeGP_RewardState.NoAds;
        }
        else
        {
            _PurchaseState = Pop_ClassCommitteeGP_PurchaseState.NotPurchase;

            if (ClassCommittee.IsClassCommitteePatroling)
            {
                _RewardState = Pop_ClassCommitteeGP_RewardState.Continue;
            }
            else
            {
                _RewardState = Pop_ClassCommitteeGP_RewardState.FirstOpen;
            }
        }

        _PurchaseDiff.Display(_PurchaseState);
        _RewardDiff.Display(_RewardState);
    }

}
