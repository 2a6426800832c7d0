/// <summary>
/// A feature that stays locked until the player has progressed far enough.
/// </summary>
public interface IFuncionLock
{
    bool IsFuncUnlocked();
    void ShowCanNotEnterMsg();
}
