// Stand-in for UnityEngine.Renderer, MeshRenderer, Material and Shader (engine stand-in): they keep the state the scripts set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, even a name that matches no shader. Unity returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static void WarmupAllShaders() { }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; properties["_Color"] = Color.white; }
        public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; properties = new Dictionary<string, object>(source.properties); name = source.name; }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        T GetValue<T>(string name, T fallback) { return properties.TryGetValue(name, out object v) && v is T t ? t : fallback; }

        /// <summary>A material has the properties that were set on it; _Color is set when it is made.</summary>
        public bool HasProperty(string name) { return properties.ContainsKey(name); }
        public Color GetColor(string name) { return GetValue(name, Color.black); }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public float GetFloat(string name) { return GetValue(name, 0f); }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public Vector4 GetVector(string name) { return GetValue(name, Vector4.zero); }
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
        public Texture GetTexture(string name) { return GetValue<Texture>(name, null); }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public Vector2 GetTextureOffset(string name) { return GetValue(name + "_Offset", Vector2.zero); }
        public void SetTextureOffset(string name, Vector2 value) { properties[name + "_Offset"] = value; }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        [System.NonSerialized] Material[] instances;

        public bool enabled { get; set; } = true;
        public int sortingLayerID { get; set; }

        /// <summary>The box the renderer covers in world space: its local bounds through the transform, else a unit box at the position.</summary>
        public Bounds bounds
        {
            get
            {
                Transform space;
                Bounds local;
                if (!LocalBounds(out local, out space)) return new Bounds(transform.position, Vector3.one);
                Vector3 lo = local.min, hi = local.max;
                var world = new Bounds(space.TransformPoint(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    world.Encapsulate(space.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
                return world;
            }
        }

        internal virtual bool LocalBounds(out Bounds local, out Transform space) { local = default(Bounds); space = transform; return false; }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { shared = new[] { value }; instances = null; }
        }

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { sharedMaterial = value; instances = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (instances == null)
                {
                    if (shared.Length == 0) shared = new[] { new Material(Shader.Find("Standard")) };
                    instances = new Material[shared.Length];
                    for (int i = 0; i < shared.Length; i++) instances[i] = shared[i] == null ? null : new Material(shared[i]);
                    shared = (Material[])instances.Clone();
                }
                return (Material[])instances.Clone();
            }
            set { shared = (Material[])value.Clone(); instances = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override bool LocalBounds(out Bounds local, out Transform space)
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            space = transform;
            local = filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : default(Bounds);
            return filter != null && filter.sharedMesh != null;
        }
    }
}
