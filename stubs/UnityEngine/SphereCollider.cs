// Stand-in for the engine's SphereCollider: holds its radius.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        private float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }
    }
}
