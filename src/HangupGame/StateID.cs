namespace HangupGame
{
    /// <summary>
    /// States of a student's state machine.
    /// </summary>
    public enum StateID
    {
        Classmate_Normal,
        Classmate_Fast,
        Classmate_Sleep,
    }
}
