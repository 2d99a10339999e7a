// Stand-in for the engine's LayerMask: maps the built-in layer names and the project's "Role" layer to numbers.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Role" };

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(s_Names, layerName);
        }
    }
}
