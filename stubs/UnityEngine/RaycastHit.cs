// Stand-in for the engine's RaycastHit: what a ray met (see Physics).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector2 textureCoord { get; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
