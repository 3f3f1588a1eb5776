// Stand-in for the Unity engine (UnityEngine): Camera (orthographic size, aspect, screen/world conversions) and Screen (size the host sets).
namespace UnityEngine
{
    public sealed partial class Camera : Behaviour
    {
        float? fixedAspect;

        public float orthographicSize = 5f;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                    if (((Camera)o).isActiveAndEnabled && ((Camera)o).tag == "MainCamera") return (Camera)o;
                return null;
            }
        }

        public float aspect
        {
            get { return fixedAspect ?? (Screen.height == 0 ? 1f : (float)Screen.width / Screen.height); }
            set { fixedAspect = value; }
        }

        // The view is orthographic and fills the screen: 2 * orthographicSize high, aspect times as wide.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var local = new Vector3((p.x / Screen.width * 2f - 1f) * orthographicSize * aspect, (p.y / Screen.height * 2f - 1f) * orthographicSize, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width, (local.y / orthographicSize + 1f) * 0.5f * Screen.height, local.z);
        }
    }

    public sealed partial class Screen
    {
        public static int width { get; set; } = 480;
        public static int height { get; set; } = 800;
    }
}
