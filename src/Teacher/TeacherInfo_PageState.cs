namespace Teacher
{
    /// <summary>
    /// The one state the teacher info popup renders all its sub pages in.
    /// </summary>
    public enum TeacherInfo_PageState
    {
        Basic,
        Locked,
        Lv_0,
        LevelupCD,
        LevelupLimited,
        MaxLv,
    }
}
