// Stand-in for Unity's AudioSource, AudioClip and AudioListener (UnityEngine): keep volume and play state, no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        // No clips are loaded here: every sound lasts this long, in unscaled time like Unity's audio.
        const float length = 1f;
        public float volume = 1f;
        bool playing;
        bool paused;
        float startedAt;
        float pausedAt;

        public bool isPlaying => playing && !paused && Time.unscaledTime - startedAt < length;

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (paused || !playing) return;
            paused = true;
            pausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startedAt += Time.unscaledTime - pausedAt;
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }
}
