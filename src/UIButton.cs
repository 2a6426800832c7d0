using UnityEngine.UI;

/// <summary>
/// The game's button; it clicks like the engine's Button.
/// </summary>
public class UIButton : Button
{
}
