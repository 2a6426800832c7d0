/// <summary>
/// Reads the player's input each frame into the current gesture for GestureManager.
/// </summary>
public interface IGestureInput
{
    void UpdateTouch(ref GestureInfo gestInfo);
}
