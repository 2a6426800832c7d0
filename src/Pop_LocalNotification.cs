/*
 * Notification-permission pop-up: its button opens the system notification settings. When the app
 * resumes, it checks whether notifications were enabled, grants a one-time reward if so, and
 * closes. A PopNotificationCloseArgs instance gathers what happened while the window is open and
 * is broadcast when it closes.
 */
using UnityEngine;
using UnityEngine.UI;
using GameNotification;
using UnityEngine.SceneManagement;

public class Pop_LocalNotification : PopWindowBase
{
    /// <summary>
    /// Replaced with a new instance after each broadcast in OnClose, so every opening starts with
    /// all flags false.
    /// </summary>
    public PopNotificationCloseArgs _Args = new PopNotificationCloseArgs();

    public UIButton _OpenNotification;
    public UIButton _Close;
    public UnityEngine.UI.Text _Intro1;
    public UnityEngine.UI.Text _Intro2;
    public Emoji.EmojiMessage _Bonus;
    public override void Init(PopWindowName Name)
    {
        base.Init(Name);

        _OpenNotification.onClick.AddListener(OnClickOpenNotifi);
        _Close.onClick.AddListener(InitiativeClosePop);
        _Intro1.text = ExtendMethod.ToLanguage("Notification.10000");
        _Intro2.text = ExtendMethod.ToLanguage("Notification.10001");
    }

    public override void Open()
    {
        base.Open();
        Singleton<LocalNotificationCtrl>.Instance.SetAutoPopNotifi();
    }

    protected override void OnClose()
    {
        base.OnClose();
        EventCentre.Broadcast(GameEventType.PopNotificationClose, _Args);
        _Args = new PopNotificationCloseArgs();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribed in OnEnable and removed in OnDisable, so the resume check only runs while the
        // window is active.
        EventCentre.AddListener<OnAppPauseArgs>(GameEventType.OnAppPause, LoseFocuse);
        RefreshBonusTextVisible();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventCentre.RemoveListener<OnAppPauseArgs>(GameEventType.OnAppPause, LoseFocuse);
    }

    private void InitiativeClosePop()
    {
        Close();
        // Close only starts the shrink and OnClose broadcasts when it ends, so this flag is sent.
        _Args.popInitiativeClose = true;
    }

    private void OnClickOpenNotifi()
    {
        Singleton<LocalNotificationCtrl>.Instance.OpenNotification();     // 打开 IOS 系统推送设置界面
        _Args.clickedNotifi = true;
    }

    private void RefreshBonusTextVisible()
    {
        // Once the reward has been claimed the bonus message is cleared, so it is not offered
        // again.
        if (Singleton<LocalNotificationCtrl>.Instance.GetBonusFlag())
        {
            _Bonus.SetMessage(string.Empty);   // 已领取奖励此处将文字隐藏
        }
    }

    private void LoseFocuse(OnAppPauseArgs args)
    {
        // Only the resume event counts, and only after the settings button was pressed; otherwise
        // the window stays open.
        if (!args.isPause)
        {
            if (_Args.clickedNotifi == false)
            {
                return;
            }

            bool notifiIsOpen = Singleton<LocalNotificationCtrl>.Instance.IsOpen();
            bool getBonusFlag = Singleton<LocalNotificationCtrl>.Instance.GetBonusFlag();
            _Args.notifiIsOpen = notifiIsOpen;
            // The reward is given only when notifications are now on and the bonus flag is not yet
            // set; the flag is set first, so a later resume cannot grant it twice.
            if (notifiIsOpen && !getBonusFlag)
            {
                Singleton<LocalNotificationCtrl>.Instance.SetBonusFlag();
                Singleton<PlayerDataCtrl>.Instance.AppendHp(3); // 此值为固定值
                _Args.openNotiAndGetBonus = true;
            }
            // Closes whether or not the reward was granted, so the args are broadcast with the
            // recorded results.
            Close();
        }
    }
}

public class PopNotificationCloseArgs : GameEventArgs
{
    public bool popInitiativeOpen = false;
    public bool popInitiativeClose = false; // 手动关闭 OR 自动关闭
    public bool clickedNotifi = false;      // 是否点击了推送按钮
    public bool notifiIsOpen = false;
    public bool openNotiAndGetBonus = false;    // 成功打开推送并领取了奖励;
}
