// Stand-in for the engine's Renderer: an on/off switch and its materials (an own copy made on first use).
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials;
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material material
        {
            get { return materials[0]; }
            set { m_Materials = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (m_Materials == null || m_Materials.Length == 0)
                {
                    m_Materials = new[] { new Material() };
                }
                return m_Materials;
            }
            set { m_Materials = value; }
        }
    }
}
