namespace Teacher.Professional
{
    /// <summary>
    /// One of a TeacherSlot's views; the slot enables them all and gives its data to the one that
    /// matches the teacher's state.
    /// </summary>
    public interface ITeacherSlot
    {
        void OnEnable();
        void OnDisable();
        void SetData(TeacherSlot slot);
    }
}
