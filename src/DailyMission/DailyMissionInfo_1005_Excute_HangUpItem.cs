/*
 * Ties daily mission 1005 to item level-up events and shows the mission only while some ability
 * config still has room to level.
 */
using HangupGame;

namespace DailyMission
{
    /// <summary>
    /// 1005 强化装备-旧
    /// </summary>
    public class DailyMissionInfo_1005_Excute_HangUpItem : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID
        {
            get
            {
                return 1005;
            }
        }

        public override bool IsConditionToActive
        {
            get
            {
                // The mission activates at the first config whose CanLevelUpToLimit succeeds with
                // an out value of at least 5. An out value of 4 keeps the search going, and no
                // match returns false.
                int lvGap = 5;

                int temp;
                foreach (var one in Singleton<ClassroomAbilityCtrl>.Instance.GetAbilityConfigs())
                {
                    if (Singleton<ClassroomAbilityCtrl>.Instance.CanLevelUpToLimit(one,out temp))
                    {
                        //如果找到了某个装备有足够的提升空间,就显示
                        if (temp>=lvGap)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Adapts the typed level-up event to the parameterless AdProgress; the args are ignored.
        /// </summary>
        public void AdProgress(OnItemLvUpArgs args)
        {
            AdProgress();
        }

        protected override void InitInfo()
        {
            EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, AdProgress);
        }
    }
}
