// Part of the engine stand-in's physics queries (Physics): a ray tested against the box and sphere colliders
// of the active objects, each in its object's space (so position, rotation and scale count). Mesh and
// capsule colliders hold no shape here and are never hit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, a ray that starts inside a box or sphere still hits it here: the box at
    /// distance 0, the sphere where the ray leaves it.
    /// </summary>
    internal static class ColliderRaycast
    {
        /// <summary>Every collider the ray meets within maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            List<KeyValuePair<float, RaycastHit>> found = new List<KeyValuePair<float, RaycastHit>>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                float distance;
                if (collider.enabled && Hit(collider, ray, out distance) && distance <= maxDistance)
                {
                    // Only the collider and the point are set on the hit here, where Unity also
                    // gives the surface normal.
                    RaycastHit hit = new RaycastHit();
                    hit.collider = collider;
                    hit.point = ray.GetPoint(distance);
                    found.Add(new KeyValuePair<float, RaycastHit>(distance, hit));
                }
            }
            // Unity's RaycastAll gives its hits in no set order, while this stub sorts them by
            // distance.
            found.Sort((a, b) => a.Key.CompareTo(b.Key));
            return found.ConvertAll(pair => pair.Value).ToArray();
        }

        private static bool Hit(Collider collider, Ray ray, out float distance)
        {
            distance = 0f;
            Transform t = collider.transform;
            Vector3 origin = t.InverseTransformPoint(ray.origin);
            Vector3 direction = t.InverseTransformPoint(ray.origin + ray.direction) - origin;
            float scale = direction.magnitude;
            if (scale < 1e-12f)
            {
                return false;
            }
            BoxCollider box = collider as BoxCollider;
            if (box != null)
            {
                float[] o = { origin.x, origin.y, origin.z };
                float[] d = { direction.x, direction.y, direction.z };
                float[] c = { box.center.x, box.center.y, box.center.z };
                float[] s = { box.size.x, box.size.y, box.size.z };
                float enter = 0f;
                float exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float min = c[axis] - s[axis] / 2f;
                    float max = c[axis] + s[axis] / 2f;
                    if (Math.Abs(d[axis]) < 1e-12f)
                    {
                        if (o[axis] < min || o[axis] > max)
                        {
                            return false;
                        }
                        continue;
                    }
                    float a = (min - o[axis]) / d[axis];
                    float b = (max - o[axis]) / d[axis];
                    enter = Math.Max(enter, Math.Min(a, b));
                    exit = Math.Min(exit, Math.Max(a, b));
                }
                distance = enter;
                return enter <= exit;
            }
            SphereCollider sphere = collider as SphereCollider;
            if (sphere != null)
            {
                // In the object's space the ray advances 'scale' units per world unit.
                Vector3 unit = direction / scale;
                // Unlike Unity, the sphere's center offset is not used: the sphere always sits on
                // its object's origin.
                Vector3 toCenter = -origin;
                float along = toCenter.x * unit.x + toCenter.y * unit.y + toCenter.z * unit.z;
                float miss = toCenter.x * toCenter.x + toCenter.y * toCenter.y + toCenter.z * toCenter.z - along * along;
                float r2 = sphere.radius * sphere.radius;
                if (miss > r2)
                {
                    return false;
                }
                float inside = (float)Math.Sqrt(r2 - miss);
                float near = along - inside >= 0f ? along - inside : along + inside;
                if (near < 0f)
                {
                    return false;
                }
                distance = near / scale;
                return true;
            }
            return false;
        }
    }
}
