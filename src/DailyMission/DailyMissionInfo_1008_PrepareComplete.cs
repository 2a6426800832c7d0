/*
 * Shows daily mission 1008 only once the TeacherOfficeCtrl function is unlocked, and advances it
 * on every OnPrepareComplete event.
 */
using Teacher.Office;

namespace DailyMission
{
    /// <summary>
    /// 1008 课件准备完毕（完成任务）
    /// </summary>
    public class DailyMissionInfo_1008_PrepareComplete : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID
        {
            get
            {
                return 1008;
            }
        }

        public override bool IsConditionToActive
        {
            get
            {
                return Singleton<TeacherOfficeCtrl>.Instance.IsFuncUnlocked();
            }
        }

        protected override void InitInfo()
        {
            //注册事件 课件准备完毕
            EventCentre.AddListener<OnPrepareCompleteArgs>(GameEventType.OnPrepareComplete, (x) =>
            {
                AdProgress();
            });
        }
    }
}
