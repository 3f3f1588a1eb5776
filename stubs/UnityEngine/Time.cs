// Stand-in for the Unity engine (UnityEngine): Time, the clock the EngineLoop advances.
using System.Diagnostics;

namespace UnityEngine
{
    public sealed partial class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
    }
}
