// Stand-in for Unity's ParticleSystem (UnityEngine): play state over game time (1 s one-shot), no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // No art to say otherwise: a one-shot effect of 1 s with particles living 1 s.
        const float duration = 1f;
        const float startLifetime = 1f;
        bool started;
        bool stopped;
        float startedAt;
        float stoppedAt;

        float Elapsed => Time.time - startedAt;

        public bool isPlaying => started && !stopped && Elapsed < duration;

        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
                p.PlaySelf();
        }

        void PlaySelf()
        {
            if (isPlaying) return;
            started = true;
            stopped = false;
            startedAt = Time.time;
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
                p.StopSelf();
        }

        void StopSelf()
        {
            if (!isPlaying) return;
            stopped = true;
            stoppedAt = Time.time;
        }

        bool AliveSelf()
        {
            if (!started) return false;
            if (isPlaying) return true;
            float end = stopped ? stoppedAt : startedAt + duration;
            return Time.time - end < startLifetime;
        }

        public bool IsAlive(bool withChildren)
        {
            if (!withChildren) return AliveSelf();
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
                if (p.AliveSelf()) return true;
            return false;
        }

        // Advances (or with restart, starts) the system by t seconds.
        public void Simulate(float t, bool withChildren, bool restart)
        {
            ParticleSystem[] all = withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
            // Unity's Simulate leaves the system paused afterwards; here it only moves the start
            // and stop times t seconds back, so a system still inside its 1 s keeps playing.
            foreach (ParticleSystem p in all)
            {
                if (restart || !p.started)
                {
                    p.started = true;
                    p.stopped = false;
                    p.startedAt = Time.time;
                }
                p.startedAt -= t;
                p.stoppedAt -= t;
            }
        }
    }
}
