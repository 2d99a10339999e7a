/*
 * Tags a particle effect with a category and a camera state for MakeupEffectControl, and starts
 * its ParticleSystem on request.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class MakeupEffectItem : MonoBehaviour
    {
        public TallenorMakeupCategory category;
        private ParticleSystem m_Particle;
        public MakeupEffectState state;

        private void Awake()
        {
            this.m_Particle = base.GetComponent<ParticleSystem>();
        }

        public void Play()
        {
            // With no ParticleSystem on this object, Play does nothing.
            if (this.m_Particle != null)
            {
                this.m_Particle.Play();
            }
        }
    }
}
