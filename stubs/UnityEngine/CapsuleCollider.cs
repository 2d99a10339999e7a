// Stand-in for the engine's CapsuleCollider: holds its shape.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's, a ray cast here never hits this capsule.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        private Vector3 m_Center;
        private float m_Radius = 0.5f;
        private float m_Height = 2f;
        private int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }
    }
}
