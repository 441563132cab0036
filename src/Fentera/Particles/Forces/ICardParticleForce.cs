using System.Collections.Generic;

namespace Fentera.Particles.Forces
{
    // A force of a CardParticleWorld: each step it moves the particles, then may override where they are.
    public interface ICardParticleForce
    {
        /// <summary>
        /// The list is passed by ref, so a force may replace the list itself and not only its
        /// particles.
        /// </summary>
        void ApplyForceToParticles(ref List<CardParticle> a_particles, float a_scaledDeltaTime);

        void ApplyOverrideToParticles(ref List<CardParticle> a_particles, float a_scaledDeltaTime);
    }
}
