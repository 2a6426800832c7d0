namespace SchoolMaster
{
    /// <summary>
    /// Where the school master's figure is: off screen (the start) or placed and patrolling.
    /// </summary>
    public enum SchoolMasterAnim_MoveDirection
    {
        Hide,
        Active,
    }
}
