/*
 * Shows the popup that offers extra school-master work time in exchange for a rewarded ad. On
 * opening, it picks a visual style from whether the master is already working and fills both
 * description texts with the reward duration. Pressing the reward button checks the work-time
 * limit first, then plays the ad. Only the ad's completion callback closes the popup and adds the
 * time.
 */
using UnityEngine.UI;


public class Pop_OpenSchoolMaster : PopWindowBase {
    [UnityEngine.SerializeField]
    private UIButton _RewardButton;
    [UnityEngine.SerializeField]
    private DisplayChildSwitchTool[] _DiffStyles;
    [UnityEngine.SerializeField]
    private Text _OpenContentText;
    [UnityEngine.SerializeField]
    private Text _ContinueContentText;


    public override void Init(PopWindowName Name) {
        base.Init(Name);
        _RewardButton.onClick.AddListener(OnClickReward);
    }

    public override void Open() {
        base.Open();
        UpdateStyles();
        UpdateText();
    }

    /// <summary>
    /// Returns 0 while the master is idle and 1 while working; every style switcher then shows the
    /// child at that index.
    /// </summary>
    int GetDiffIndex() {
        if(! Singleton<SchoolMaster.SchoolMasterCtrl>.Instance._IsSchoolMasterWorking) {
            return 0;
        } else {
            return 1;
        }
    }

    void UpdateStyles() {
        // An unassigned or empty style array leaves the layout unchanged.
        if (_DiffStyles == null || _DiffStyles.Length == 0) {
            return;
        }
        int index = GetDiffIndex();
        foreach (var i in _DiffStyles) {
            i.Display(index);
        }
    }

    void UpdateText() {
        int time = Singleton<SchoolMaster.SchoolMasterCtrl>.Instance.GetRewardAddMasterDuration();
        // Both texts are set whichever style is visible; a duration of 30 becomes 30秒 as the
        // format argument.
        _OpenContentText.text = string.Format(ExtendMethod.ToLanguage("UI_PopOpenSchoolMaster_FirstOpen_Content_Format1"),string.Format("{0}秒",time));
        _ContinueContentText.text = string.Format(ExtendMethod.ToLanguage("UI_PopOpenSchoolMaster_Continue_Content_Format1"), string.Format("{0}秒", time));
    }

    void OnClickReward() {
        int time = Singleton<SchoolMaster.SchoolMasterCtrl>.Instance.GetRewardAddMasterDuration();

        // Because the limit is checked first, no ad is played when the time could not be added.
        if (!Singleton<SchoolMaster.SchoolMasterCtrl>.Instance.CanAddWorkTime(time)) {
            Singleton<SchoolMaster.SchoolMasterCtrl>.Instance.MsgAddWorkTimeLimited();
            return;
        }
        Singleton<AdPlayManager>.Instance.PlayReward(() => {
            Close();
            Singleton<SchoolMaster.SchoolMasterCtrl>.Instance.AddWorkdTime(time);
        },new PlayRewardArgs() { _EventValueID_Format = ExtendMethod.ToLanguage("GA.1001.EventValue.1019") });

    }
}

public enum Pop_OpenSchoolMasterGP_RewardState {
    NotInit,
    FirstOpen,
    Continue,
    NoAds,
    FistOpenEx
}

public enum Pop_OpenSchoolMasterGP_PurchaseState {
    NotInit,
    NotPurchase,
    Purchased
}
