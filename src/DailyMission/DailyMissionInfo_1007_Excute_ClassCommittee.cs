/*
 * Advances daily mission 1007 on each OnAddCmTimeFromPop event and fills it at once after a
 * purchase of item 9. It reports the mission done while the player's eternal class-committee flag
 * is set.
 */
namespace DailyMission
{
    /// <summary>
    /// 1007 班委候选（出战）
    /// </summary>
    public class DailyMissionInfo_1007_Excute_ClassCommittee : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID
        {
            get
            {
                return 1007;
            }
        }

        protected override void InitInfo()
        {
            EventCentre.AddListener(GameEventType.OnAddCmTimeFromPop_NoArgs, AdProgress);
            EventCentre.AddListener<OnIAPPurchaseSucArgs>(GameEventType.OnIAPPurchaseSuc, OnIAPPurchaseSuc);
        }

        void OnIAPPurchaseSuc(OnIAPPurchaseSucArgs args)
        {
            // Only purchase result ID 9 counts; other purchases leave progress alone.
            if (args._ItemResult.ID == 9)
            {
                SetProgress(_NeedValue);
            }
        }

        /// <summary>
        /// 检测当前任务是否已经完成（专门给任务中提供的一个检测扩展接口）
        /// </summary>
        /// <returns></returns>
        public override bool CheckMissionProgress()
        {
            // The flag short-circuits the base check, so the mission reads as complete regardless
            // of stored progress.
            if (Singleton<LocalDataCtrl>.Instance._PlayerData._IsClassCommitteeEternal)
            {
                return true;
            }

            return base.CheckMissionProgress();
        }

    }
}
