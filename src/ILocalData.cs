/// <summary>
/// A save file's data: OnReset sets the values of a new player.
/// </summary>
public interface ILocalData
{
    void OnReset();
}
