// Stand-in for the engine's ProceduralMaterial: procedural inputs are kept like ordinary material properties.
namespace UnityEngine
{
    public class ProceduralMaterial : Material
    {
        internal ProceduralMaterial()
        {
        }

        public void SetProceduralColor(string inputName, Color value)
        {
            SetColor(inputName, value);
        }

        public void SetProceduralFloat(string inputName, float value)
        {
            SetFloat(inputName, value);
        }

        public void RebuildTextures()
        {
        }
    }
}
