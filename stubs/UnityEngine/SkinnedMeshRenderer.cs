// Stand-in for the engine's SkinnedMeshRenderer: keeps its mesh; blend-shape weights shape nothing here.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        private Mesh m_SharedMesh;

        public Mesh sharedMesh
        {
            get
            {
                if (m_SharedMesh == null)
                {
                    m_SharedMesh = new Mesh();
                }
                return m_SharedMesh;
            }
        }

        public void SetBlendShapeWeight(int index, float value)
        {
        }

        public void BakeMesh(Mesh mesh)
        {
        }
    }
}
