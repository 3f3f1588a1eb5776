// Stand-in for the Unity engine (UnityEngine): Application (platform, data paths and Quit, settable by the host), RuntimePlatform, the dynamicMethod attribute.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, WP8Player = 21 }

    public sealed partial class Application
    {
        static string data = AppContext.BaseDirectory.TrimEnd('/', '\\');

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WP8Player;

        public static string dataPath { get { return data; } set { data = value; } }
        public static string persistentDataPath { get { return Path.Combine(data, "PersistentData"); } }

        // Raised by Quit after the player preferences are saved; the host ends the program.
        public static event Action quitting;

        public static void Quit()
        {
            PlayerPrefs.Save();
            quitting?.Invoke();
        }
    }

    [Flags]
    public enum DynamicMethodType { Instance = 1, Static = 2, Constructor = 4, Reflection = 8 }

    // Marks the methods the native side reaches by reflection.
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed partial class dynamicMethod : Attribute
    {
        public dynamicMethod(DynamicMethodType type) { }
    }
}
