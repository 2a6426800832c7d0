// Stand-in for UnityEngine's ParticleSystem: records that it was played; no particles exist.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        internal bool playing;

        public void Play()
        {
            playing = true;
        }
    }
}
