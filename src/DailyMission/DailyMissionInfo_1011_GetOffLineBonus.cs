/*
 * Advances daily mission 1011 once per OnGetOffLineBonus event and ignores the event args.
 * Activation uses the base rule, since IsConditionToActive is not overridden.
 */
namespace DailyMission
{
    /// <summary>
    /// 1011 收取离线收益（完成任务）
    /// </summary>
    public class DailyMissionInfo_1011_GetOffLineBonus : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID
        {
            get
            {
                return 1011;
            }
        }

        protected override void InitInfo()
        {
            EventCentre.AddListener<OnGetOffLineBonusArgs>(GameEventType.OnGetOffLineBonus, (x) =>
           {
                AdProgress();
            });
        }
    }
}
