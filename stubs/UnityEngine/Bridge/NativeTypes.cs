// Stand-in for the Unity engine (UnityEngine): the engine types only the bridge names, holding the native pointer and the fields it copies. There is no native engine here, so m_Ptr holds what the player sets.
using System;

namespace UnityEngine
{
    public sealed partial class RectOffset { internal IntPtr m_Ptr; }
    public sealed partial class AnimationState { internal IntPtr m_Ptr; }
    public sealed partial class AnimationEvent { internal IntPtr m_Ptr; }
    public sealed partial class AnimationCurve { internal IntPtr m_Ptr; }
    public sealed partial class Event { internal IntPtr m_Ptr; }
    public sealed partial class Gradient { internal IntPtr m_Ptr; }
    public sealed partial class MaterialPropertyBlock { internal IntPtr m_Ptr; }
    public sealed partial class GUIStyleState { internal IntPtr m_Ptr; }
    public sealed partial class GUIStyle { internal IntPtr m_Ptr; }
    public sealed partial class ComputeBuffer { internal IntPtr m_Ptr; }
    public sealed partial class WWW { internal IntPtr m_Ptr; }
    public sealed partial class TouchScreenKeyboard { internal IntPtr m_Ptr; }

    public sealed partial class NavMeshPath
    {
        internal IntPtr m_Ptr;
        internal Vector3[] m_corners;
    }

    public partial class AsyncOperation { internal IntPtr m_Ptr; }

    public sealed partial class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundle m_AssetBundle;
        internal string m_Path;
        internal Type m_Type;
    }

    public sealed partial class ResourceRequest : AsyncOperation
    {
        internal string m_Path;
        internal Type m_Type;
    }

    public sealed partial class AssetBundleCreateRequest : AsyncOperation { }

    public sealed partial class AssetBundle : Object { }
    public partial class Texture : Object { }
    public sealed partial class Texture2D : Texture { }
    public partial class Rigidbody : Component { }
    public partial class Rigidbody2D : Component { }
    public partial class Collider2D : Behaviour { }
    public sealed partial class CharacterController : Collider { }

    public partial struct LOD
    {
        public float screenRelativeTransitionHeight;
        public Renderer[] renderers;
    }

    public sealed partial class GUIContent
    {
        /// <summary>
        /// These fields start null in this stub; in Unity they are properties over private fields,
        /// and a new GUIContent has empty text and tooltip.
        /// </summary>
        public string text;
        public string tooltip;
        public Texture image;
    }

    public sealed partial class LightmapData
    {
        internal Texture2D m_Lightmap;
        internal Texture2D m_IndirectLightmap;
    }

    public sealed partial class TreePrototype
    {
        internal GameObject m_Prefab;
        internal float m_BendFactor;

        public GameObject prefab { get { return m_Prefab; } set { m_Prefab = value; } }
        public float bendFactor { get { return m_BendFactor; } set { m_BendFactor = value; } }
    }

    public enum DetailRenderMode { GrassBillboard, VertexLit, Grass }

    public sealed partial class DetailPrototype
    {
        public GameObject prototype;
        public Texture2D prototypeTexture;
        public Color healthyColor;
        public Color dryColor;
        /// <summary>
        /// Every field here starts at zero, false or null, unlike Unity, where a new
        /// DetailPrototype has widths and heights from 1 to 2 and a noise spread and bend factor of
        /// 0.1.
        /// </summary>
        public float minWidth;
        public float maxWidth;
        public float minHeight;
        public float maxHeight;
        public float noiseSpread;
        public float bendFactor;
        public DetailRenderMode renderMode;
        public bool usePrototypeMesh;
    }

    public sealed partial class SplatPrototype
    {
        public Texture2D texture;
        public Texture2D normalMap;
        /// <summary>
        /// This starts at zero here, unlike Unity, where a new SplatPrototype has a tile size of 15
        /// by 15.
        /// </summary>
        public Vector2 tileSize;
        public Vector2 tileOffset;
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public partial struct CharacterInfo
    {
        public int index;
        public Rect uv;
        public Rect vert;
        public float width;
        public int size;
        public FontStyle style;
        public bool flipped;
    }

    public sealed partial class ControllerColliderHit
    {
        internal CharacterController m_Controller;
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal Vector3 m_MoveDirection;
        internal float m_MoveLength;
        internal int m_Push;
    }

    public partial struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal Collider m_ThisCollider;
        internal Collider m_OtherCollider;
    }

    public partial struct ContactPoint2D
    {
        internal Vector2 m_Point;
        internal Vector2 m_Normal;
        internal Collider2D m_Collider;
        internal Collider2D m_OtherCollider;
    }

    public partial struct WebCamDevice
    {
        internal string m_Name;
        internal int m_Flags;
    }

    public sealed partial class Collision
    {
        internal Vector3 m_RelativeVelocity;
        internal Rigidbody m_Rigidbody;
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts;
    }

    public sealed partial class Collision2D
    {
        internal Vector2 m_RelativeVelocity;
        internal Rigidbody2D m_Rigidbody;
        internal Collider2D m_Collider;
        internal ContactPoint2D[] m_Contacts;
    }
}
