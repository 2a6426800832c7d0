/*
 * Daily mission 1002, whose progress rises by one each time the final test popup reports
 * completion.
 */
namespace DailyMission
{
    /// <summary>
    /// 完成终极考验
    /// </summary>
    public class DailyMissionInfo_1002_Excute_FinalTest : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1002;

        protected override void InitInfo()
        {
            EventCentre.AddListener<PopFinalTestCompleteArgs>(GameEventType.PopFinalTestComplete, x =>
            {
                AdProgress();
            });
        }
    }
}
