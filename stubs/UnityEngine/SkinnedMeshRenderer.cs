// Stand-in for the engine's SkinnedMeshRenderer: keeps its mesh and blend-shape weights.
using System.Collections.Generic;

namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        private readonly Dictionary<int, float> m_BlendShapeWeights = new Dictionary<int, float>();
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
            set { m_SharedMesh = value; }
        }

        public void SetBlendShapeWeight(int index, float value)
        {
            m_BlendShapeWeights[index] = value;
        }

        public void BakeMesh(Mesh mesh)
        {
        }
    }
}
