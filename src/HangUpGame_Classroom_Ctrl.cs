/*
 * Decides whether the classroom feature is unlocked by checking that the riddle level named in the
 * game config has been cleared at least once. It also shows a formatted locked message with that
 * level.
 */
using UnityEngine;

/// <summary>
/// 自动奖励控制器
/// </summary>
public class HangUpGame_Classroom_Ctrl : BaseCtrl<HangUpGame_Classroom_Ctrl>
{
    bool _UnlockState;

    protected override void Initialize()
    {
    }
    protected override void OnGameStart()
    {
    }

    public int UnlockFuntion_NeedClearLv()
    {
        return Singleton<LocalConfigsCtrl>.Instance._GameConfig.UnlockFunc_ClassRoom_Level;
    }
    public int UnlockFuntion_NeedClearLvID()
    {
        // Level IDs are the config level plus 1000, so level 12 becomes ID 1012.
        return UnlockFuntion_NeedClearLv() + 1000;
    }
    public void UnlockFunction_ShowLockedMessage()
    {
        UIRoot.Instance.ShowMessageCenter(string.Format("Msg_HangUpGame_Classroom_Locked_Format1".ToLanguage(), UnlockFuntion_NeedClearLv()));
    }

    public bool IsFuncUnlocked()
    {
        // A true result is cached for good, while false is rechecked on every call.
        if (_UnlockState)
        {
            return true;
        }
        var riddlestate = Singleton<LocalDataCtrl>.Instance._PlayState.PlayRiddleStates.DataDic.TryGetDicValue(UnlockFuntion_NeedClearLvID());
        _UnlockState = riddlestate != null && riddlestate.ClearCount > 0;
        return _UnlockState;
    }

    public bool NeedGuide()
    {
        return IsFuncUnlocked();
    }
}
