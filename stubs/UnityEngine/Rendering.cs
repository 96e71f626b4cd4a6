// Stand-in for UnityEngine's renderers, materials, textures, sprites, TextMesh and Camera: draws nothing, keeps what the game sets.
namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Rect, pivot and pixelsPerUnit are ignored here; only the texture's name is kept.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { name = texture.name };
    }

    public class Material : Object
    {
        readonly System.Collections.Generic.Dictionary<string, Texture> textures = new System.Collections.Generic.Dictionary<string, Texture>();

        public void SetTexture(string name, Texture value) => textures[name] = value;

        public Texture GetTexture(string name) => textures.TryGetValue(name, out var texture) ? texture : null;

        /// <summary>
        /// The offset is ignored here.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value) { }
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
        public bool richText;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; private set; }

        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// The first Camera constructed becomes main here, whereas Unity returns an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public Camera() { if (main == null) main = this; }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float x = ((position.x / Screen.width - rect.x) / rect.width * 2f - 1f) * orthographicSize * rect.width * Screen.width / (rect.height * Screen.height);
            float y = ((position.y / Screen.height - rect.y) / rect.height * 2f - 1f) * orthographicSize;
            return transform.position + transform.rotation * new Vector3(x, y, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
    }

    public class RectTransform : Transform { }
}
