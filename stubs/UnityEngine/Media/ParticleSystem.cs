// Stand-in for Unity's ParticleSystem and ParticleSystemRenderer (UnityEngine): a system plays for its duration (or until stopped when looping); no particles are drawn.
namespace UnityEngine
{
    public enum ParticleSystemGradientMode
    {
        Color,
        TwoGradients
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public MinMaxGradient startColor = new MinMaxGradient(Color.white);
        public MinMaxGradient colorOverLifetimeColor = new MinMaxGradient(Color.white);

        private float m_Time;
        private bool m_Playing;

        #region Modules

        /// <summary>
        /// Views onto the system's settings, as Unity's module structs are.
        /// </summary>
        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public MinMaxGradient startColor { get { return m_System.startColor; } set { m_System.startColor = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem m_System;

            internal ColorOverLifetimeModule(ParticleSystem system) { m_System = system; }

            public MinMaxGradient color { get { return m_System.colorOverLifetimeColor; } set { m_System.colorOverLifetimeColor = value; } }
        }

        /// <summary>
        /// The colliders the particles would report touching; no particles, so nothing is kept.
        /// </summary>
        public struct TriggerModule
        {
            public void SetCollider(int index, Component collider) { }
        }

        [System.Serializable]
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color color;
            public Gradient gradientMin;
            public Gradient gradientMax;

            public MinMaxGradient(Color color)
            {
                mode = ParticleSystemGradientMode.Color;
                this.color = color;
                gradientMin = new Gradient();
                gradientMax = new Gradient();
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        public MainModule main { get { return new MainModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }
        public TriggerModule trigger { get { return new TriggerModule(); } }

        #endregion

        public bool isPlaying { get { return m_Playing; } }

        public void Play()
        {
            m_Playing = true;
            m_Time = 0f;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        /// <summary>
        /// Alive while playing: no particles outlive the emission here.
        /// </summary>
        public bool IsAlive()
        {
            return m_Playing;
        }

        internal override void EngineOnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        internal override void EngineOnDisable()
        {
            Stop();
        }

        /// <summary>
        /// Game time runs the system; a non-looping one stops at its duration.
        /// </summary>
        internal override void EngineUpdate(float deltaTime)
        {
            if (!m_Playing)
            {
                return;
            }
            m_Time += deltaTime;
            if (!loop && m_Time >= duration)
            {
                m_Playing = false;
            }
        }
    }
}
