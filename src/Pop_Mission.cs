/*
 * Pop-up hosting the daily mission and achievement sub-pages: Init sets both up, each Open
 * refreshes both lists, and OpenMission or OpenAchieve switches the visible tab through its toggle
 * group.
 */
using UnityEngine;
using UnityEngine.UI;
using DailyMission;

public class Pop_Mission : PopWindowBase
{
    public Mission_Page _SubPageMission;
    public Achieve_Page _SubPageAchieve;
    public UIToggle _MissionToggleTag;
    public UIToggle _AchieveToggleTag;

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _SubPageMission.Init();
        _SubPageAchieve.Init();
    }

    public override void Open()
    {
        base.Open();
        _SubPageMission.Open();
        _SubPageAchieve.Open();
    }

    public void OpenMission()
    {
        _MissionToggleTag.ToggleWithGroup();
    }

    public void OpenAchieve()
    {
        _AchieveToggleTag.ToggleWithGroup();
    }
}
