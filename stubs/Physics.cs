// Stand-in for the Unity engine (UnityEngine), kept plain: sphere and box colliders (boxes stay
// aligned with the world axes), the nearest hit of a ray, and OnTriggerEnter when a trigger starts
// to overlap another collider. Inactive objects are not hit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        /// <summary>
        /// Every collider is centred on its transform, and neither radius nor size follows the
        /// object's scale, unlike Unity, where colliders have their own center offset and scale
        /// with the transform.
        /// </summary>
        internal Vector3 center => transform.position;
        internal virtual Vector3 Closest(Vector3 p) => center;
        internal virtual float? Hit(Vector3 origin, Vector3 direction, out Vector3 normal) { normal = Vector3.zero; return null; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 Closest(Vector3 p) =>
            (p - center).magnitude <= radius ? p : center + (p - center).normalized * radius;

        internal override float? Hit(Vector3 origin, Vector3 direction, out Vector3 normal)
        {
            var oc = origin - center;
            var b = Vector3.Dot(oc, direction);
            var c = Vector3.Dot(oc, oc) - radius * radius;
            var t = -b - (float)Math.Sqrt(Math.Max(0, b * b - c));
            normal = (origin + direction * t - center).normalized;
            return c > 0 && b * b >= c && t >= 0 ? t : null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 Closest(Vector3 p) => new Vector3(
            Math.Clamp(p.x, center.x - size.x / 2, center.x + size.x / 2),
            Math.Clamp(p.y, center.y - size.y / 2, center.y + size.y / 2),
            Math.Clamp(p.z, center.z - size.z / 2, center.z + size.z / 2));

        internal override float? Hit(Vector3 origin, Vector3 direction, out Vector3 normal)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            var axis = 0;
            normal = Vector3.zero;
            for (var i = 0; i < 3; i++)
            {
                var low = center[i] - size[i] / 2;
                var high = center[i] + size[i] / 2;
                if (Math.Abs(direction[i]) < 1e-9f)
                {
                    if (origin[i] < low || origin[i] > high) return null;
                    continue;
                }
                var t1 = (low - origin[i]) / direction[i];
                var t2 = (high - origin[i]) / direction[i];
                if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            var sign = -Math.Sign(direction[axis]);
            normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
            return near <= far && near >= 0 ? near : null;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Transform transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // A ray that starts inside a collider does not hit it, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            var nearest = maxDistance;
            direction = direction.normalized;
            foreach (var c in Loop.Live<Collider>())
                if (c.Hit(origin, direction, out var normal) is float t && t <= nearest)
                {
                    nearest = t;
                    hitInfo = new RaycastHit { point = origin + direction * t, normal = normal, transform = c.transform };
                }
            return hitInfo.transform != null;
        }

        internal static void CheckTriggers()
        {
            var all = Loop.Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < all.Count; i++)
                for (var j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // One trigger in the pair is enough here, with no Rigidbody needed, unlike
                    // Unity, which sends trigger messages only when at least one of the pair has a
                    // Rigidbody.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Send(a, b);
                    Send(b, a);
                }
            // Pairs that stop overlapping just drop out of the set; unlike Unity, no OnTriggerStay
            // or OnTriggerExit is ever sent.
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider s) return (b.Closest(s.center) - s.center).magnitude <= s.radius;
            if (b is SphereCollider) return Overlap(b, a);
            return Enumerable.Range(0, 3).All(i =>
                Math.Abs(a.center[i] - b.center[i]) <= (((BoxCollider)a).size[i] + ((BoxCollider)b).size[i]) / 2);
        }

        static void Send(Collider to, Collider other)
        {
            foreach (var script in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                Loop.Call(script, "OnTriggerEnter", other);
        }
    }
}
