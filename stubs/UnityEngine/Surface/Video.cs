// Stand-in for UnityEngine.Video: the game imports the namespace but uses none of its members.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
    }
}
