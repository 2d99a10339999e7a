// Stand-in for the engine's MeshCollider: holds its mesh.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        private Mesh m_SharedMesh;

        public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
    }
}
