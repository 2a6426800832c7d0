/*
 * Counts each answer-bonus event toward daily mission 1004 by subscribing the base AdProgress to
 * it when InitInfo runs.
 */
namespace DailyMission
{
    /// <summary>
    /// 1004 日常答题
    /// </summary>
    public class DailyMissionInfo_1004_Excute_Answer : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID
        {
            get
            {
                return 1004;
            }
        }

        protected override void InitInfo()
        {
            EventCentre.AddListener(GameEventType.OnGetAnswerBonus_NoArgs, AdProgress);
        }
    }
}
