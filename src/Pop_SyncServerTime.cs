/*
 * Popup shown while server time is not synced; its relink button closes the popup once TimeHelp
 * reports a sync, otherwise shows a failure message and asks TimeHelp to sync again.
 */
using Newtonsoft.Json;
using Sign;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public class Pop_SyncServerTime : PopWindowBase
{
    public UIButton ReLink;
    private Coroutine _SyncCoroutine;

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);

        ReLink.onClick.AddListener(SyncServerTime);
    }

    public override void Open()
    {
        base.Open();
        // Forces full scale on each open, whatever scale the popup was left at.
        this.transform.localScale = Vector3.one;
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    protected override void OnPauseToggle(bool pause)
    {
        base.OnPauseToggle(pause);
    }

    private void SyncServerTime()
    {
        if (TimeHelp.Instance.IsServerTimeSynced)
        {
            Close();
            return;
        }

        UIRoot.Instance.ShowMessageCenter("连接服务器失败，请稍后重试");
        TimeHelp.Instance.SyncServerTime();
    }
}
