// Stand-in for the engine's RenderTextureFormat (the formats the scripts name).
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        ARGB1555 = 10
    }
}
