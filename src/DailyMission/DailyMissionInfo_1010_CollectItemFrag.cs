/*
 * Advances daily mission 1010 when a fragment of a collectable item is added, gated on the
 * TeacherOfficeCtrl function being unlocked.
 */
using ItemSystem;
using Teacher.Office;
using Excavate;

namespace DailyMission {
    /// <summary>
    /// 1010 收藏品碎片（获得）
    /// </summary>
    public class DailyMissionInfo_1010_CollectItemFrag : BaseDailyMissionInfo {
        public override int GetMissionConfigID {
            get {
                return 1010;
            }
        }

        public override bool IsConditionToActive {
            get {
                return Singleton<TeacherOfficeCtrl>.Instance.IsFuncUnlocked();
            }
        }

        protected override void InitInfo() {
            EventCentre.AddListener<OnAddItemFragArgs>(GameEventType.OnAddItemFrag, (x) => {
                ExcavateItemsConig config = Singleton<CollectableItemsCtrl>.Instance.FindConfig(x._ItemID);

                // Fragment IDs with no config (null), or whose config has IsCollectAble false, are
                // ignored, so only collectable fragments add progress.
                if (config != null && config.IsCollectAble) //找到了且为可收藏品类型
                {
                    AdProgress();
                }
            });
        }
    }
}
