using UnityEngine.UI;

/// <summary>
/// The game's toggle, set from code.
/// </summary>
public class UIToggle : Toggle
{
    /// <summary>
    /// onValueChanged fires only when the value really changes.
    /// </summary>
    public void Toggle(bool isOn)
    {
        this.isOn = isOn;
    }

    /// <summary>
    /// Turns this one on; its group turns the others off.
    /// </summary>
    public void ToggleWithGroup()
    {
        isOn = true;
    }
}
