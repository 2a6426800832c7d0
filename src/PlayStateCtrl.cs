/*
 * Level play state is split between the current riddle, proxied from RiddleCtrl, and the saved
 * unlock records in LocalDataCtrl's PlayState. Unlocking writes the whole PlayState to storage
 * straight away.
 */
using Newtonsoft.Json;

/// <summary>
/// Reads and writes level play state: the current riddle lives on RiddleCtrl and saved
/// progress on LocalDataCtrl.
/// </summary>
public class PlayStateCtrl : BaseCtrl<PlayStateCtrl>
{
    /// <summary>
    /// 持有引用缓存
    /// </summary>
    public RiddleGameData _CurrentRiddleData
    {
        // There is no backing field: reads and writes go straight to RiddleCtrl, so both
        // controllers see the same riddle.
        get => Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData;
        set => Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData = value;
    }

    public PlayState _PlayState => Singleton<LocalDataCtrl>.Instance._PlayState;

    protected override void Initialize()
    {

    }

    protected override void OnGameStart()
    {
    }


    public void LoadLevel(int levelID)
    {
        _CurrentRiddleData = new RiddleGameData(levelID);
    }

    /// <summary>
    /// 检索
    /// </summary>
    /// <param name="levelID"></param>
    /// <returns></returns>
    public bool IsLevelUnlock(int levelID)
    {
        // Level 1001 counts as unlocked whatever the saved state says.
        if (levelID == 1001)
        {
            return true;
        }
        return _PlayState.PlayRiddleStates.Get(levelID).IsUnlock;
    }




    public void UnlockLevel(int levelID)
    {
        _PlayState.PlayRiddleStates.Get(levelID).IsUnlock = true;
        SaveStatus();
    }


    public bool CanPayForLevel()
    {
        // Entry is blocked only with under one heart point and a riddle never played before, so
        // replays pass with zero hearts. Opening the shop with a source string marks it as not
        // opened by the player.
        if (Singleton<PlayerDataCtrl>.Instance.HeartPoint < 1 && Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState.PlayCount == 0)
        {
            UIRoot.Instance.ShowMessageCenter("体力不足 无法进入");
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Shop_HP>(PopWindowName.Pop_Shop_HP)._ShopOpenInfo = new Pop_Shop_HP.PopShopHpInfo("进入解密");
            return false;
        }
        return true;
    }

    public int GetLastUnlockLevelID()
    {
        return _PlayState.PlayRiddleStates.FindLastUnlockID();
    }

    public void SaveStatus()
    {
        LocalDataManager.Save(_PlayState);
    }
}
