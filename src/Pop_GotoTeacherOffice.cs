/*
 * Pop-up whose button closes it, loads the teacher office scene and queues a click hand tip named
 * "TeacherLevelUp" there.
 */
using UnityEngine;
using GuideSystem;
using Utility;

public class Pop_GotoTeacherOffice : PopWindowBase
{
    public UIButton _GoToOffice;
    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _GoToOffice.onClick.AddListener(OnClick);
    }
    void OnClick()
    {
        Close();
        SceneUtility.GotoTeacherOffice();
        string _hintName = "TeacherLevelUp";
        Singleton<HandTipCtrl>.Instance.AddClickTip(new ClickHandTipInfo(_hintName, 2));

    }
}
