namespace HangupGame
{
    /// <summary>
    /// Edges of a student's state machine; each state maps the ones it accepts to a target state.
    /// </summary>
    public enum Transition
    {
        Classmate_Normal2Fast,
        Classmate_Rand_Normal2Sleep,
        Classmate_FastTimeOut,
        Classmate_SleepInterupt,
    }
}
