/*
 * Shows daily mission 1009 while the ExcavateGameCtrl function is unlocked, and advances it each
 * time the excavate game is entered.
 */
using Excavate;

namespace DailyMission {
    /// <summary>
    /// 1009 挖掘（参与任务）
    /// </summary>
    public class DailyMissionInfo_1009_Excavate : BaseDailyMissionInfo {
        public override int GetMissionConfigID {
            get {
                return 1009;
            }
        }

        public override bool IsConditionToActive {
            get {
                return Singleton<ExcavateGameCtrl>.Instance.IsFuncUnlocked();
            }
        }

        protected override void InitInfo() {
            // Event args are ignored; each entry counts once via AdProgress.
            EventCentre.AddListener<OnEnterExcavateGameArgs>(GameEventType.OnEnterExcavateGame, (x) => {
                AdProgress();
            });
        }
    }
}
