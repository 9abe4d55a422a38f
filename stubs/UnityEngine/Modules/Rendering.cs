// Stand-in for the Unity engine (UnityEngine): renderers, materials, textures, meshes, cameras, lights, particles, animator and gizmos; values are kept, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, BGRA32 = 14 }
    public enum TransparencySortMode { Default, Perspective, Orthographic }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled = true;
        public int sortingOrder, sortingLayerID;
        public string sortingLayerName = "Default";
        /// <summary>
        /// Always false, while Unity reports true once any camera renders the object.
        /// </summary>
        public bool isVisible => false;

        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set { var m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; m[0] = value; mats = m; }
        }

        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = (Material[])(value ?? new Material[0]).Clone(); }

        public Material material
        {
            get { if (mats.Length == 0) mats = new Material[1]; Own(); return mats[0]; }
            set => sharedMaterial = value;
        }

        public Material[] materials { get { Own(); return (Material[])mats.Clone(); } set => sharedMaterials = value; }

        void Own()
        {
            if (mats.All(m => m != null && m.owner == this)) return;
            mats = mats.Select(m => m != null && m.owner == this ? m : new Material(m) { owner = this, name = (m != null ? m.name : "Default-Material") + " (Instance)" }).ToArray();
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] pts = new Vector3[0];
        public bool useWorldSpace = true;
        public float startWidth = 1, endWidth = 1;
        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount { get => pts.Length; set => Array.Resize(ref pts, Math.Max(0, value)); }
        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position) => pts[index] = position;
        public Vector3 GetPosition(int index) => pts[index];
        public void SetPositions(Vector3[] positions) => pts = (Vector3[])positions.Clone();
        public int GetPositions(Vector3[] positions) { int n = Math.Min(pts.Length, positions.Length); Array.Copy(pts, positions, n); return n; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5, startWidth = 1, endWidth = 1;
        public void Clear() { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name gives a shader, made and cached on first request. Unity's Shader.Find returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => found.TryGetValue(name, out var s) && s != null ? s : found[name] = new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        internal Renderer owner;
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader;
            name = source.name;
            props = new Dictionary<string, object>(source.props);
        }

        T Get<T>(string key, T def) => props.TryGetValue(key, out var v) && v is T t ? t : def;

        /// <summary>
        /// Always true, while Unity answers false for a property that the material's shader does
        /// not declare.
        /// </summary>
        public bool HasProperty(string propertyName) => true;
        public Color GetColor(string propertyName) => Get(propertyName, Color.white);
        public void SetColor(string propertyName, Color color) => props[propertyName] = color;
        public float GetFloat(string propertyName) => Get(propertyName, 0f);
        public void SetFloat(string propertyName, float value) => props[propertyName] = value;
        public Texture GetTexture(string propertyName) => Get<Texture>(propertyName, null);
        public void SetTexture(string propertyName, Texture texture) => props[propertyName] = texture;
        public Vector2 GetTextureOffset(string propertyName) => Get(propertyName + "#offset", Vector2.zero);
        public void SetTextureOffset(string propertyName, Vector2 offset) => props[propertyName + "#offset"] = offset;
        public Vector2 GetTextureScale(string propertyName) => Get(propertyName + "#scale", Vector2.one);
        public void SetTextureScale(string propertyName, Vector2 scale) => props[propertyName + "#scale"] = scale;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
    }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        Color[] px;
        public TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            px = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) px[y * width + x] = color;
        }

        /// <summary>
        /// Out-of-range coordinates are always clamped to the edge, whatever wrapMode says. Unity
        /// clamps or repeats them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => px[Math.Max(0, Math.Min(height - 1, y)) * width + Math.Max(0, Math.Min(width - 1, x))];
        public Color[] GetPixels() => (Color[])px.Clone();
        public void SetPixels(Color[] colors) => Array.Copy(colors, px, Math.Min(colors.Length, px.Length));

        // Four bytes a pixel, in BGRA order for BGRA32 and RGBA order otherwise.
        public void LoadRawTextureData(IntPtr data, int size)
        {
            var bytes = new byte[size];
            System.Runtime.InteropServices.Marshal.Copy(data, bytes, 0, size);
            bool bgra = format == TextureFormat.BGRA32;
            // Every format except BGRA32 is read as four RGBA bytes, including RGB24 and ARGB32,
            // which Unity lays out as three bytes and as alpha-first respectively.
            for (int i = 0; i + 3 < size && i / 4 < px.Length; i += 4)
                px[i / 4] = new Color(bytes[bgra ? i + 2 : i] / 255f, bytes[i + 1] / 255f, bytes[bgra ? i : i + 2] / 255f, bytes[i + 3] / 255f);
        }
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
    }

    public class Mesh : Object
    {
        List<int[]> subs = new List<int[]> { new int[0] };
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];

        public int subMeshCount
        {
            get => subs.Count;
            set
            {
                while (subs.Count < value) subs.Add(new int[0]);
                if (value >= 1 && value < subs.Count) subs.RemoveRange(value, subs.Count - value);
            }
        }

        public int[] triangles { get => subs.SelectMany(s => s).ToArray(); set => subs = new List<int[]> { value ?? new int[0] }; }

        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh >= subs.Count) subMeshCount = submesh + 1;
            subs[submesh] = triangles ?? new int[0];
        }

        public int[] GetTriangles(int submesh) => (int[])subs[submesh].Clone();

        public void Clear()
        {
            vertices = normals = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            subs = new List<int[]> { new int[0] };
        }

        public void Optimize() { }
        public void RecalculateBounds() { }

        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            var t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 a = vertices[t[i]], u = vertices[t[i + 1]] - a, v = vertices[t[i + 2]] - a;
                var f = new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x);
                for (int k = 0; k < 3; k++) n[t[i + k]] += f;
            }
            normals = n.Select(x => x.normalized).ToArray();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Returns sharedMesh itself, creating it only when it is null. Unity's mesh getter gives
        /// this filter its own copy of a shared mesh, so edits don't reach other users.
        /// </summary>
        public Mesh mesh { get => sharedMesh ?? (sharedMesh = new Mesh()); set => sharedMesh = value; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1;
    }

    public class Camera : Behaviour
    {
        float? aspectSet;
        public bool orthographic = true;
        public float orthographicSize = 5, fieldOfView = 60, depth;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
        public TransparencySortMode transparencySortMode;

        public float aspect { get => aspectSet ?? (float)Screen.width / Screen.height; set => aspectSet = value; }
        public static Camera main
        {
            get
            {
                var all = Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
                // Falls back to any enabled camera when none is tagged MainCamera. Unity returns
                // null in that case.
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            float h = HalfHeight(position.z);
            // Uses only the camera position; any rotation is ignored. Unity maps through the
            // camera's full transform and projection.
            return new Vector3(p.x + (position.x / Screen.width * 2 - 1) * h * aspect, p.y + (position.y / Screen.height * 2 - 1) * h, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = transform.position;
            float z = position.z - p.z, h = HalfHeight(z);
            return new Vector3(((position.x - p.x) / (h * aspect) + 1) / 2 * Screen.width, ((position.y - p.y) / h + 1) / 2 * Screen.height, z);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1, range = 10;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true, loop = true, playOnAwake = true;
        public Color startColor = Color.white;
        public float startSize = 1, startSpeed = 5, startLifetime = 5, emissionRate = 10;
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        /// <summary>
        /// Particles appear only through Emit. Playing never spawns any at emissionRate, and none
        /// expire, while Unity spawns and ages particles each frame while playing.
        /// </summary>
        public void Emit(int count) => particleCount += Math.Max(0, count);
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() => particleCount = 0;
    }

    public class Animator : Behaviour
    {
        static readonly ConditionalWeakTable<Animator, Dictionary<string, object>> parameters = new ConditionalWeakTable<Animator, Dictionary<string, object>>();
        Dictionary<string, object> P => parameters.GetOrCreateValue(this);
        T Get<T>(string name) => P.TryGetValue(name, out var v) && v is T t ? t : default;

        public void SetBool(string name, bool value) => P[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetTrigger(string name) => P[name] = true;
        public void ResetTrigger(string name) => P[name] = false;
        public void SetFloat(string name, float value) => P[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetInteger(string name, int value) => P[name] = value;
        public int GetInteger(string name) => Get<int>(name);
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
