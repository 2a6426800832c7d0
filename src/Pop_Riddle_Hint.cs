/*
 * Runs the riddle hint popup, which offers two kinds of help: a text hint paid with HP, and a
 * marker paid with a key or a rewarded ad. _AlreadyGetTextHint is reloaded from the current step
 * on each Open. _AlreadyPayAdsHint lives on this instance and is cleared by game events subscribed
 * once in Init, so those resets arrive even while the popup is disabled. Button and key-count
 * listeners exist only while the popup is enabled. Opening floats the key and HP panels, and
 * closing returns them.
 */
using Emoji;
using UnityEngine.UI;

public class Pop_Riddle_Hint : PopWindowBase {
    public UIButton _NormalHintBtn;
    public UIButton _AdHintBtn;

    public Text _NormalHintText;
    public UnityEngine.Transform _NormalHintShowOrigin;
    public Text _HpNeedValue;
    public EmojiMessage _CurKeyCountText;

    public DisplayObjectGroup _AdButtonStyle;

    /// <summary>
    /// _AlreadyGetTextHint mirrors the current step's paid-hint flag; _AlreadyPayAdsHint means the
    /// marker is paid for until the next riddle entry or completed step.
    /// </summary>
    bool _AlreadyGetTextHint = false;
    bool _AlreadyPayAdsHint = false;

    int _CurKeyCount;

    public override void Init(PopWindowName Name) {
        base.Init(Name);
        EventCentre.AddListener<OnEnterRiddleGameArgs>(GameEventType.OnEnterRiddleGame, OnEnterRiddleGame);
        EventCentre.AddListener(GameEventType.OnRiddleStepComplete_NoArgs, ResetWatchAdFlag);
    }

    protected override void OnEnable() {
        base.OnEnable();
        _NormalHintBtn.onClick.AddListener(OnClickNormalHint);
        _AdHintBtn.onClick.AddListener(OnClickAdHint);
        EventCentre.AddListener<OnKeyCountChangedArgs>(GameEventType.OnKeyCountChanged, OnKeyCountChanged);
    }

    protected override void OnDisable() {
        base.OnDisable();
        _NormalHintBtn.onClick.RemoveListener(OnClickNormalHint);
        _AdHintBtn.onClick.RemoveListener(OnClickAdHint);
        EventCentre.RemoveListener<OnKeyCountChangedArgs>(GameEventType.OnKeyCountChanged, OnKeyCountChanged);
    }

    void OnKeyCountChanged(OnKeyCountChangedArgs args) {
        UpdateKeyCount();
    }

    void OnEnterRiddleGame(OnEnterRiddleGameArgs args) {
        ResetWatchAdFlag();
    }

    void ResetWatchAdFlag() {
        _AlreadyPayAdsHint = false;
    }

    public override void Open() {
        base.Open();
        // Once the marker is paid for, its button shows the free style; otherwise the key count
        // decides between the key and ad styles.
        if (_AlreadyPayAdsHint) {
            _AdButtonStyle.Display(Pop_Riddle_Hint_ADButtonStyle.Free);
        } else {
            UpdateKeyCount();
        }
        UpdateNormalHint();
        ReEnterCheck();
        DataPannel<KeyPannel>.FloatStarPannel(true);
        DataPannel<HpPanel>.FloatStarPannel(true);
    }

    protected override void OnClose() {
        base.OnClose();
        DataPannel<KeyPannel>.FloatStarPannel(false);
        DataPannel<HpPanel>.FloatStarPannel(false);
    }

    void UpdateNormalHint() {
        // The hint text starts hidden behind the pay prompt. If no riddle text exists for the
        // current progress, the previous hint text stays in place, still hidden.
        _NormalHintText.gameObject.SetActive(false);
        var _RiddleText = Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData.GetTextSafe(Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState.PlayProgress);
        if (_RiddleText != null) {
            _NormalHintText.text =Singleton<LanguageManager>.Instance.GetText( _RiddleText.HintTextID);
        }

        _NormalHintShowOrigin.gameObject.SetActive(true);
        // Shown as a negative cost, e.g. a Pay_Hint of 2 gives -2.
        _HpNeedValue.text = "-" + Singleton<LocalConfigsCtrl>.Instance._GameConfig.Pay_Hint.ToString();
    }

    void UpdateKeyCount() {
        _CurKeyCount = Singleton<PlayerDataCtrl>.Instance.GetKeyCount();
        _CurKeyCountText.gameObject.SetActive(_CurKeyCount > 0);
        // With at least one key, the button offers spending one; with none, it falls back to the
        // ad style.
        if (_CurKeyCount > 0) {
            _CurKeyCountText.SetMessage($"[{EmojiID.Key}] -1");
            _AdButtonStyle.Display(Pop_Riddle_Hint_ADButtonStyle.Key);
        } else {
            _AdButtonStyle.Display(Pop_Riddle_Hint_ADButtonStyle.AD);
        }
    }

    void ReEnterCheck() {
        // Runs after UpdateNormalHint, so a hint already paid for on this step replaces the pay
        // prompt again without a new charge.
        _AlreadyGetTextHint = Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState.CurStep.HasPayHint;
        if (_AlreadyGetTextHint) {
            ShowHint();
        }
    }

    void OnClickNormalHint() {
        if (_AlreadyGetTextHint) {
            return;
        }

        // AppendHp receives a negative amount. A false result closes this popup and opens the HP
        // ad popup labelled with this source.
        if (Singleton<PlayerDataCtrl>.Instance.AppendHp(-1 * Singleton<LocalConfigsCtrl>.Instance._GameConfig.Pay_Hint)) {
            ShowHint();

       

            EventCentre.Broadcast<PayHintArgs>(GameEventType.PayHint, new PayHintArgs() { leveID = Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData.ID.ToString(), step = Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState.PlayProgress.ToString() });
        } else {
            Close();
            UIRoot.Instance.ShowMessageCenter("体力不足 无法看提示");
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AwardByAds_HP>(PopWindowName.Pop_AwardByAds_HP)._ShopOpenInfo = new Pop_AwardByAds_HP.PopShopHpInfo("解密提示");
        }
    }

    void OnClickAdHint() {
        // A marker already paid for is shown again at no cost.
        if (_AlreadyPayAdsHint) {
            Close();
            ShowMarker();
            return;
        }

        // A key is tried first; a rewarded ad is played only when ReleaseKey fails.
        if(Singleton<PlayerDataCtrl>.Instance.ReleaseKey(1, true)) {
            EventCentre.Broadcast<OnUseKeyForHintArgs>(GameEventType.OnUseKeyForHint, new OnUseKeyForHintArgs(
                Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData.ID.ToString(),
                Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState.PlayProgress.ToString()));
            _AlreadyPayAdsHint = true;
            ShowMarker();
            Close();
        } else {
            GetHintViaAds();
        }
    }

    void GetHintViaAds() {
        // Setting the flag, closing, showing the marker and broadcasting the event all happen only
        // in the ad's completion callback.
        Singleton<AdPlayManager>.Instance.PlayReward(() => {
            _AlreadyPayAdsHint = true;
            Close();
            ShowMarker();
            EventCentre.Broadcast<OnGetADHintArgs>(GameEventType.OnGetADHint, new OnGetADHintArgs() { LevelID = Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData.ID, Progress = Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState.PlayProgress });
        },new PlayRewardArgs() { _EventValueID_Format = ("GA.1001.EventValue.1010") });
    }

    void ShowMarker() {
        MonoSingleton<GameViewManager>.Instance.GetWindow<GameView_Riddle>(GameViewName.GameView_Riddle).ShowMarkerRight();
    }

    void ShowHint() {
        // Also sets the flag, so further normal-hint presses return early.
        _NormalHintShowOrigin.gameObject.SetActive(false);
        _NormalHintText.gameObject.SetActive(true);
        _AlreadyGetTextHint = true;
    }
}

/// <summary>
/// Style keys for the marker button group: Free after payment, AD when there are no keys, Key when
/// there are keys.
/// </summary>
public enum Pop_Riddle_Hint_ADButtonStyle {
    Free,
    AD,
    Key
}
