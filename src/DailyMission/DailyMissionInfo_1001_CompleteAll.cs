/*
 * Meta mission whose progress is set to the number of completed missions in today's executing list
 * each time any mission completes.
 */
namespace DailyMission
{
    /// <summary>
    /// 完成所有任务
    /// </summary>
    public class DailyMissionInfo_1001_CompleteAll : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1001;
        public override int _NeedValue
        {
            get
            {
                if (Singleton<DailyMissionCtrl>.Instance._ExcutingDailyMissions == null)
                {
                    return 0;
                }
                // Subtracts one for this mission itself. Example: seven executing missions give a
                // need of six.
                return Singleton<DailyMissionCtrl>.Instance._ExcutingDailyMissions.Count - 1;
            }
        }
        protected override void InitInfo()
        {
            //监听每个任务
            EventCentre.AddListener<OnMissionCompleteArgs>(GameEventType.OnMissionComplete, UpdateProgress);
        }

        void UpdateProgress(OnMissionCompleteArgs args)
        {
            //设置进度为当前控制类的任务中已完成任务数量
            int _CompleteCount = 0;
            // Overwrites progress with a fresh count instead of adding one, so repeated events
            // cannot inflate it.
            foreach (var info in Singleton<DailyMissionCtrl>.Instance._ExcutingDailyMissions)
            {
                if (info._MissionProgress.IsComplete)
                {
                    _CompleteCount++;
                }
            }
            SetProgress(_CompleteCount);
        }
    }
}
