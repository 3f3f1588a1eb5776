// Stand-in for the Unity engine (UnityEngine): Debug, the log (messages to standard output, warnings and errors to standard error).
using System;

namespace UnityEngine
{
    public sealed partial class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }
}
