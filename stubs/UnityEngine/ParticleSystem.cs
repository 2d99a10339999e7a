// Stand-in for the engine's ParticleSystem: no particles, only the play state and the settings scripts set.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private Vector3 m_ShapeScale = Vector3.one;
        private bool m_IsPlaying;
        private float m_PlaybackSpeed = 1f;

        public bool isPlaying { get { return m_IsPlaying; } }
        public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            m_IsPlaying = true;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    child.m_IsPlaying = true;
                }
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
            {
                child.m_IsPlaying = false;
            }
            m_IsPlaying = false;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Simulate advances the system (and its
        /// children when asked) by t seconds, so isPlaying and all settings stay as they were.
        /// </summary>
        public void Simulate(float t, bool withChildren)
        {
        }

        /// <summary>A view onto the owning system's shape settings (writes go to the system, as in the engine).</summary>
        public struct ShapeModule
        {
            private readonly ParticleSystem m_System;

            internal ShapeModule(ParticleSystem system)
            {
                m_System = system;
            }

            public Vector3 scale
            {
                get { return m_System.m_ShapeScale; }
                set { m_System.m_ShapeScale = value; }
            }
        }
    }
}
