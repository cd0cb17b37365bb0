// Stand-in for UnityEngine.RaycastHit and LayerMask (engine stand-in): what a cast found, and the layer names.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider collider { get; }
        public Vector3 point { get; }
        public Vector3 normal { get; }
        public float distance { get; }
        // The Transform of the Rigidbody hit, or of the collider when it has none.
        public Transform transform { get { if (collider == null) return null; Rigidbody body = collider.Body; return body != null ? body.transform : collider.transform; } }
        // Mesh colliders are cast by their bounds, so no triangle is ever hit (as Unity reports for non-mesh hits).
        public int triangleIndex { get { return -1; } }
        public Vector3 barycentricCoordinate { get { return Vector3.zero; } }
    }

    public struct LayerMask
    {
        static readonly string[] names = Builtin();

        static string[] Builtin()
        {
            var n = new string[32];
            n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
            return n;
        }

        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }

        /// <summary>Host side: names a layer as the project's layer settings would (null or "" unnames it).</summary>
        public static void SetLayerName(int layer, string name) { names[layer] = string.IsNullOrEmpty(name) ? null : name; }
    }
}
