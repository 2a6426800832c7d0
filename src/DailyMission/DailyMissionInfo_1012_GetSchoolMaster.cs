/*
 * Drives daily mission 1012. The mission is shown once the TeacherOfficeCtrl function is unlocked,
 * advanced on each SchoolMasterAddTime event, and filled to its need value by a purchase of item
 * 10. It is always complete while the eternal school-master state flag is set.
 */
using SchoolMaster;
using Teacher.Office;

namespace DailyMission
{
    /// <summary>
    /// 1012 日常扫荡（出战）
    /// </summary>
    public class DailyMissionInfo_1012_GetSchoolMaster : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID
        {
            get
            {
                return 1012;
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
            EventCentre.AddListener<SchoolMasterAddTimeArgs>(GameEventType.SchoolMasterAddTime, (x) =>
            {
                AdProgress();
            });
            EventCentre.AddListener<OnIAPPurchaseSucArgs>(GameEventType.OnIAPPurchaseSuc, OnIAPPurchaseSuc);
        }

        void OnIAPPurchaseSuc(OnIAPPurchaseSucArgs args)
        {
            // Only purchase result ID 10 sets progress straight to _NeedValue; other IDs do
            // nothing.
            if (args._ItemResult.ID==10)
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
            // Returns true before consulting the base check, so stored progress does not matter
            // while this flag holds.
            if (Singleton<SchoolMasterCtrl>.Instance._State._IsEternalSchoolMaster)
            {
                return true;
            }

            return base.CheckMissionProgress();
        }

    }
}
