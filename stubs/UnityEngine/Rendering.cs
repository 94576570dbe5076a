// Stand-in for Unity's rendering classes (Unity engine): nothing is drawn; values are kept. Renderer.isVisible
// follows the main camera's view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Renderers hold materials, sorting and shadow settings as plain values. The material getters
    /// copy each shared material once. Bounds come from a mesh or sprite size taken through the
    /// transform, and isVisible tests those bounds against the main camera. Meshes, textures,
    /// terrain data and materials keep their arrays and property tables in memory, and drawing,
    /// encoding and GPU calls do nothing.
    /// </summary>
    public class Renderer : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        internal override bool IsEnabled { get { return m_Enabled; } }
        Material[] m_Materials = new Material[0];
        [NonSerialized] bool m_Instanced;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value ?? new Material[0]; } }
        /// <summary>The renderer's own copy of its materials (made on first use, as Unity does).</summary>
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; m_Instanced = true; }
        }
        public Material[] materials { get { Instance(); return sharedMaterials; } set { sharedMaterials = value; m_Instanced = true; } }
        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) { name = "Default-Material" } };
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
        }

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool receiveShadows { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public int lightmapIndex { get; set; } = -1;

        public virtual Bounds bounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                Bounds local = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                Vector3 h = local.extents;
                Bounds b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                return b;
            }
        }

        /// <summary>Seen by the main camera: the bounds' centre or a corner inside its view.</summary>
        public bool isVisible
        {
            // Only the main camera counts here. Unity treats a renderer as visible when any
            // camera, the scene view included, renders it.
            get
            {
                if (!m_Enabled || !m_GameObject.activeInHierarchy) return false;
                Camera cam = Camera.main;
                if (cam == null) return false;
                Bounds b = bounds;
                if (cam.Sees(b.center)) return true;
                Vector3 mn = b.min, mx = b.max;
                for (int i = 0; i < 8; i++)
                    if (cam.Sees(new Vector3((i & 1) == 0 ? mn.x : mx.x, (i & 2) == 0 ? mn.y : mx.y, (i & 4) == 0 ? mn.z : mx.z))) return true;
                return false;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public bool updateWhenOffscreen { get; set; }
        /// <summary>
        /// Copies only the shared mesh's vertex array, with no skinning applied. Unity writes the
        /// posed mesh with all its data.
        /// </summary>
        public void BakeMesh(Mesh mesh) { if (sharedMesh != null) mesh.vertices = sharedMesh.vertices; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];
        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int positionCount { get { return m_Positions.Length; } set { Array.Resize(ref m_Positions, Math.Max(0, value)); } }
        public int numPositions { get { return positionCount; } set { positionCount = value; } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public void SetPositions(Vector3[] positions) { m_Positions = (Vector3[])positions.Clone(); }
        public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, m_Positions.Length); Array.Copy(m_Positions, positions, n); return n; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool emitting { get; set; } = true;
        /// <summary>
        /// There are no trail points to remove, so this does nothing. Unity clears the trail.
        /// </summary>
        public void Clear() { }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public override Bounds bounds
        {
            get
            {
                // The box is centred on the transform position, ignoring the sprite's pivot and
                // the rotation. Unity places the bounds by the pivot.
                Vector3 size = sprite != null ? (Vector3)(sprite.rect.size / sprite.pixelsPerUnit) : Vector3.one;
                return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale));
            }
        }
    }

    public class MeshFilter : Component
    {
        [NonSerialized] Mesh m_Instance;
        public Mesh sharedMesh { get; set; }
        public Mesh mesh
        {
            get
            {
                if (m_Instance == null) { m_Instance = sharedMesh != null ? Object.Instantiate(sharedMesh) : new Mesh(); sharedMesh = m_Instance; }
                return m_Instance;
            }
            set { m_Instance = value; sharedMesh = value; }
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public int subMeshCount { get; set; } = 1;
        public int vertexCount { get { return vertices.Length; } }
        Bounds m_Bounds = new Bounds(Vector3.zero, Vector3.one);
        public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }
        /// <summary>
        /// Leaves tangents, uv2 and subMeshCount as they are. Unity's Clear drops all vertex data.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { m_Bounds = new Bounds(); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            m_Bounds = b;
        }
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
        /// <summary>
        /// Unity computes tangents from normals and UVs here. This stub leaves tangents unchanged.
        /// </summary>
        public void RecalculateTangents() { }
        public void MarkDynamic() { }
        public void Optimize() { }
        /// <summary>
        /// Ignores the submesh index and always uses the single triangle array. Unity returns that
        /// submesh's triangles.
        /// </summary>
        public int[] GetTriangles(int submesh) { return triangles; }
        public void SetTriangles(int[] t, int submesh) { triangles = t; }
        public void SetVertices(List<Vector3> v) { vertices = v.ToArray(); }
        public void SetTriangles(List<int> t, int submesh) { triangles = t.ToArray(); }
        /// <summary>
        /// The channel is ignored and uv is always the array replaced. Unity fills the UV set of
        /// that channel.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> u) { uv = u.ToArray(); }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        /// <summary>
        /// Always returns a new shader, even for an unknown name. Unity returns null when no shader
        /// has that name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
            return id;
        }
        /// <summary>
        /// Always true here. Unity's value depends on the hardware.
        /// </summary>
        public bool isSupported { get { return true; } }
        public int renderQueue { get { return 2000; } }
    }

    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public string[] shaderKeywords { get; set; } = new string[0];

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            m_Props = new Dictionary<string, object>(source.m_Props);
            name = source.name;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        T Get<T>(string key, T fallback) { object v; return m_Props.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
        /// <summary>
        /// Answers true for any name. Unity checks whether the shader has the property.
        /// </summary>
        public bool HasProperty(string name) { return true; }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { m_Props[name] = (float)value; }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
        public void SetMatrix(string name, Matrix4x4 value) { m_Props[name] = value; }
        public Matrix4x4 GetMatrix(string name) { return Get(name, Matrix4x4.identity); }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST_offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST_offset", Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { m_Props[name + "_ST_scale"] = value; }
        public Vector2 GetTextureScale(string name) { return Get(name + "_ST_scale", Vector2.one); }
        /// <summary>
        /// Properties set by id are stored under a separate key, so an id and its name do not share
        /// a value as they do in Unity. For example, color never reads
        /// SetColor(PropertyToID("_Color"), c).
        /// </summary>
        public void SetColor(int id, Color value) { SetColor("#" + id, value); }
        public void SetFloat(int id, float value) { SetFloat("#" + id, value); }
        public float GetFloat(int id) { return GetFloat("#" + id); }
        /// <summary>
        /// Keywords are ignored and shaderKeywords is not changed. Unity adds or removes the
        /// keyword.
        /// </summary>
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
        public void CopyPropertiesFromMaterial(Material mat) { m_Props = new Dictionary<string, object>(mat.m_Props); }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; m_Pixels = new Color[width * height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }

        /// <summary>
        /// Coordinates are always clamped to the edge. Unity applies the texture's wrapMode
        /// instead.
        /// </summary>
        public Color GetPixel(int x, int y) { return m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        /// <summary>
        /// Takes the nearest pixel without filtering, so u = 0.5 on a width of 2 reads x = 1. Unity
        /// blends the neighbouring pixels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * width), (int)(v * height)); }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
        public void SetPixels(Color[] colors) { if (colors.Length == m_Pixels.Length) m_Pixels = (Color[])colors.Clone(); }
        public Color32[] GetPixels32() { Color32[] r = new Color32[m_Pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i]; return r; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int w, int h) { width = w; height = h; m_Pixels = new Color[w * h]; return true; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        /// <summary>
        /// Always gives an empty array. Unity returns the encoded image bytes.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
        public byte[] EncodeToJPG() { return new byte[0]; }
        /// <summary>
        /// Only reports whether there is data; size and pixels stay unchanged. Unity decodes the
        /// image into the texture.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(2, 2); t.SetPixels(new[] { Color.white, Color.white, Color.white, Color.white }); return t; } }
        public static Texture2D blackTexture { get { return new Texture2D(2, 2); } }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public bool Create() { return true; }
        public void Release() { }
        public bool IsCreated() { return true; }
        /// <summary>
        /// Each call makes a new texture. Unity reuses pooled ones.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depth) { return new RenderTexture(width, height, depth); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; } = new Rect(0, 0, 100, 100);
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Rect textureRect { get { return rect; } }
        public Bounds bounds { get { return new Bounds(Vector3.zero, rect.size / pixelsPerUnit); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public class TextGenerator
    {
        public int fontSizeUsedForBestFit { get; internal set; }
        public int lineCount { get; internal set; } = 1;
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get { return 14; } }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public float shadowStrength { get; set; } = 1f;
        public LightShadows shadows { get; set; }
        public int cullingMask { get; set; } = -1;
    }

    public class LODGroup : Component
    {
        public bool enabled { get; set; } = true;
        public int lodCount { get { return m_LODs.Length; } }
        LOD[] m_LODs = new LOD[0];
        public LOD[] GetLODs() { return (LOD[])m_LODs.Clone(); }
        public void SetLODs(LOD[] lods) { m_LODs = lods ?? new LOD[0]; }
        public void RecalculateBounds() { }
        /// <summary>
        /// Does nothing. Unity forces the given LOD level.
        /// </summary>
        public void ForceLOD(int index) { }
    }

    public struct LOD
    {
        public float screenRelativeTransitionHeight;
        public Renderer[] renderers;
        public float fadeTransitionWidth;
        public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
        {
            this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
            this.renderers = renderers;
            fadeTransitionWidth = 0f;
        }
    }

    public class TerrainData : Object
    {
        public Vector3 size { get; set; } = new Vector3(1000, 600, 1000);
        public int alphamapWidth { get; set; } = 16;
        public int alphamapHeight { get; set; } = 16;
        /// <summary>The splat weights: one layer, full everywhere, unless set.</summary>
        public float[,,] alphamaps { get; set; }
        public int alphamapLayers { get { return alphamaps != null ? alphamaps.GetLength(2) : 1; } }
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            float[,,] r = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < alphamapLayers; l++)
                        r[j, i, l] = alphamaps != null ? alphamaps[Mathf.Clamp(y + j, 0, alphamaps.GetLength(0) - 1), Mathf.Clamp(x + i, 0, alphamaps.GetLength(1) - 1), l] : 1f;
            return r;
        }
        /// <summary>
        /// Ignores x and y and replaces the whole map. Unity writes the block at that offset.
        /// </summary>
        public void SetAlphamaps(int x, int y, float[,,] map) { alphamaps = map; }
        /// <summary>
        /// Always 0 here. Unity samples the heightmap.
        /// </summary>
        public float GetInterpolatedHeight(float x, float y) { return 0f; }
        public float GetHeight(int x, int y) { return 0f; }
    }

    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain { get { return Object.FindObjectOfType<Terrain>(); } }
        public static Terrain[] activeTerrains { get { return Object.FindObjectsOfType<Terrain>(); } }
        public TerrainData terrainData { get; set; }
        public float detailObjectDistance { get; set; } = 80f;
        public float treeDistance { get; set; } = 5000f;
        public float basemapDistance { get; set; } = 1000f;
        public float heightmapPixelError { get; set; } = 5f;
        public bool drawTreesAndFoliage { get; set; } = true;
        /// <summary>The world is flat: the terrain's own height.</summary>
        public float SampleHeight(Vector3 worldPosition) { return transform.position.y; }
        public Vector3 GetPosition() { return transform.position; }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
    }

    public static class GL
    {
        public const int LINES = 1, TRIANGLES = 4, QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Color(Color c) { }
        public static void TexCoord2(float x, float y) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation) { }
    }

    public static class QualitySettings
    {
        public static string[] names { get; set; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int m_Level = 3;
        public static int GetQualityLevel() { return m_Level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { m_Level = Mathf.Clamp(index, 0, names.Length - 1); }
        public static void IncreaseLevel() { SetQualityLevel(m_Level + 1); }
        public static void DecreaseLevel() { SetQualityLevel(m_Level - 1); }
        public static float lodBias { get; set; } = 1f;
        public static int maximumLODLevel { get; set; }
        public static float shadowDistance { get; set; } = 40f;
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static int pixelLightCount { get; set; } = 2;
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; }
        public static int masterTextureLimit { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
        public static bool softParticles { get; set; }
        public static bool realtimeReflectionProbes { get; set; }
        public static bool billboardsFaceCameraPosition { get; set; }
        public static int particleRaycastBudget { get; set; } = 256;
    }

    public enum ShadowQuality { Disable, HardOnly, All }
    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = Color.gray;
        public static Material skybox { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public float characterSize { get; set; } = 1f;
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
    }

    public enum TextAlignment { Left, Center, Right }

    public class Cloth : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        internal override bool IsEnabled { get { return m_Enabled; } }
    }
}
