// Stand-in for UnityEngine's rendering assets and components (Unity engine): Texture, Texture2D (PNG/JPEG size read by
// LoadImage, PNG written by EncodeToPNG), RenderTexture, Sprite, Font, Shader, Material, Mesh, MeshFilter, Renderer,
// MeshRenderer, SkinnedMeshRenderer, LineRenderer: state holders, nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Texture2D returns a loaded PNG's bytes as they came, and otherwise has Png encode its pixel
    /// array as 8-bit RGBA in one zlib IDAT chunk. Renderers take bounds from a MeshFilter or
    /// skinned mesh and map its eight corners to world space.
    /// </summary>
    public enum FontStyle { Normal, Bold }
    public enum TextureFormat { RGBA32 = 4 }

    public class Texture : Object
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;

        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    public sealed class Texture2D : Texture
    {
        private Color32[] m_Pixels;
        private byte[] m_Png;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipChain argument is ignored here, while Unity builds mip levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            m_Pixels = new Color32[width * height];
        }

        public TextureFormat format { get; }

        // Reads the image's size from its PNG or JPEG header; the pixels stay blank, a PNG's bytes are kept for EncodeToPNG.
        public bool LoadImage(byte[] data)
        {
            if (!TryReadSize(data, out var w, out var h))
            {
                width = height = 8;
                m_Pixels = new Color32[64];
                m_Png = null;
                return false;
            }
            width = w;
            height = h;
            m_Pixels = new Color32[w * h];
            m_Png = data.Length > 8 && data[0] == 0x89 && data[1] == (byte)'P' ? (byte[])data.Clone() : null;
            return true;
        }

        public byte[] EncodeToPNG() => m_Png != null ? (byte[])m_Png.Clone() : Png.Encode(width, height, m_Pixels);

        private static bool TryReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d[0] != 0xFF || d[1] != 0xD8) return false;
            // JPEG: walk the segments to a start-of-frame marker
            var i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) { i++; continue; }
                var marker = d[i + 1];
                var length = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + length;
            }
            return false;
        }
    }

    internal static class Png
    {
        private static uint[] s_Crc;

        internal static byte[] Encode(int width, int height, Color32[] pixels)
        {
            var raw = new byte[height * (width * 4 + 1)];
            for (var y = 0; y < height; y++)
            {
                var row = y * (width * 4 + 1);
                for (var x = 0; x < width; x++)
                {
                    var p = pixels[(height - 1 - y) * width + x];
                    var o = row + 1 + x * 4;
                    raw[o] = p.r; raw[o + 1] = p.g; raw[o + 2] = p.b; raw[o + 3] = p.a;
                }
            }
            var output = new MemoryStream();
            output.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(output, "IHDR", header);
            var compressed = new MemoryStream();
            using (var z = new ZLibStream(compressed, CompressionLevel.Optimal, true)) z.Write(raw);
            Chunk(output, "IDAT", compressed.ToArray());
            Chunk(output, "IEND", Array.Empty<byte>());
            return output.ToArray();
        }

        private static void WriteInt(byte[] b, int o, int v)
        {
            b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            WriteInt(b, 0, data.Length);
            for (var i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            Array.Copy(data, 0, b, 8, data.Length);
            WriteInt(b, 8 + data.Length, (int)Crc(b, 4, 4 + data.Length));
            s.Write(b);
        }

        private static uint Crc(byte[] b, int offset, int count)
        {
            if (s_Crc == null)
            {
                s_Crc = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    var c = n;
                    for (var k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    s_Crc[n] = c;
                }
            }
            var crc = 0xFFFFFFFF;
            for (var i = offset; i < offset + count; i++) crc = s_Crc[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFF;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Does nothing here, while Unity frees the render texture's GPU memory; depth is also
        /// ignored.
        /// </summary>
        public void Release() { }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;

        private Sprite() { }
        public Rect rect => m_Rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture?.name ?? "" };
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        private Shader() { }

        /// <summary>
        /// IDs are handed out as 1, 2, 3… in the order names are first asked for, so they don't
        /// match Unity's IDs.
        /// </summary>
        public static int PropertyToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out var id)) s_Ids[name] = id = s_Ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, object> m_Properties = new Dictionary<int, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var p in source.m_Properties) m_Properties[p.Key] = p.Value;
        }

        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string name, Color value) => m_Properties[Shader.PropertyToID(name)] = value;
        public Color GetColor(string name) => m_Properties.TryGetValue(Shader.PropertyToID(name), out var v) ? (Color)v : Color.white;
        public void SetFloat(int nameID, float value) => m_Properties[nameID] = value;
        public void SetInt(string name, int value) => m_Properties[Shader.PropertyToID(name)] = value;
    }

    public sealed class Mesh : Object
    {
        private int[][] m_SubMeshes = { Array.Empty<int>() };

        public Vector3[] vertices { get; set; } = Array.Empty<Vector3>();

        public int subMeshCount
        {
            get => m_SubMeshes.Length;
            set
            {
                Array.Resize(ref m_SubMeshes, Math.Max(value, 0));
                for (var i = 0; i < m_SubMeshes.Length; i++) m_SubMeshes[i] ??= Array.Empty<int>();
            }
        }

        /// <summary>
        /// Unlike Unity, which rejects indices outside the vertex array, this stores the triangles
        /// unchecked.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh) => m_SubMeshes[submesh] = (int[])triangles.Clone();
        /// <summary>
        /// Empty here, while Unity computes normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { }

        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) return default;
                var b = new Bounds(vertices[0], Vector3.zero);
                foreach (var v in vertices) b.Encapsulate(v);
                return b;
            }
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        /// <summary>
        /// Gives the same mesh as sharedMesh, while Unity's mesh getter makes a copy for this
        /// filter.
        /// </summary>
        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = Array.Empty<Material>();

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder { get; set; }

        public Material material
        {
            // Gives the shared first material, while Unity's material getter makes a copy for this
            // renderer.
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set => m_Materials = new[] { value };
        }

        public Material sharedMaterial { get => material; set => material = value; }

        public Bounds bounds
        {
            get
            {
                var mesh = GetComponent<MeshFilter>()?.sharedMesh ?? (this as SkinnedMeshRenderer)?.sharedMesh;
                var local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
                return WorldBounds(transform, local);
            }
        }

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            var m = t.localToWorldMatrix;
            var b = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
            Vector3 min = local.min, max = local.max;
            for (var i = 0; i < 8; i++)
                b.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
            return b;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] private Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = Array.Empty<Vector3>();

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public void SetPositions(Vector3[] positions) => m_Positions = (Vector3[])positions.Clone();
    }
}
