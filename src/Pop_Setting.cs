/*
 * Settings popup that toggles sound, returns to the level map, and opens the rating or more-games
 * links. Init wires the audio and back-to-map buttons once, while the rate and more-games
 * listeners are added in OnEnable and removed in OnDisable so they are never doubled. Each Open
 * refreshes the sound icon, decides whether the back-to-map entry shows, and resets a click
 * counter that can reveal the Reporter debug overlay.
 */
using Newtonsoft.Json;
using Sign;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// 按下设置按钮弹出的窗口
/// </summary>
public class Pop_Setting : PopWindowBase
{



    public UIButton BtnRateUs;
    public UIButton BtnBackMap;
    public UIButton BtnMoreGame;
    public UIButton BtnToggleAudio;
    public Transform _backToMap;
    /// <summary>
    /// 个数多了 开启这个东西
    /// </summary>
    private int _ClickTimes;



    /// <summary>
    /// 窗口初始化
    /// </summary>
    public override void Init(PopWindowName Name)
    {
        base.Init(Name);

        BtnToggleAudio.onClick.AddListener(ToggleAudio);
        BtnBackMap.onClick.AddListener(BackToMap);
    }

    public override void Open()
    {
        base.Open();

        // The back-to-map entry is hidden while Window_ChooseLevel is already open.
        CheckBackMapButtonEnable();
        onCloseDoOnce.AddListener(Singleton<LocalDataCtrl>.Instance.SaveSettings);
        UpdateSettings();

        // The counter restarts at each open, so the ten audio toggles that unlock the Reporter
        // must happen within one showing.
        _ClickTimes = 0;
    }


    protected override void OnClose()
    {
        base.OnClose();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        BtnRateUs.onClick.AddListener(RateUs);
        BtnMoreGame.onClick.AddListener(MoreGame);
        if (ChannelString.GetChannelID() == ChannelType.YouLiangHui)
        {
            BtnMoreGame.gameObject.SetActive(false);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        BtnRateUs.onClick.RemoveListener(RateUs);
        BtnMoreGame.onClick.RemoveListener(MoreGame);
    }

    private void UpdateSettings()
    {
        DisplayChildSwitchTool displayer = BtnToggleAudio.GetComponentInChildren<DisplayChildSwitchTool>();
        if (displayer)
        {
            // Child index 1 is shown when sound is on, index 0 when it is off.
            displayer.Display(SoundManager.IsOpenSound ? 1 : 0);
        }
        else
        {
            // A missing DisplayChildSwitchTool under the audio button throws rather than leaving
            // the icon stale.
            throw new Exception("Not find sound icon in setting pop");
        }
    }

    private void CheckBackMapButtonEnable()
    {
        Window_ChooseLevel window = WindowManager.Instance.GetWindow<Window_ChooseLevel>(WindowName.Window_ChooseLevel);
        bool checkFlag = (window != null) && window.IsOpen;

        _backToMap.gameObject.SetActive(!checkFlag);
    }

    private void BackToMap()
    {
        Window_ChooseLevel window = WindowManager.Instance.GetWindow<Window_ChooseLevel>(WindowName.Window_ChooseLevel);
        // If the map window is already open, this popup just closes instead of reloading the
        // scene.
        if ((window != null) && window.IsOpen)
        {
            CloseImmediate();
            return;
        }

        Utility.SceneUtility.GotoChooseLevel(null);
    }

    private void ToggleAudio()
    {
        TriggerReporter();

        SoundManager.IsOpenSound = !SoundManager.IsOpenSound;
        UpdateSettings();
    }

    private void RateUs()
    {
        TryOpenReporter();

        PopWindowManager.Instance.OpenWindow<Pop_RateUs>(PopWindowName.Pop_RateUs);
        Close();
    }
    private void MoreGame()
    {
        TryOpenReporter();

        UrlHelper.OpenURL(LinkType.MoreGame);
        Close();
    }



    private void TriggerReporter()
    {
        _ClickTimes++;
    }

    private void TryOpenReporter()
    {
        // Only an exact count of 10 triggers: toggle audio ten times, then press Rate Us or More
        // Games, and the Reporter is shown and the counter resets; an eleventh toggle first means
        // no trigger until the next Open.
        if (_ClickTimes == 10)
        {
            _ClickTimes = 0;
            ShowReporter();
        }
    }

    private void ShowReporter()
    {
        Reporter reporter = GameObject.FindObjectOfType<Reporter>();
        if (reporter == null)
        {
            Debug.LogError("Can not find reporter");
            return;
        }

        reporter.doShow();
    }
}
