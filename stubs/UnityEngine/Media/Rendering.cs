// Stand-in for UnityEngine rendering (engine, not rebuilt): materials, renderers, textures and sprites hold their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Materials, property blocks and renderers only store values and give them back; Shader.Find
    /// never fails here, since any name gives a new shader, where Unity returns null for a shader
    /// it cannot find.
    /// </summary>
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public bool enableInstancing;
        private Properties m_properties = new Properties();

        /// <summary>
        /// The shader argument is ignored, unlike Unity, which makes it the material's shader.
        /// </summary>
        public Material(Shader shader) { }

        public Texture mainTexture { get { return m_properties.Get<Texture>("_MainTex"); } set { m_properties.Set("_MainTex", value); } }

        public void SetVector(string name, Vector4 value) { m_properties.Set(name, value); }
        public Vector4 GetVector(string name) { return m_properties.Get<Vector4>(name); }
    }

    public sealed class MaterialPropertyBlock
    {
        internal Properties properties = new Properties();

        public void SetColor(string name, Color value) { properties.Set(name, value); }
        public Color GetColor(string name) { return properties.Get<Color>(name); }
    }

    // Shader property values by name (lists, so Instantiate copies them).
    [Serializable]
    internal sealed class Properties
    {
        public List<string> names = new List<string>();
        public List<object> values = new List<object>();

        public Properties Copy() { return new Properties { names = new List<string>(names), values = new List<object>(values) }; }

        public void Set(string name, object value)
        {
            int i = names.IndexOf(name);
            if (i < 0) { names.Add(name); values.Add(value); }
            else values[i] = value;
        }

        public T Get<T>(string name)
        {
            int i = names.IndexOf(name);
            return i >= 0 && values[i] is T ? (T)values[i] : default(T);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_material;
        [NonSerialized] private Properties m_block;

        public Material sharedMaterial { get { return m_material; } set { m_material = value; } }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { m_block = properties.properties.Copy(); }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.properties = m_block != null ? m_block.Copy() : new Properties(); }
    }

    public class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        // Stand-in record: the texture last blitted into this one.
        public Texture blitSource;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum SpriteMeshType { Tight = 1 }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        // x = left, y = bottom, z = right, w = top, in pixels.
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, new Vector4(0f, 0f, 0f, 0f));
        }

        /// <summary>
        /// Pivot, pixels per unit, extrude and mesh type are dropped and only texture, rect and
        /// border are kept, whereas Unity's sprite uses them for its size and mesh.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            return new Sprite { texture = texture, rect = rect, border = border };
        }
    }

    public static class Graphics
    {
        // The shader is not run: the source becomes the material's main texture and is recorded in dest.
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            if (mat != null) mat.mainTexture = source;
            if (dest != null) dest.blitSource = source;
        }
    }
}

namespace UnityEngine.Sprites
{
    public sealed class DataUtility
    {
        // The sprite's area inside its border, in UV of its texture: (left, bottom, right, top).
        public static Vector4 GetInnerUV(Sprite sprite)
        {
            float w = sprite.texture.width, h = sprite.texture.height;
            Rect r = sprite.rect;
            Vector4 b = sprite.border;
            return new Vector4((r.x + b.x) / w, (r.y + b.y) / h, (r.x + r.width - b.z) / w, (r.y + r.height - b.w) / h);
        }
    }
}
