// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip (playback state over game time; no sound is made).
namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency == 0 ? 0f : (float)samples / frequency; } }

        // A silent clip of lengthSamples samples per channel at frequency samples per second.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public sealed partial class AudioSource : Behaviour
    {
        bool playing, paused;
        float startTime, pausedAt;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;

        // Seconds into the clip.
        public float time
        {
            get
            {
                if (!playing || clip == null) return 0f;
                float t = Mathf.Max(0f, ((paused ? pausedAt : Time.time) - startTime) * pitch);
                return Mathf.Min(t, clip.length);
            }
            set { startTime = (paused ? pausedAt : Time.time) - value / pitch; }
        }

        public bool isPlaying
        {
            get { return playing && !paused && clip != null && isActiveAndEnabled && (Time.time - startTime) * pitch < clip.length; }
        }

        public void Play() { PlayDelayed(0f); }

        // Counts as playing from now; the clip starts after delay seconds.
        public void PlayDelayed(float delay) { playing = true; paused = false; startTime = Time.time + delay; }
        public void Stop() { playing = paused = false; }
        public void Pause()
        {
            if (!playing || paused) return;
            paused = true;
            pausedAt = Time.time;
        }
    }
}
