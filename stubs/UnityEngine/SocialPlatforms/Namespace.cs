// Stand-in for the engine's UnityEngine.SocialPlatforms namespace: the scripts import it but use none of its
// types. A namespace without a type is not seen from another assembly, so it holds an internal marker.
namespace UnityEngine.SocialPlatforms
{
    internal static class NamespaceMarker
    {
    }
}
