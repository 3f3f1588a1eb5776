// Stand-in for the Unity engine (UnityEngine): Renderer, Material, TextMesh and Collider (state only; nothing is drawn or collided).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        Material own;

        public bool enabled = true;

        // This renderer's own material, made on first use.
        public Material material { get { return own ?? (own = new Material()); } }
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Vector2 mainTextureOffset;

        internal Material() { name = "Default-Material"; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
    }

    public sealed partial class TextMesh : Component
    {
        public string text = "";
    }

    public partial class Collider : Component
    {
        public bool enabled = true;
    }

    public partial class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }
}
