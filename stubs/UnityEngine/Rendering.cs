// Stand-in for Unity's rendering: cameras, lights, renderers, meshes, materials, shaders, textures and the
// global render and quality settings. Nothing is drawn: fields keep what the game sets and queries answer from
// what is held (material properties, keywords, mesh data, texture pixels, camera projection maths).
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    public enum ShadowResolution { Low, Medium, High, VeryHigh }
    public enum ShadowQuality { Disable, HardOnly, All }
    public enum ShadowProjection { CloseFit, StableFit }
    public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }
    public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }
    public enum LightShadows { None, Hard, Soft }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.gameObject.activeInHierarchy && camera.CompareTag("MainCamera")) { return camera; }
                }
                return null;
            }
        }

        public float fieldOfView = 60f;
        /// <summary>
        /// Unity exposes the near clip distance as a settable nearClipPlane property that defaults
        /// to 0.3. In this stub it is a fixed constant, used only to place orthographic rays from
        /// ScreenPointToRay.
        /// </summary>
        private const float NearClipPlane = 0.3f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public DepthTextureMode depthTextureMode;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
            set
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public Matrix4x4 cameraToWorldMatrix { get { return transform.localToWorldMatrix * Matrix4x4.Scale(new Vector3(1f, 1f, -1f)); } }

        // Nothing is drawn: command buffers and replacement shaders change nothing here.
        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer) { }
        public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer) { }
        public void SetReplacementShader(Shader shader, string replacementTag) { }
        public void ResetReplacementShader() { }

        // Half the view's width and height at a distance in front of the camera.
        private Vector2 HalfExtent(float distance)
        {
            float halfHeight = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        // Viewport: (0,0) bottom left to (1,1) top right of the camera's rect; z is the distance in front of it.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            Vector2 half = HalfExtent(local.z);
            return new Vector3(0.5f + local.x / (2f * half.x), 0.5f + local.y / (2f * half.y), local.z);
        }

        /// <summary>
        /// Private in this stub, whereas Unity's Camera.ViewportToWorldPoint is public. Here the
        /// game can reach it only through ScreenToWorldPoint and ScreenPointToRay.
        /// </summary>
        private Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtent(position.z);
            return transform.TransformPoint(new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect pixels = pixelRect;
            return new Vector3((position.x - pixels.x) / pixels.width, (position.y - pixels.y) / pixels.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            Rect pixels = pixelRect;
            return new Vector3(pixels.x + viewport.x * pixels.width, pixels.y + viewport.y * pixels.height, viewport.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = ScreenToViewportPoint(position);
            if (orthographic)
            {
                return new Ray(ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, NearClipPlane)), transform.forward);
            }
            Vector3 far = ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, 1f));
            // For a perspective camera the ray here starts at the camera's own position, unlike
            // Unity, where a ScreenPointToRay ray starts on the near clip plane. Its direction
            // still points through the screen point.
            return new Ray(transform.position, far - transform.position);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public Texture cookie;
        public LightShadows shadows;
        public float shadowStrength = 1f;
        public LightShadowResolution shadowResolution = LightShadowResolution.FromQualitySettings;
    }

    public class ReflectionProbe : Behaviour
    {
        public ReflectionProbeMode mode;
        public ReflectionProbeRefreshMode refreshMode;
        public ReflectionProbeTimeSlicingMode timeSlicingMode;
        public float intensity = 1f;
        public int resolution = 128;
        private int m_renders;

        // Nothing is drawn, so a render is finished as soon as it is asked for.
        public int RenderProbe() { return ++m_renders; }
        public bool IsFinishedRendering(int renderId) { return renderId <= m_renders; }
    }

    public class TerrainData : Object
    {
        public float wavingGrassAmount;
        public float wavingGrassSpeed;
        public float wavingGrassStrength;
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
        public float detailObjectDensity = 1f;
    }

    public class WindZone : Component
    {
        public float windMain = 1f;
    }

    public class Renderer : Component
    {
        private bool m_enabled = true;
        private Material[] m_materials = new Material[0];
        private bool m_ownsMaterials;
        private MaterialPropertyBlock m_propertyBlock;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        // The world box around the mesh drawn (its local box carried through the transform), or the position alone.
        public Bounds bounds
        {
            get
            {
                Bounds? local = LocalMeshBounds();
                if (local == null) { return new Bounds(transform.position, Vector3.zero); }
                Bounds world = new Bounds(transform.TransformPoint(local.Value.min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? local.Value.min.x : local.Value.max.x, (i & 2) == 0 ? local.Value.min.y : local.Value.max.y, (i & 4) == 0 ? local.Value.min.z : local.Value.max.z);
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }

        internal virtual Bounds? LocalMeshBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : (Bounds?)null;
        }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; m_ownsMaterials = false; }
        }

        // As in Unity, reading the materials gives this renderer copies of its own ("(Instance)").
        public Material material
        {
            get { return materials.Length > 0 ? m_materials[0] : null; }
            set { materials = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_ownsMaterials)
                {
                    for (int i = 0; i < m_materials.Length; i++)
                    {
                        if (m_materials[i] != null) { m_materials[i] = new Material(m_materials[i]) { name = m_materials[i].name + " (Instance)" }; }
                    }
                    m_ownsMaterials = true;
                }
                return (Material[])m_materials.Clone();
            }
            set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; m_ownsMaterials = true; }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { m_propertyBlock = properties; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
        public Bounds localBounds;
        public SkinQuality quality;
        public Mesh sharedMesh;

        internal override Bounds? LocalMeshBounds() { return localBounds; }

        // The mesh is not deformed here, so the baked mesh is the shared one as it stands.
        public void BakeMesh(Mesh mesh)
        {
            if (sharedMesh != null) { mesh.CopyFrom(sharedMesh); } else { mesh.Clear(); }
        }
    }

    public class MeshFilter : Component
    {
        private Mesh m_mesh;
        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
        public Mesh mesh
        {
            // Unlike Unity, where the first read of mesh gives this filter its own copy of the
            // shared mesh, the stub returns the shared mesh itself and makes an empty one only
            // when none is set. Edits through mesh therefore also change every other user of that
            // mesh.
            get { if (m_mesh == null) { m_mesh = new Mesh(); } return m_mesh; }
            set { m_mesh = value; }
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];

        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) { return new Bounds(); }
                Bounds b = new Bounds(vertices[0], Vector3.zero);
                foreach (Vector3 v in vertices) { b.Encapsulate(v); }
                return b;
            }
        }

        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }

        internal void CopyFrom(Mesh other)
        {
            vertices = (Vector3[])other.vertices.Clone();
            triangles = (int[])other.triangles.Clone();
            uv = (Vector2[])other.uv.Clone();
            colors = (Color[])other.colors.Clone();
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> s_propertyIds = new Dictionary<string, int>();
        internal static readonly MaterialPropertyBlock s_globals = new MaterialPropertyBlock();
        private static readonly HashSet<string> s_keywords = new HashSet<string>();
        public static int globalMaximumLOD = int.MaxValue;
        public bool isSupported = true;

        // The engine's shaders are built in: each name finds one shader, the same each time.
        public static Shader Find(string name)
        {
            if (name == null) { return null; }
            // Unlike Unity, which gives null for a shader name it cannot find, any non-null name
            // here makes a new shader on first use and keeps it. A lookup therefore never fails
            // for a shader that does not exist.
            if (!s_shaders.TryGetValue(name, out Shader shader) || shader == null) { s_shaders[name] = shader = new Shader { name = name }; }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            if (!s_propertyIds.TryGetValue(name, out int id)) { s_propertyIds[name] = id = s_propertyIds.Count + 1; }
            return id;
        }

        internal static string NameOfID(int id)
        {
            foreach (KeyValuePair<string, int> pair in s_propertyIds) { if (pair.Value == id) { return pair.Key; } }
            return "#" + id;
        }

        public static void EnableKeyword(string keyword) { s_keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return s_keywords.Contains(keyword); }
        public static void SetGlobalFloat(string name, float value) { s_globals.SetFloat(name, value); }
        public static void SetGlobalFloat(int nameID, float value) { s_globals.SetFloat(nameID, value); }
        public static void SetGlobalInt(string name, int value) { s_globals.SetFloat(name, value); }
        public static void SetGlobalInt(int nameID, int value) { s_globals.SetFloat(nameID, value); }
        public static void SetGlobalColor(string name, Color value) { s_globals.SetColor(name, value); }
        public static void SetGlobalColor(int nameID, Color value) { s_globals.SetColor(nameID, value); }
        public static void SetGlobalVector(string name, Vector4 value) { s_globals.SetVector(name, value); }
        public static void SetGlobalVector(int nameID, Vector4 value) { s_globals.SetVector(nameID, value); }
        public static void SetGlobalMatrix(string name, Matrix4x4 value) { s_globals.SetMatrix(name, value); }
        public static void SetGlobalTexture(string name, Texture value) { s_globals.SetTexture(name, value); }
        public static void SetGlobalTexture(int nameID, Texture value) { s_globals.SetTexture(nameID, value); }
    }

    // Named shader properties: what is set is read back.
    public class MaterialPropertyBlock
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public void Clear() { m_values.Clear(); }
        internal void CopyFrom(MaterialPropertyBlock other)
        {
            m_values.Clear();
            if (other != null) { foreach (KeyValuePair<string, object> pair in other.m_values) { m_values[pair.Key] = pair.Value; } }
        }

        internal T Get<T>(string name, T fallback) { return m_values.TryGetValue(name, out object value) && value is T t ? t : fallback; }
        internal bool Has(string name) { return m_values.ContainsKey(name); }
        public void SetFloat(string name, float value) { m_values[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.NameOfID(nameID), value); }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetColor(string name, Color value) { m_values[name] = value; }
        public void SetColor(int nameID, Color value) { SetColor(Shader.NameOfID(nameID), value); }
        public void SetVector(string name, Vector4 value) { m_values[name] = value; }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.NameOfID(nameID), value); }
        public void SetMatrix(string name, Matrix4x4 value) { m_values[name] = value; }
        public void SetTexture(string name, Texture value) { m_values[name] = value; }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.NameOfID(nameID), value); }
        public float GetFloat(string name) { return Get(name, 0f); }
        public float GetFloat(int nameID) { return GetFloat(Shader.NameOfID(nameID)); }
        public Color GetColor(string name) { return Get(name, default(Color)); }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
    }

    public class Material : Object
    {
        private readonly MaterialPropertyBlock m_properties = new MaterialPropertyBlock();
        private readonly HashSet<string> m_keywords = new HashSet<string>();
        private readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();
        public Shader shader;
        public int renderQueue = 2000;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : string.Empty; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            m_properties.CopyFrom(source.m_properties);
            m_keywords.UnionWith(source.m_keywords);
            foreach (KeyValuePair<string, Vector2> pair in source.m_offsets) { m_offsets[pair.Key] = pair.Value; }
            foreach (KeyValuePair<string, Vector2> pair in source.m_scales) { m_scales[pair.Key] = pair.Value; }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public void EnableKeyword(string keyword) { m_keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_keywords.Contains(keyword); }
        /// <summary>
        /// True only once the property has been set on this material or copied from its source. In
        /// Unity it is true for every property the material's shader declares, whether set or not.
        /// </summary>
        public bool HasProperty(string name) { return m_properties.Has(name); }
        /// <summary>
        /// Always true, and nothing is set up. Unity's SetPass activates the pass for immediate
        /// drawing and can return false when the pass should not render.
        /// </summary>
        public bool SetPass(int pass) { return true; }

        public void SetFloat(string name, float value) { m_properties.SetFloat(name, value); }
        public void SetFloat(int nameID, float value) { m_properties.SetFloat(nameID, value); }
        public void SetInt(string name, int value) { m_properties.SetFloat(name, value); }
        public void SetColor(string name, Color value) { m_properties.SetColor(name, value); }
        public void SetColor(int nameID, Color value) { m_properties.SetColor(nameID, value); }
        public void SetVector(string name, Vector4 value) { m_properties.SetVector(name, value); }
        public void SetVector(int nameID, Vector4 value) { m_properties.SetVector(nameID, value); }
        public void SetMatrix(string name, Matrix4x4 value) { m_properties.SetMatrix(name, value); }
        public void SetTexture(string name, Texture value) { m_properties.SetTexture(name, value); }
        public void SetTexture(int nameID, Texture value) { m_properties.SetTexture(nameID, value); }
        public void SetTextureOffset(string name, Vector2 value) { m_offsets[name] = value; }
        public void SetTextureScale(string name, Vector2 value) { m_scales[name] = value; }
        public float GetFloat(string name) { return m_properties.GetFloat(name); }
        public float GetFloat(int nameID) { return m_properties.GetFloat(nameID); }
        public Color GetColor(string name) { return m_properties.GetColor(name); }
        public Color GetColor(int nameID) { return m_properties.GetColor(Shader.NameOfID(nameID)); }
        public Texture GetTexture(string name) { return m_properties.GetTexture(name); }
        public Vector2 GetTextureOffset(string name) { return m_offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
    }

    public class Texture : Object
    {
        /// <summary>
        /// Empty here. In Unity this sets the anisotropic filtering limits applied to all textures.
        /// </summary>
        public static void SetGlobalAnisotropicFilteringLimits(int forcedMin, int globalMax) { }

        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        private readonly Color[][] m_mips;
        public readonly TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            int count = 1;
            if (mipChain) { for (int size = Math.Max(width, height); size > 1; size >>= 1) { count++; } }
            m_mips = new Color[count][];
            for (int i = 0; i < count; i++) { m_mips[i] = new Color[Math.Max(width >> i, 1) * Math.Max(height >> i, 1)]; }
        }

        public int mipmapCount { get { return m_mips.Length; } }

        public void SetPixels(Color[] colors) { SetPixels(colors, 0); }
        public void SetPixels(Color[] colors, int miplevel) { Array.Copy(colors, m_mips[miplevel], Math.Min(colors.Length, m_mips[miplevel].Length)); }
        /// <summary>
        /// Does nothing in this stub, since SetPixels already writes the held pixels. updateMipmaps
        /// is ignored, so lower mip levels keep what was last set on them. Unity rebuilds them from
        /// level 0 when updateMipmaps is true.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // Nothing is rendered, so no pixels are read from the screen: the texture keeps the ones it has.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }

        // An 8-bit RGBA PNG of the held pixels, top row first.
        public byte[] EncodeToPNG()
        {
            var raw = new System.IO.MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = m_mips[0][y * width + x];
                    raw.WriteByte(ToByte(c.r)); raw.WriteByte(ToByte(c.g)); raw.WriteByte(ToByte(c.b)); raw.WriteByte(ToByte(c.a));
                }
            }
            var packed = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Optimal, true)) { raw.WriteTo(z); }
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width); WriteBigEndian(header, 4, (uint)height);
            header[8] = 8; header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float v) { return (byte)Mathf.Round(Mathf.Clamp01(v) * 255f); }
        private static void WriteBigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        private static void WriteChunk(System.IO.Stream s, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteBigEndian(chunk, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) { chunk[4 + i] = (byte)type[i]; }
            Array.Copy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++) { crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1; }
            }
            WriteBigEndian(chunk, data.Length + 8, ~crc);
            s.Write(chunk, 0, chunk.Length);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTextureFormat format;
        public int depth;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }
    }

    public class Cubemap : Texture { }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_positions = new Vector3[2];
        public float startWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public bool useWorldSpace = true;

        public int positionCount
        {
            get { return m_positions.Length; }
            set { Array.Resize(ref m_positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_positions[index]; }
    }

    public class TrailRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
    }

    public static class Graphics
    {
        /// <summary>
        /// Both overloads do nothing here, so dest keeps its contents. In Unity, Blit copies source
        /// into dest, through the material's shader when one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    // Immediate-mode drawing: nothing is drawn, the calls are accepted.
    public static class GL
    {
        public const int LINES = 1;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix() { }
        public static void Begin(int mode) { }
        public static void Vertex(Vector3 v) { }
        public static void End() { }
    }

    // No frame is rendered, so there is no screenshot to write.
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) { }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
        public static int masterTextureLimit;
        public static int pixelLightCount = 4;
        public static ShadowQuality shadows = ShadowQuality.All;
        public static ShadowResolution shadowResolution = ShadowResolution.Medium;
        public static ShadowProjection shadowProjection = ShadowProjection.StableFit;
        public static int shadowCascades = 1;
        public static float shadowCascade2Split = 1f / 3f;
        public static float shadowDistance = 150f;
        public static BlendWeights blendWeights = BlendWeights.FourBones;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static Color fogColor;
        public static float fogDensity = 0.01f;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static AmbientMode ambientMode;
        public static Color ambientLight;
        public static Color ambientSkyColor;
        public static Color ambientEquatorColor;
        public static Color ambientGroundColor;
        public static float ambientIntensity = 1f;
        public static DefaultReflectionMode defaultReflectionMode;
        public static Cubemap customReflection;
        public static float reflectionIntensity = 1f;
        public static Material skybox;
        public static float haloStrength;
        public static float flareStrength;
        public static float flareFadeSpeed;
    }

    public static class DynamicGI
    {
        public static bool synchronousMode;
        public static float updateThreshold;
        /// <summary>
        /// Empty here. In Unity it schedules an update of the environment lighting.
        /// </summary>
        public static void UpdateEnvironment() { }
    }
}

namespace UnityEngine.Rendering
{
    public enum CameraEvent { BeforeDepthTexture, AfterDepthTexture, BeforeForwardOpaque = 8, AfterForwardOpaque, BeforeImageEffectsOpaque, AfterImageEffectsOpaque, BeforeSkybox, AfterSkybox }
    public enum DefaultReflectionMode { Skybox, Custom }
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum LightShadowResolution { FromQualitySettings = -1, Low, Medium, High, VeryHigh }
    public enum ReflectionProbeMode { Baked, Realtime, Custom }
    public enum ReflectionProbeRefreshMode { OnAwake, EveryFrame, ViaScripting }
    public enum ReflectionProbeTimeSlicingMode { AllFacesAtOnce, IndividualFaces, NoTimeSlicing }
    public enum BuiltinRenderTextureType { CurrentActive = 1, CameraTarget = 2 }

    // A render target: a built-in one, or a temporary one by shader property id.
    public struct RenderTargetIdentifier
    {
        internal readonly BuiltinRenderTextureType type;
        internal readonly int nameID;
        public RenderTargetIdentifier(BuiltinRenderTextureType type) { this.type = type; nameID = 0; }
        public RenderTargetIdentifier(int nameID) { type = 0; this.nameID = nameID; }
        public static implicit operator RenderTargetIdentifier(BuiltinRenderTextureType type) { return new RenderTargetIdentifier(type); }
        public static implicit operator RenderTargetIdentifier(int nameID) { return new RenderTargetIdentifier(nameID); }
    }

    // A list of drawing commands for a camera; nothing is drawn.
    public class CommandBuffer
    {
        public string name = string.Empty;

        public void GetTemporaryRT(int nameID, int width, int height, int depthBuffer, FilterMode filter) { }
        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest) { }
        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest, Material mat, int pass = -1) { }
        public void SetGlobalTexture(string name, RenderTargetIdentifier value) { }
        public void SetGlobalVector(string name, Vector4 value) { }
    }
}
