namespace HangupGame
{
    /// <summary>
    /// The look of a classroom seat: visibility, style, books on the desk and the wake-up effect.
    /// </summary>
    public interface IStudentNodeRender
    {
        void ToggleStudentVisible(bool visible);
        void SwitchStudentStyle(StudentStyle style);
        void SetBookNumber(int number);
        void PlayWakeUp();
    }
}
