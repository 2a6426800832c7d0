/*
 * Save-failure popup: opening it sets LocalDataManager.RefuseSave to true, and its exit button,
 * wired once in Init, quits the application.
 */
using Newtonsoft.Json;
using Sign;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// 存档失败时弹出的窗口
/// </summary>
public class Pop_SaveError : PopWindowBase
{
    public UIButton _ExitGame;



    /// <summary>
    /// 打开窗口
    /// </summary>
    public override void Open()
    {
        base.Open();

        // Set on every open, before the player can press exit.
        LocalDataManager.RefuseSave = true;
    }

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);

        _ExitGame.onClick.AddListener(() =>
        {
            Application.Quit();
        });
    }
}
