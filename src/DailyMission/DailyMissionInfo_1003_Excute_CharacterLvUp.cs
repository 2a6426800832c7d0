/*
 * Daily mission 1003 counts character level-ups. It is offered only when the character feature is
 * unlocked and some character can level up.
 */
namespace DailyMission
{
    public class DailyMissionInfo_1003_Excute_CharacterLvUp : BaseDailyMissionInfo
    {
        public override int GetMissionConfigID => 1003;

        public override bool IsConditionToActive
        {
            get
            {
                if (Singleton<Character.CharacterCtrl>.Instance.IsFuncUnlocked() && Singleton<Character.CharacterCtrl>.Instance.HasSbLevelCanUp())
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Overload matching the event signature; it ignores the arguments and adds one to
        /// progress.
        /// </summary>
        public void AdProgress(OnCharacterLevelUpArgs args)
        {
            base.AdProgress();
        }

        protected override void InitInfo()
        {
            EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, AdProgress);
        }
    }
}
