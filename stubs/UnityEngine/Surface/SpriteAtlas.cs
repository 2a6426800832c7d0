// Stand-in for UnityEngine.U2D: the game imports the namespace but uses none of its members.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
    }
}
