// Stand-in for UnityEngine.ParticleSystem: emits nothing, keeps its playing state and start colour.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying;
        MinMaxGradient startColor = new Color(1f, 1f, 1f, 1f);

        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        /// <summary>
        /// This does nothing here, since no particles are ever emitted to clear.
        /// </summary>
        public void Clear() { }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
        }
    }
}
