// Stand-in for UnityEngine.AudioSource: keeps the clip and play state the game sets; no sound is made.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
