/*
 * Advances daily mission 1014 on each MonthTestDone event; activation is left to the base class,
 * as IsConditionToActive is not overridden.
 */
using Teacher.Office;

namespace DailyMission
{
    /// <summary>
    /// 完成一次月考（完成任务）
    /// </summary>
    public class DailyMissionInfo_1014_MonthTest : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID
        {
            get
            {
                return 1014;
            }
        }

        

        protected override void InitInfo()
        {
            EventCentre.AddListener(GameEventType.MonthTestDone_NoArgs, AdProgress);
        }
    }
}
