// Stand-in for the Unity engine (not Unity itself): sound, particles and sprites. Nothing is heard
// or drawn; a clip is a name and a length, and playing is kept in game time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        bool playing;
        float startTime;
        float? pausedAt;

        public bool isPlaying => playing && clip != null && Time.time - startTime < clip.length;

        public void Play()
        {
            startTime = Time.time;
            playing = true;
            pausedAt = null;
        }

        public void Stop()
        {
            playing = false;
            pausedAt = null;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                pausedAt = Time.time - startTime;
                playing = false;
            }
        }

        public void UnPause()
        {
            if (pausedAt is float played)
            {
                Play();
                startTime -= played;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class SpriteRenderer : Component
    {
        public Material material = new Material();
    }
}
