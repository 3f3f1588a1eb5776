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
        bool playing, paused, awakePlayed;
        float startTime, pausedAt;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        // Seconds into the clip.
        public float time
        {
            get
            {
                if (!playing || clip == null) return 0f;
                float t = Mathf.Max(0f, ((paused ? pausedAt : Time.time) - startTime) * pitch);
                return loop && clip.length > 0f ? Mathf.Repeat(t, clip.length) : Mathf.Min(t, clip.length);
            }
            set { startTime = (paused ? pausedAt : Time.time) - value / pitch; }
        }

        public bool isPlaying
        {
            get { return playing && !paused && clip != null && isActiveAndEnabled && (loop || (Time.time - startTime) * pitch < clip.length); }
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

        internal override void RefreshState()
        {
            if (awakePlayed || !isActiveAndEnabled) return;
            awakePlayed = true;
            if (playOnAwake && clip != null) Play();
        }

        internal override void OnCloned() { awakePlayed = playing = paused = false; }
    }
}
