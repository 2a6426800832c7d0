/*
 * Advances daily mission 1013 on each OnTeacherLevelUp event, showing the mission only while its
 * activation rule holds.
 */
using Teacher;
using Teacher.Office;

namespace DailyMission
{
    /// <summary>
    /// 1013 升级老师（完成任务）
    /// </summary>
    public class DailyMissionInfo_1013_LevelUpTeacher : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID
        {
            get
            {
                return 1013;
            }
        }

        public override bool IsConditionToActive
        {
            get
            {
                // Both conditions must hold: the office function is unlocked and HasSbLevelNotFull
                // is true. When the first fails, the second is not evaluated.
                if (Singleton<TeacherOfficeCtrl>.Instance.IsFuncUnlocked() && Singleton<TeacherCharacterCtrl>.Instance.HasSbLevelNotFull())
                {
                    return true;
                }

                return false;
            }
        }

        protected override void InitInfo()
        {
            EventCentre.AddListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, (x) =>{
                AdProgress();
            });
        }
    }
}
