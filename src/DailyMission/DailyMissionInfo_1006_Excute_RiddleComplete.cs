/*
 * Daily mission 1006 adds one progress per first-time riddle completion and is offered only while
 * riddle levels are not fully cleared.
 */
namespace DailyMission
{
    public class DailyMissionInfo_1006_Excute_RiddleComplete : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1006;

        public override bool IsConditionToActive
        {
            get
            {
                return !Singleton<GameView.RiddleCtrl>.Instance.IsFullClearnLevel();
            }
        }

        protected override void InitInfo()
        {
            EventCentre.AddListener(GameEventType.OnFirstCompleteRiddleGame_NoArgs, AdProgress);
        }
    }

}
