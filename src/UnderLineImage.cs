using UnityEngine.UI;

/// <summary>
/// Image drawn as the underline of a text.
/// </summary>
public class UnderLineImage : Image
{
}
