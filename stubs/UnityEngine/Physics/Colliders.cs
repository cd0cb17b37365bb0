// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider and MeshCollider (engine stand-in): shapes in world space for casts and overlaps; no dynamics.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool enabledField = true;

        public bool enabled { get { return enabledField; } set { enabledField = value; } }
        public bool isTrigger { get; set; }

        // Unity: an empty box when the collider is disabled or its object inactive.
        public Bounds bounds { get { return Live ? WorldBounds() : new Bounds(Vector3.zero, Vector3.zero); } }

        internal bool Live { get { return !destroyed && enabledField && HasShape && gameObject.activeInHierarchy && !gameObject.IsAsset; } }
        internal Rigidbody Body { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        internal virtual bool HasShape { get { return false; } }
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
        // The point of the shape nearest p (p itself when inside).
        internal virtual Vector3 Closest(Vector3 p) { return transform.position; }
        // Where a ray (unit direction) starting outside the shape enters it.
        internal virtual bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 normal) { t = 0f; normal = Vector3.zero; return false; }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
        internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z))); }

        internal static Bounds BoxBounds(Vector3 c, Quaternion rot, Vector3 half)
        {
            Vector3 e = Abs(rot * new Vector3(half.x, 0f, 0f)) + Abs(rot * new Vector3(0f, half.y, 0f)) + Abs(rot * new Vector3(0f, 0f, half.z));
            return new Bounds(c, e * 2f);
        }

        internal static Vector3 BoxClosest(Vector3 c, Quaternion rot, Vector3 half, Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rot) * (p - c);
            l = new Vector3(Mathf.Clamp(l.x, -half.x, half.x), Mathf.Clamp(l.y, -half.y, half.y), Mathf.Clamp(l.z, -half.z, half.z));
            return c + rot * l;
        }

        // Slab test in the box's own frame; a ray starting inside does not hit.
        internal static bool BoxCast(Vector3 c, Quaternion rot, Vector3 half, Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            Quaternion inv = Quaternion.Inverse(rot);
            Vector3 lo = inv * (o - c), ld = inv * d;
            t = 0f; normal = Vector3.zero;
            if (Mathf.Abs(lo.x) <= half.x && Mathf.Abs(lo.y) <= half.y && Mathf.Abs(lo.z) <= half.z) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ld[i]) < 1e-9f)
                {
                    if (Mathf.Abs(lo[i]) > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - lo[i]) / ld[i], t2 = (half[i] - lo[i]) / ld[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
            }
            if (axis < 0 || tmin > tmax || tmin < 0f) return false;
            Vector3 n = Vector3.zero;
            n[axis] = ld[axis] > 0f ? -1f : 1f;
            t = tmin;
            normal = rot * n;
            return true;
        }

        internal static bool SphereCast(Vector3 c, float r, Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            t = 0f; normal = Vector3.zero;
            Vector3 m = o - c;
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0f) return false;
            float b = Vector3.Dot(m, d), disc = b * b - cc;
            if (b > 0f || disc < 0f) return false;
            t = -b - Mathf.Sqrt(disc);
            normal = (o + d * t - c).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        Vector3 Center { get { return transform.TransformPoint(center); } }
        Vector3 Half { get { return Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f; } }

        internal override bool HasShape { get { return true; } }
        internal override Bounds WorldBounds() { return BoxBounds(Center, transform.rotation, Half); }
        internal override Vector3 Closest(Vector3 p) { return BoxClosest(Center, transform.rotation, Half, p); }
        internal override bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 normal) { return BoxCast(Center, transform.rotation, Half, o, d, out t, out normal); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal Vector3 Center { get { return transform.TransformPoint(center); } }
        internal float Radius { get { return radius * MaxAbs(transform.lossyScale); } }

        internal override bool HasShape { get { return true; } }
        internal override Bounds WorldBounds() { return new Bounds(Center, Vector3.one * (2f * Radius)); }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = Center, v = p - c;
            float r = Radius;
            return v.sqrMagnitude <= r * r ? p : c + v.normalized * r;
        }

        internal override bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 normal) { return SphereCast(Center, Radius, o, d, out t, out normal); }

        internal bool Touches(Collider other)
        {
            Vector3 c = Center;
            float r = Radius;
            return (other.Closest(c) - c).sqrMagnitude <= r * r;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override bool HasShape { get { return sharedMesh != null; } }

        // The mesh's bounds carried through the transform, as an axis-aligned box.
        internal override Bounds WorldBounds()
        {
            Bounds local = sharedMesh.bounds;
            Vector3 lo = local.min, hi = local.max;
            var box = new Bounds(transform.TransformPoint(lo), Vector3.zero);
            for (int i = 1; i < 8; i++)
                box.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
            return box;
        }

        /// <summary>
        /// The nearest point is taken on the mesh's world axis-aligned box. Unity measures against
        /// the mesh itself instead.
        /// </summary>
        internal override Vector3 Closest(Vector3 p) { Bounds b = WorldBounds(); return BoxClosest(b.center, Quaternion.identity, b.extents, p); }

        internal override bool Cast(Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            Bounds b = WorldBounds();
            return BoxCast(b.center, Quaternion.identity, b.extents, o, d, out t, out normal);
        }
    }
}
