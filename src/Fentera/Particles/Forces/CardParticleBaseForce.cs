/*
 * Base for components that act on a CardParticleWorld's particles. It finds the world among its
 * parents in Awake and registers with it while enabled. Subclasses supply the two hooks the world
 * calls each frame, one before integration and one after.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentera.Particles.Forces
{
    public abstract class CardParticleBaseForce : MonoBehaviour, ICardParticleForce
    {
        private CardParticleWorld m_world;

        void Awake()
        {
            m_world = GetComponentInParent<CardParticleWorld>();
        }

        void OnEnable()
        {
            if (m_world)
            {
                m_world.Add(this);
            }
        }

        void OnDisable()
        {
            if (m_world)
            {
                m_world.Remove(this);
            }
        }

        public abstract void ApplyForceToParticles(ref List<CardParticle> a_particles, float a_scaledDeltaTime);
        public abstract void ApplyOverrideToParticles(ref List<CardParticle> a_particles, float a_scaledDeltaTime);
    }
}
