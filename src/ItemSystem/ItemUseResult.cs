/*
 * Outcomes an item use can report, from Suc to ReleaseFail.
 */
namespace ItemSystem
{
    public enum ItemUseResult
    {
        Suc,
        Fail,
        NullData,
        LackForUse,
        ReleaseFail,
    }
}
