// Stand-in for the Unity engine (UnityEngine): ParticleSystem (playing, paused and stopped over game time; no particles are drawn).
namespace UnityEngine
{
    public sealed partial class ParticleSystem : Component
    {
        bool playing, paused, awakePlayed;
        float startTime, pausedAt;

        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float startLifetime = 5f;

        float Elapsed { get { return (paused ? pausedAt : Time.time) - startTime; } }

        // A system that does not loop plays until its last particles die.
        public bool isPlaying { get { return playing && !paused && (loop || Elapsed < duration + startLifetime); } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                if (ps.paused) { ps.startTime += Time.time - ps.pausedAt; ps.paused = false; }
                else if (!ps.isPlaying) { ps.playing = true; ps.startTime = Time.time; }
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren)) ps.playing = ps.paused = false;
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren))
                if (ps.isPlaying) { ps.paused = true; ps.pausedAt = Time.time; }
        }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        internal override void RefreshState()
        {
            if (awakePlayed || !go.activeInHierarchy) return;
            awakePlayed = true;
            if (playOnAwake) Play(false);
        }

        internal override void OnCloned() { awakePlayed = playing = paused = false; }
    }
}
