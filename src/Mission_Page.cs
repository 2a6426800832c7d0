/*
 * Builds the daily mission list on each Open from DailyMissionCtrl's running missions, sorting
 * them into three groups. The mission with config ID "1001" is rendered on its own in a separate
 * item instead of in the list. Init sets up the renderer and the localized hint once.
 */
using DailyMission;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Mission_Page
{
    public DynamicInfinityListRenderer _MissionList;
    public MissionRectRender _SpMissionItem;
    public Text _Hint;

    public void Init()
    {
        _MissionList.InitRendererList((item, args) => { }, item => { });
        _Hint.text = ExtendMethod.ToLanguage("Mission.1002");
    }

    public void Open()
    {
        OpenMissionPage();
    }

    private void OpenMissionPage()
    {
        List<BaseDailyMissionInfo> uncompleteMissions = new List<BaseDailyMissionInfo>();
        List<BaseDailyMissionInfo> completeMissions = new List<BaseDailyMissionInfo>();
        List<BaseDailyMissionInfo> finishedMissions = new List<BaseDailyMissionInfo>();
        foreach (var item in Singleton<DailyMissionCtrl>.Instance._ExcutingDailyMissions)
        {
            // Skipped here because it is rendered separately through _SpMissionItem below.
            if (item.GetMissionConfigID.ToString() == "1001")
                continue;

            if (item.CheckMissionProgress())
            {
                if (item._MissionProgress.IsComplete)
                {
                    finishedMissions.Add(item);
                }
                else
                {
                    completeMissions.Add(item);
                }
            }
            else
            {
                uncompleteMissions.Add(item);
            }
        }

        // Missions whose progress check passes but are not yet marked complete come first, then
        // ones failing the check, then completed ones.
        var sortedMission = completeMissions.Concat(uncompleteMissions).Concat(finishedMissions).ToList();
        _MissionList.SetDataProvider(sortedMission);

        var specialMission = Singleton<DailyMissionCtrl>.Instance.GetMissionInfo("1001");
        _SpMissionItem.Render(specialMission);
    }
}
