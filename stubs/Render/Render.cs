// Stand-in for the Unity engine: rendering (Camera, Renderer, MeshRenderer, SpriteRenderer, Sprite, Texture2D, Shader, Material, LineRenderer, GL, Gizmos); keeps what it is told, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// Orthographic mapping from the transform position (looking along +z), orthographicSize and the Screen size.
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        /// The enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    foreach (var c in go.GetComponents<Camera>()) if (c.isActiveAndEnabled) return c;
                return null;
            }
        }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// This stub maps orthographically even when orthographic is false, unlike Unity, which
        /// then projects in perspective.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position; float h = 2f * orthographicSize;
            return new Vector3((p.x - c.x) / (h * aspect) + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var c = transform.position; float h = 2f * orthographicSize;
            return new Vector3(c.x + (v.x - 0.5f) * h * aspect, c.y + (v.y - 0.5f) * h, c.z + v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }

    /// Pixels in memory, rows from the bottom.
    public class Texture2D : Object
    {
        readonly Color[] px;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; px = new Color[width * height]; }
        public Color[] GetPixels() => (Color[])px.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors.Length != px.Length) throw new ArgumentException("Array size must be at least width*height");
            colors.CopyTo(px, 0);
        }
        /// <summary>
        /// Does nothing in this stub, since the pixels live only in memory; Unity uploads them to
        /// the GPU here.
        /// </summary>
        public void Apply() { }
    }

    /// <summary>
    /// Any name gives a new shader in this stub, unlike Unity, which returns null for a shader it
    /// can't find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetColor(string name, Color value) => colors[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public bool SetPass(int pass) => true;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = { Vector3.zero, new Vector3(0, 0, 1) };
        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, Math.Max(0, value)); }
        public void SetVertexCount(int count) => positionCount = count;
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
            else m_Positions[index] = position;
        }
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public static class GL
    {
        public const int LINES = 1, TRIANGLES = 4, QUADS = 7;
        /// <summary>
        /// These GL calls draw nothing in this stub, unlike Unity, where they draw immediate-mode
        /// geometry.
        /// </summary>
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
