/// <summary>
/// Direction of a swipe, for GestureInfo.IsMoveOverThan.
/// </summary>
public enum Direction4
{
    Center,
    Top,
    Bottom,
    Left,
    Right,
}
