// Stand-in helper (not Unity API): text a component shows, printed by EngineLoop.Show.
namespace UnityEngine
{
    public interface IShowText
    {
        string text { get; }
    }
}
