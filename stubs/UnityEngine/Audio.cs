// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: plays no sound, keeps the state the game sets.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying;

        public void Play() => isPlaying = true;

        public void PlayDelayed(float delay) => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
