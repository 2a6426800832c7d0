/// <summary>
/// State of a Pop_TimeMachine button: CD, the default, or Active.
/// </summary>
public enum Pop_TimeMachine_ButtonState
{
    CD,
    Active,
}
