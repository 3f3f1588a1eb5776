// Stand-in for the Unity engine (UnityEngine): ParticleSystem (playing, paused and stopped; no particles are drawn).
namespace UnityEngine
{
    public sealed partial class ParticleSystem : Component
    {
        bool playing, paused, awakePlayed;

        /// <summary>
        /// Only Stop ends playback here; in Unity a non-looping system stops by itself once its
        /// particles are done.
        /// </summary>
        public bool isPlaying { get { return playing && !paused; } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                if (ps.paused) ps.paused = false;
                else ps.playing = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren)) ps.playing = ps.paused = false;
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren))
                if (ps.isPlaying) ps.paused = true;
        }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        // Plays on the first activation, as playOnAwake does.
        internal override void RefreshState()
        {
            if (awakePlayed || !go.activeInHierarchy) return;
            awakePlayed = true;
            Play(false);
        }

        internal override void OnCloned() { awakePlayed = playing = paused = false; }
    }
}
