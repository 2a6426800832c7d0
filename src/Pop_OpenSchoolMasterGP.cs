/*
 * Runs the school-master popup, which offers either a rewarded ad for extra work time or a
 * purchase that makes the master permanent. Open derives a reward state and a purchase state from
 * the controller, shows the matching layouts, and fills the texts and the price. After purchase, a
 * toggle switches the permanent master on or off. Its value is kept in _ToggleIsOn and written
 * back to the controller state on close, with a message naming the new setting. A purchase-success
 * event received while the popup is enabled turns the toggle on.
 */
using UnityEngine.UI;


public class Pop_OpenSchoolMasterGP : PopWindowBase {
    public UIButton _RewardButton;
    public UIButton _PurchaseButton;
    public UIToggle _EternalActiveToggle;
    public DisplayObjectGroup _DifPopStyle_Purchase;
    public DisplayObjectGroup _DifPopStyle_RewardBtn;
    public Text _FirstOpenDesc;
    public Text _ContinueDesc;
    public Text _NoAdsDesc;
    public Text _Price;
    /// <summary>
    /// Recomputed on each Open; OnClickReward and OnEternalToggleValueChanged both treat NoAds as
    /// the purchased case.
    /// </summary>
    Pop_OpenSchoolMasterGP_RewardState _RewardState;
    Pop_OpenSchoolMasterGP_PurchaseState _PurchaseState;

    /// <summary>
    /// The same product id is used to look up the displayed price and to start the purchase.
    /// </summary>
    static readonly int _IAPItemID = 10;

    bool _SchoolMasterIsWorking {
        get {
            return Singleton<SchoolMaster.SchoolMasterCtrl>.Instance._IsSchoolMasterWorking;
        }
    }

    bool _IsPurchased {
        get {
            return Singleton<SchoolMaster.SchoolMasterCtrl>.Instance._State._IsEternalSchoolMaster;
        }
    }

    public override void Init(PopWindowName Name) {
        base.Init(Name);
        _RewardButton.onClick.AddListener(OnClickReward);
        _PurchaseButton.onClick.AddListener(OnClickPurchase);
        _EternalActiveToggle.onValueChanged.AddListener(OnEternalToggleValueChanged);
    }
    public override void Open() {
        base.Open();
        UpdateState();
        UpdateText();
    }



    protected override void OnClose() {
        base.OnClose();
        UpdateTargetState();
    }

    protected override void OnEnable() {
        base.OnEnable();
        SetToggle();
        EventCentre.AddListener<OnIAPPurchaseSucArgs>(GameEventType.OnIAPPurchaseSuc, OnIAPPurchaseSuc);
    }

    protected override void OnDisable() {
        base.OnDisable();
        EventCentre.RemoveListener<OnIAPPurchaseSucArgs>(GameEventType.OnIAPPurchaseSuc, OnIAPPurchaseSuc);
    }

    void OnIAPPurchaseSuc(OnIAPPurchaseSucArgs args) {
        SetToggle(true);
    }

    //setter
    void SetToggle() {
        // Syncs the toggle to the stored setting each time the popup is enabled.
        SetToggle(Singleton<SchoolMaster.SchoolMasterCtrl>.Instance._State._SchoolMasterEternalActive);
    }

    //setter
    void SetToggle(bool isOn) {
        // The local copy, the widget and the stored setting are written together, so
        // UpdateTargetState on close finds them equal and shows no message unless the toggle
        // changes afterwards.
        _ToggleIsOn = isOn;
        _EternalActiveToggle.Toggle(isOn);
        Singleton<SchoolMaster.SchoolMasterCtrl>.Instance._State._SchoolMasterEternalActive = isOn;
    }

    void UpdateState() {
        _RewardState = Pop_OpenSchoolMasterGP_RewardState.NotInit;
        _PurchaseState = Pop_OpenSchoolMasterGP_PurchaseState.NotInit;
        // Purchase takes priority: a purchased master gets NoAds whether or not it is working.
        if (_IsPurchased) {
            _RewardState = Pop_OpenSchoolMasterGP_RewardState.NoAds;
            _PurchaseState = Pop_OpenSchoolMasterGP_PurchaseState.Purchased;
        } else {
            if (_SchoolMasterIsWorking) {
                _RewardState = Pop_OpenSchoolMasterGP_RewardState.Continue;
            } else {
                _RewardState = Pop_OpenSchoolMasterGP_RewardState.FirstOpen;
            }
            _PurchaseState = Pop_OpenSchoolMasterGP_PurchaseState.NotPurchase;
        }
        _DifPopStyle_Purchase.Display(_PurchaseState);
        _DifPopStyle_RewardBtn.Display(_RewardState);
    }

    void UpdateText() {
        int time = Singleton<SchoolMaster.SchoolMasterCtrl>.Instance.GetRewardAddMasterDuration();
        _FirstOpenDesc.text = string.Format(ExtendMethod.ToLanguage("UI_PopOpenSchoolMaster_FirstOpen_Content_Format1"), string.Format("{0}秒", time));
        _ContinueDesc.text = string.Format(ExtendMethod.ToLanguage("UI_PopOpenSchoolMaster_Continue_Content_Format1"), string.Format("{0}秒", time));
        _NoAdsDesc.text = string.Format(ExtendMethod.ToLanguage("UI_PopOpenSchoolMaster_Eternal_Toggle_Content_Format1"), string.Format("{0}秒", time));
        _Price.text = IAPManager.Instance.GetProdectPrice(_IAPItemID);
    }

    void UpdateTargetState() {
        // When the toggle ended where it started, nothing happens; otherwise the new value is
        // stored and one of two messages is shown, e.g. switching off shows the False message.
        if (Singleton<SchoolMaster.SchoolMasterCtrl>.Instance._State._SchoolMasterEternalActive == _ToggleIsOn) {
            return;
        }
        Singleton<SchoolMaster.SchoolMasterCtrl>.Instance._State._SchoolMasterEternalActive = _ToggleIsOn;

        if (Singleton<SchoolMaster.SchoolMasterCtrl>.Instance._State._SchoolMasterEternalActive == true) {
            UIRoot.Instance.ShowMessageCenter("Msg_SchoolMaster_Eternal_Toggle_True");
        } else {
            UIRoot.Instance.ShowMessageCenter("Msg_SchoolMaster_Eternal_Toggle_False");
        }
    }

    void OnEternalToggleValueChanged(bool isOn) {
        // Toggle changes only count in the purchased state; in other states _ToggleIsOn keeps what
        // SetToggle last gave it.
        if (_RewardState == Pop_OpenSchoolMasterGP_RewardState.NoAds) {
            _ToggleIsOn = isOn;
        }
    }

    bool _ToggleIsOn = true;


    void OnClickReward() {
        // Purchased players get no ad reward from this button.
        if (_RewardState == Pop_OpenSchoolMasterGP_RewardState.NoAds) {
            return;
        }
        int time = Singleton<SchoolMaster.SchoolMasterCtrl>.Instance.GetRewardAddMasterDuration();

        if (!Singleton<SchoolMaster.SchoolMasterCtrl>.Instance.CanAddWorkTime(time)) {
            Singleton<SchoolMaster.SchoolMasterCtrl>.Instance.MsgAddWorkTimeLimited();
            return;
        }
        Singleton<AdPlayManager>.Instance.PlayReward(() => {
            Close();
            Singleton<SchoolMaster.SchoolMasterCtrl>.Instance.AddWorkdTime(time);
        }, new PlayRewardArgs() { _EventValueID_Format = ExtendMethod.ToLanguage("GA.1001.EventValue.1019") });
    }

    void OnClickPurchase() {
        // The popup closes right after the request; the toggle is switched on later by the
        // purchase-success event, if the popup is enabled when it arrives.
        Singleton<IAPCtrl>.Instance.Purchase(_IAPItemID);
        Close();
    }
}
