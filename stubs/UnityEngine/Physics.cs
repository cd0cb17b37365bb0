// Stand-in for UnityEngine.Physics (engine stand-in): casts against colliders, and the trigger and collision
// messages sent once a step. No dynamics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        // The overlapping pairs of the last step: (lower instance id, higher, trigger pair).
        static HashSet<(Collider, Collider, bool)> touching = new HashSet<(Collider, Collider, bool)>();

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray, out RaycastHit _, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit hit in Cast(ray.origin, ray.direction, maxDistance, layerMask))
                if (!found || hit.distance < hitInfo.distance) { hitInfo = hit; found = true; }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            return direction.sqrMagnitude > 0f && Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, maxDistance, layerMask).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).Where(c => (c.Closest(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }

        // Enabled colliders with a shape on active live objects whose layer is in the mask.
        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
                foreach (Component c in go.components.ToList())
                    if (c is Collider col && col.Live) yield return col;
            }
        }

        static IEnumerable<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            if (direction.sqrMagnitude <= 0f) yield break;
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
                if (c.Cast(origin, d, out float t, out Vector3 normal) && t <= maxDistance)
                    yield return new RaycastHit(c, origin + d * t, normal, t);
        }

        static bool Overlap(Collider a, Bounds ba, Collider b, Bounds bb)
        {
            if (!ba.Intersects(bb)) return false;
            if (a is SphereCollider sa) return sa.Touches(b);
            if (b is SphereCollider sb) return sb.Touches(a);
            // Two non-sphere colliders count as touching as soon as their world axis-aligned boxes
            // meet. A rotated box can therefore touch another here where Unity's exact shape test
            // would find a gap between them.
            return true;
        }

        internal static void Step()
        {
            List<Collider> all = Colliders(AllLayers).ToList();
            var bounds = all.Select(c => c.WorldBounds()).ToList();
            var bodies = all.Select(c => c.Body).ToList();
            var now = new HashSet<(Collider, Collider, bool)>();
            var messages = new List<(Collider, Collider, bool, string)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    // Never reported: colliders of one body, two static colliders of one object tree, two static solids.
                    if (ra != null || rb != null ? ra == rb : (!trigger || a.transform.root == b.transform.root)) continue;
                    if (!Overlap(a, bounds[i], b, bounds[j])) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) { Collider s = a; a = b; b = s; }
                    var key = (a, b, trigger);
                    now.Add(key);
                    messages.Add((a, b, trigger, touching.Contains(key) ? "Stay" : "Enter"));
                }
            }
            foreach (var key in touching)
                if (!now.Contains(key)) messages.Add((key.Item1, key.Item2, key.Item3, "Exit"));
            touching = now;
            foreach (var (a, b, trigger, phase) in messages)
            {
                string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
                Deliver(a, message, trigger ? (object)b : new Collision(b));
                Deliver(b, message, trigger ? (object)a : new Collision(a));
            }
        }

        // To the collider's object and to the object of the Rigidbody it belongs to; disabled behaviours get it too,
        // and a handler that returns an IEnumerator runs as a coroutine, as in the engine.
        static void Deliver(Collider to, string message, object arg)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            Rigidbody body = to.Body;
            EngineHost.Send(to.gameObject, message, arg);
            if (body != null && body.gameObject != to.gameObject) EngineHost.Send(body.gameObject, message, arg);
        }
    }
}
