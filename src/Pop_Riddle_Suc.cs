using Newtonsoft.Json;
using Sign;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// 解谜成功页面
/// </summary>
public class Pop_Riddle_Suc : PopWindowBase
{
    public Text popSucText;

    /// <summary>
    /// 打开窗口
    /// </summary>
    public override void Open()
    {
        base.Open();
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
    }
}
