// Stand-in for the Unity engine (UnityEngine): Random, a seedable generator.
namespace UnityEngine
{
    public sealed partial class Random
    {
        static int currentSeed = System.Environment.TickCount;
        static System.Random generator = new System.Random(currentSeed);

        public static int seed
        {
            get { return currentSeed; }
            set { currentSeed = value; generator = new System.Random(value); }
        }

        // 0..1, both ends included.
        public static float value { get { return (float)(generator.Next(0, 16777217) / 16777216.0); } }

        // min..max, both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min..max-1; min when max <= min.
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
    }
}
