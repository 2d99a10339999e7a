// Stand-in for the engine's Cloth simulation component: holds its colliders.
namespace UnityEngine
{
    public class Cloth : Component
    {
        private bool m_Enabled = true;
        private CapsuleCollider[] m_CapsuleColliders;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public CapsuleCollider[] capsuleColliders { get { return m_CapsuleColliders; } set { m_CapsuleColliders = value; } }
    }
}
