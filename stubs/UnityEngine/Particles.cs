// Stand-in for Unity's particle systems and their modules. No particle is simulated: the modules write
// through to the system, which keeps their settings, and a system is playing from Play until Stop.
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local, World, Custom }

    public class ParticleSystem : Component
    {
        internal int m_maxParticles = 1000;
        internal MinMaxCurve m_startLifetime = 5f;
        internal ParticleSystemSimulationSpace m_simulationSpace;
        internal bool m_playOnAwake = true;
        internal bool m_emissionEnabled = true;
        internal MinMaxCurve m_rateOverTime = 10f;
        internal bool m_forceEnabled;
        internal MinMaxCurve m_forceX, m_forceY, m_forceZ;
        internal ParticleSystemSimulationSpace m_forceSpace;
        private bool m_playing;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ForceOverLifetimeModule forceOverLifetime { get { return new ForceOverLifetimeModule(this); } }

        public bool isPlaying { get { return m_playing; } }
        public bool isStopped { get { return !m_playing; } }
        /// <summary>
        /// Always 0 here, since no particle is simulated; in Unity this is the number of particles
        /// currently alive in the system.
        /// </summary>
        public int particleCount { get { return 0; } }

        public void Play(bool withChildren = true) { foreach (ParticleSystem ps in Systems(withChildren)) { ps.m_playing = true; } }
        public void Stop(bool withChildren = true) { foreach (ParticleSystem ps in Systems(withChildren)) { ps.m_playing = false; } }
        /// <summary>
        /// Does nothing in this stub. Unity's Clear removes every particle the system holds, and
        /// here there are none to remove.
        /// </summary>
        public void Clear(bool withChildren = true) { }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant) { constantMin = constant; constantMax = constant; }
            public float constant { get { return constantMax; } set { constantMin = value; constantMax = value; } }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_system;
            internal MainModule(ParticleSystem system) { m_system = system; }
            public int maxParticles { get { return m_system.m_maxParticles; } set { m_system.m_maxParticles = value; } }
            public MinMaxCurve startLifetime { get { return m_system.m_startLifetime; } set { m_system.m_startLifetime = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return m_system.m_simulationSpace; } set { m_system.m_simulationSpace = value; } }
            public bool playOnAwake { get { return m_system.m_playOnAwake; } set { m_system.m_playOnAwake = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_system;
            internal EmissionModule(ParticleSystem system) { m_system = system; }
            public bool enabled { get { return m_system.m_emissionEnabled; } set { m_system.m_emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_system.m_rateOverTime; } set { m_system.m_rateOverTime = value; } }
        }

        public struct ForceOverLifetimeModule
        {
            private readonly ParticleSystem m_system;
            internal ForceOverLifetimeModule(ParticleSystem system) { m_system = system; }
            public bool enabled { get { return m_system.m_forceEnabled; } set { m_system.m_forceEnabled = value; } }
            public MinMaxCurve x { get { return m_system.m_forceX; } set { m_system.m_forceX = value; } }
            public MinMaxCurve y { get { return m_system.m_forceY; } set { m_system.m_forceY = value; } }
            public MinMaxCurve z { get { return m_system.m_forceZ; } set { m_system.m_forceZ = value; } }
            public ParticleSystemSimulationSpace space { get { return m_system.m_forceSpace; } set { m_system.m_forceSpace = value; } }
        }
    }

    public class ParticleSystemRenderer : Renderer { }
}
