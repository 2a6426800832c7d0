/*
 * Gates the teacher office on a riddle level: the office counts as unlocked once that level's
 * saved state shows at least one clear, and a localized message is shown when entry is refused.
 */
namespace Teacher.Office
{
    public class TeacherOfficeCtrl : BaseCtrl<TeacherOfficeCtrl>, IFuncionLock
    {
        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
        }

        public int UnlockOfficeNeedClearLv()
        {
            return 12;
        }

        public int UnlockOfficeNeedClearLvID()
        {
            // Level IDs are offset by 1000, so the required clear level 12 maps to ID 1012 in the
            // riddle state dictionary.
            return 1000 + UnlockOfficeNeedClearLv();
        }

        public bool IsFuncUnlocked()
        {
            RiddleLevelState state = ExtendMethod.TryGetDicValue(Singleton<LocalDataCtrl>
                .Instance._PlayState.PlayRiddleStates.DataDic, UnlockOfficeNeedClearLvID());
            return state != null && state.ClearCount > 0;
        }

        public void ShowCanNotEnterMsg()
        {
            UIRoot.Instance.ShowMessageCenter(
                ExtendMethod.ToLanguage("Msg_TeacherOffice_Entry_FuncIsLocked"));
        }
    }
}
