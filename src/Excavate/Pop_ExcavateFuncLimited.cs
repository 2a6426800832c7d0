/*
 * Pop opened by ShowCanNotEnterPop while excavation is locked; all its behaviour comes from
 * PopWindowBase.
 */
namespace Excavate
{
    public class Pop_ExcavateFuncLimited : PopWindowBase
    {
    }
}
