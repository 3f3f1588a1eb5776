// Stand-in for the Unity engine (UnityEngine): Input, keys and mouse as the host sets them, and the Touch the UI hands on.
// Host side: Input.SetKey(KeyCode, bool) presses or releases (a mouse button is KeyCode.Mouse0 + button);
// Input.mousePosition is settable.
// GetKeyDown/GetKeyUp and GetMouseButtonDown/Up are true from the press/release until the end
// of the next EngineLoop.Step. EngineLoop.Reset clears it all.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            else if (!pressed && held.Remove(key)) up.Add(key);
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        // The end of a step: presses and releases are no longer new.
        internal static void EndFrame() { down.Clear(); up.Clear(); }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Escape = 27, O = 111, Y = 121, Mouse0 = 323 }
}
