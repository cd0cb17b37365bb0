// Stand-in for UnityEngine.Mesh (engine stand-in): vertex data, submeshes, normals and bounds; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        // Arrays go in and out as copies, as in Unity, so a copied mesh never shares them.
        Vector3[] vertexArray = new Vector3[0];
        Vector3[] normalArray = new Vector3[0];
        Vector2[] uvArray = new Vector2[0];
        int[][] subMeshes = { new int[0] };

        public Bounds bounds { get; set; }
        public Vector3[] vertices { get { return (Vector3[])vertexArray.Clone(); } set { vertexArray = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])normalArray.Clone(); } set { normalArray = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvArray.Clone(); } set { uvArray = (Vector2[])value.Clone(); } }

        public int subMeshCount
        {
            get { return subMeshes.Length; }
            set
            {
                int[][] resized = subMeshes;
                Array.Resize(ref resized, Math.Max(value, 1));
                for (int i = 0; i < resized.Length; i++) if (resized[i] == null) resized[i] = new int[0];
                subMeshes = resized;
            }
        }

        // All submeshes' triangles in one list; setting it leaves a single submesh and, as Unity documents, recalculates the bounds.
        public int[] triangles
        {
            get { return subMeshes.SelectMany(t => t).ToArray(); }
            set { subMeshes = new[] { (int[])value.Clone() }; RecalculateBounds(); }
        }

        public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }

        public void SetTriangles(int[] triangles, int submesh)
        {
            var copy = (int[][])subMeshes.Clone();
            copy[submesh] = (int[])triangles.Clone();
            subMeshes = copy;
            RecalculateBounds();
        }

        public void RecalculateBounds()
        {
            if (vertexArray.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertexArray[0], Vector3.zero);
            foreach (Vector3 v in vertexArray) b.Encapsulate(v);
            bounds = b;
        }

        // Each vertex gets the normalised sum of the (area-weighted) normals of the triangles that use it.
        public void RecalculateNormals()
        {
            var sums = new Vector3[vertexArray.Length];
            int[] tris = triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = vertexArray[tris[i]], b = vertexArray[tris[i + 1]], c = vertexArray[tris[i + 2]];
                Vector3 n = Vector3.Cross(b - a, c - a);
                sums[tris[i]] += n; sums[tris[i + 1]] += n; sums[tris[i + 2]] += n;
            }
            for (int i = 0; i < sums.Length; i++) sums[i] = sums[i].normalized;
            normalArray = sums;
        }

        public void Optimize() { }
    }
}
