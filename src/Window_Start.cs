/*
 * Title screen. Open shows the privacy prompt, enables the click area and, just after the enter
 * animation, swaps to a looping standby animation with a fading click hint. A click before standby
 * only jumps to standby. Once in standby, a click goes through load-error, asset-bundle and
 * server-time checks in that order before a transition opens the level chooser.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class Window_Start : WindowBase
{
    public Animator _enterAnimator;
    public Animator _standby;
    public Text clickToStart;
    public Button clickStartRange;
    bool isStandby;
    bool checkedLoadError;
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        clickStartRange.onClick.AddListener(OnClick);
        // Stays disabled until Open enables it.
        clickStartRange.enabled = false;
    }

    public override void Open()
    {
        base.Open();

        GameManager.Instance.ShowPrivacy();
        ToggleClickEnable(true);
        // Length of the state playing on layer 0 when Open runs. The extra 0.3 seconds lets that
        // animation finish before standby replaces it.
        float duration = _enterAnimator.GetCurrentAnimatorStateInfo(0).length;
        MonoSingleton<TimerManager>.Instance.AddTimer("anim toggle", duration + 0.3f, () => { ShowStandby(); });

        SoundManager.Instance.PlayBGM(SoundName.bgm_start);
    }

    public override void Close()
    {
        base.Close();
    }

    void ShowStandby()
    {
        isStandby = true;
        _enterAnimator.gameObject.SetActive(false);
        _standby.gameObject.SetActive(true);
        ToggleClickNotice(true);
    }

    void ToggleClickEnable(bool isEnable)
    {
        clickStartRange.enabled = isEnable;
        clickToStart.enabled = isEnable;
    }

    void ToggleClickNotice(bool isEnable)
    {
        if (isEnable)
        {
            clickToStart.color = new Color(1, 1, 1, 0);
            // Fades the hint from clear to opaque over 1.5 seconds, forever back and forth, until
            // DOKill stops it.
            clickToStart.DOColor(new Color(1, 1, 1, 1), 1.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            clickToStart.DOKill();
        }
    }

    void OnClick()
    {
        if (false == isStandby)
        {
            ShowStandby();
            return;
        }

        // The load-error popup is shown on each click until it has been closed once; its close
        // callback sets checkedLoadError, so later clicks go on past this check.
        if (false == checkedLoadError && LocalDataManager._LoadError)
        {
            var openWindow = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_LoadError>(PopWindowName.Pop_LoadError);
            openWindow.onCloseDoOnce.AddListener(() =>
            {
                checkedLoadError = true;
            });
            return;
        }
        // Clicks are ignored without feedback while asset bundles are loading.
        if (MonoSingleton<AssetBundleManager>.Instance.IsLoadAseetBundle)
        {
            return;
        }
        if (false == TimeHelp.Instance.IsServerTimeSynced)
        {
            // Each click during an unsynced server time only opens the sync popup; the game does
            // not start.
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_SyncServerTime>(PopWindowName.Pop_SyncServerTime);
            return;
        }

        StartGame();
    }

    void StartGame()
    {
        UIRoot.Instance.ShowTransition(() =>
        {
            WindowManager.Instance.OpenWindow<Window_ChooseLevel>(WindowName.Window_ChooseLevel);
            // Runs inside the transition callback, so the level chooser opens before this window
            // closes.
            WindowManager.Instance.CloseWindow(WindowName.Window_Start);

            GameManager.Instance._Reporter.numOfCircleToShow = 99999;//if remote data missed,force show report
        });
    }
}
