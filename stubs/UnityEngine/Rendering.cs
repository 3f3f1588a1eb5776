// Stand-in for the Unity engine (UnityEngine): Renderer, Material, Shader, TextMesh and Collider (state only; nothing is drawn or collided).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        Material shared, instance;

        public bool enabled = true;
        public int sortingOrder;

        public bool isVisible { get { return enabled && go.activeInHierarchy; } }

        // As in Unity, reading material gives this renderer its own copy of the shared one (a new one if none).
        public Material material
        {
            get
            {
                if (instance == null) instance = shared = shared == null ? new Material((Shader)null) : new Material(shared);
                return shared;
            }
            set { instance = shared = value; }
        }
        public Material sharedMaterial { get { return shared; } set { shared = value; instance = null; } }

        internal override void OnCloned() { instance = null; }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public sealed partial class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;

        public Material(Shader shader) { this.shader = shader; name = "New Material"; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float f) ? f : 0f; }
        public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName); }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }

    public sealed partial class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
        public TextAnchor anchor;
        public TextAlignment alignment;
    }

    public partial class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public partial class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }
}
