namespace Martian
{
    /// <summary>
    /// 广告结果
    /// </summary>
    public enum ADResult
    {
        /// <summary>
        /// As value 0, None is what an unassigned result holds.
        /// </summary>
        None,
        Success,
        Fail,
    }
}
