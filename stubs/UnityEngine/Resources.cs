// Stand-in for the Unity engine (UnityEngine): Resources.Load and TextAsset, reading text assets from <Application.dataPath>/Resources.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        byte[] data;

        public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8).ReadToEnd(); } }

        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
    }

    public sealed partial class Resources
    {
        static readonly string[] textExtensions = { ".xml", ".txt", ".json" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        // Only text assets exist here: <dataPath>/Resources/<path> with a text asset's extension.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
            }
            return null;
        }
    }
}
