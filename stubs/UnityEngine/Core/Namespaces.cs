// Stand-in for UnityEngine namespaces that the game imports without taking a type from them.
namespace UnityEngine.Networking
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    internal static class NamespaceMarker
    {
    }
}
