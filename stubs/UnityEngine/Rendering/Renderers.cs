// Stand-in for UnityEngine.MeshFilter, SkinnedMeshRenderer, SpriteRenderer, LineRenderer and TextMesh (engine stand-in): they keep what the scripts set; nothing is drawn.
using System;

namespace UnityEngine
{
    public class MeshFilter : Component
    {
        [NonSerialized] Mesh own;

        public Mesh sharedMesh { get; set; }

        // Like Unity, the first read gives the filter its own copy of a shared mesh (or a new empty one).
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = own = new Mesh();
                else if (!ReferenceEquals(sharedMesh, own))
                {
                    own = (Mesh)Object.Instantiate(sharedMesh);
                    own.name = sharedMesh.name + " Instance";
                    sharedMesh = own;
                }
                return own;
            }
            set { sharedMesh = own = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] boneArray = new Transform[0];

        public Transform rootBone { get; set; }
        public Bounds localBounds { get; set; }
        /// <summary>
        /// Only stored. Bounds here always come from localBounds, while Unity recomputes them from
        /// the skinned pose each frame when this is true.
        /// </summary>
        public bool updateWhenOffscreen { get; set; }
        public Transform[] bones { get { return (Transform[])boneArray.Clone(); } set { boneArray = (Transform[])value.Clone(); } }

        internal override bool LocalBounds(out Bounds local, out Transform space)
        {
            local = localBounds;
            space = rootBone != null ? rootBone : transform;
            return true;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override bool LocalBounds(out Bounds local, out Transform space)
        {
            space = transform;
            local = sprite != null ? sprite.bounds : default(Bounds);
            return sprite != null;
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
        public void SetVertexCount(int count) { positionCount = count; }
        public Vector3 GetPosition(int index) { return positions[index]; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            positions = (Vector3[])positions.Clone();
            positions[index] = position;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public bool richText { get; set; } = true;
    }
}
