// Stand-in for UnityEngine.ParticleSystem (engine, not rebuilt): only whether it plays; no particles are simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true) { foreach (ParticleSystem ps in Systems(withChildren)) ps.isPlaying = true; }

        public void Stop(bool withChildren = true) { foreach (ParticleSystem ps in Systems(withChildren)) ps.isPlaying = false; }

        private ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }
    }
}
