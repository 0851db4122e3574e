// Stand-in for the Unity engine's renderers, materials, shaders, textures, sprites and text meshes: they keep their values, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material materialValue;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material material { get { return materialValue ?? (materialValue = new Material()); } set { materialValue = value; } }
        /// <summary>
        /// This gives a zero-size box at the transform's position, while Unity's bounds covers what
        /// the renderer draws.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        /// <summary>
        /// The box comes from the sprite rect, pivot and lossy scale and ignores rotation, unlike
        /// Unity, whose bounds contain the rotated sprite.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var s = transform.lossyScale;
                var size = new Vector3(sprite.rect.width / sprite.pixelsPerUnit * Math.Abs(s.x), sprite.rect.height / sprite.pixelsPerUnit * Math.Abs(s.y), 0f);
                var offset = new Vector3((0.5f - sprite.pivot.x) * size.x, (0.5f - sprite.pivot.y) * size.y, 0f);
                return new Bounds(transform.position + offset, size);
            }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        internal readonly Vector3[] positions = new Vector3[2];
        internal float startWidth, endWidth;
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < positions.Length) positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
        public Vector4 GetVector(string name) { object v; return properties.TryGetValue(name, out v) && v is Vector4 ? (Vector4)v : default(Vector4); }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// This always returns a new shader with the given name, unlike Unity, which returns null
        /// when no shader has that name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public float mipMapBias { get; set; }
    }

    public enum TextureFormat { RGBA32 = 4, RGB24 = 3 }

    public sealed class Texture2D : Texture
    {
        readonly Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height;
            pixels = new Color[Math.Max(0, width * height)];
        }
        public Color GetPixel(int x, int y) { return pixels.Length == 0 ? Color.clear : pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }
        /// <summary>
        /// The body is empty, while Unity's Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; } = new Texture2D(0, 0);
        // A blank placeholder is 100 pixels square (one unit), so art sized to a screen rect gets a finite scale.
        internal Rect rect { get; private set; } = new Rect(0f, 0f, 100f, 100f);
        internal Vector2 pivot = new Vector2(0.5f, 0.5f);
        internal float pixelsPerUnit = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public sealed class Font : Object
    {
        public Material material { get; set; } = new Material();
    }

    public enum FontStyle { Normal, Bold }
    public enum TextAlignment { Left, Center, Right }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; } = new Font();
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public FontStyle fontStyle { get; set; }
        public Color color { get; set; } = Color.white;
        public TextAlignment alignment { get; set; }
        public TextAnchor anchor { get; set; }
    }
}
