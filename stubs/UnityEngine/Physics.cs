// Stand-in for the engine's 3D physics queries: no physics is simulated; rays meet the box and sphere
// colliders of the active objects (ColliderRaycast).
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            RaycastHit[] hits = ColliderRaycast.RaycastAll(ray, Mathf.Infinity);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return ColliderRaycast.RaycastAll(ray, maxDistance);
        }
    }
}
