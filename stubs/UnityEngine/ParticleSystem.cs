// Stand-in for UnityEngine: ParticleSystem, a holder of the emission rate, lifetime and colour.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private float m_RateOverTime = 10f;

        public float startLifetime { get; set; } = 5f;

        public Color startColor { get; set; } = Color.white;

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public struct EmissionModule
        {
            private ParticleSystem m_ParticleSystem;

            internal EmissionModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            // Writes through to the system, as Unity's modules do.
            public MinMaxCurve rateOverTime
            {
                get { return m_ParticleSystem.m_RateOverTime; }
                // Only the constant is kept; Unity's MinMaxCurve can also hold curves and random
                // ranges, which this stub drops.
                set { m_ParticleSystem.m_RateOverTime = value.constant; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }
    }
}
