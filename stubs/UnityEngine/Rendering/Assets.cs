// Stand-in for UnityEngine.Texture, Texture2D, Sprite, Shader and Material (named placeholders; no pixels).
namespace UnityEngine
{
    public class Texture : Object { }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class Sprite : Object
    {
        Rect m_Rect;
        Vector2 m_Pivot;
        float m_PixelsPerUnit;

        Sprite() { }

        public Rect rect { get { return m_Rect; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
        // In pixels from the rect's bottom-left corner.
        public Vector2 pivot { get { return m_Pivot; } }

        // pivot is given normalized (0..1 of the rect), as Unity takes it; the sprite takes the texture's name.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                name = texture.name,
                m_Rect = rect,
                m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                m_PixelsPerUnit = pixelsPerUnit
            };
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public sealed class Material : Object
    {
        Texture m_MainTexture;

        public Material(Shader shader) { name = shader.name; }

        public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }
    }
}
