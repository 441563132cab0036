/*
 * Adds a pull toward this object to each particle's velocity, fading linearly to nothing at the
 * set range; a negative strength pushes instead.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Fentera.Particles.Forces
{
	public class CardParticlePointForce : CardParticleBaseForce
	{
		[SerializeField]
		[Range(0.0f, 50.0f)]
		private float m_range = 1.0f;

		[SerializeField]
		[Range(-100.0f, 100.0f)]
		private float m_strength = 1.0f;

		public float Range
		{
			get { return m_range; }
			set { m_range = value; }
		}

		public float Strength
		{
			get { return m_strength; }
			set { m_strength = value; }
		}

		public override void ApplyOverrideToParticles(ref List<CardParticle> a_particles, float a_scaledDeltaTime)
		{
		}

		public override void ApplyForceToParticles(ref List<CardParticle> a_particles, float a_scaledDeltaTime)
		{
			Vector3 position = transform.position;
			for(int particleIndex = 0; particleIndex < a_particles.Count; ++particleIndex)
			{
				CardParticle particle = a_particles[particleIndex];
				Vector3 direction = position - particle.Position;
				float magnitude = direction.magnitude;
				direction.Normalize();

				// With range 2, a particle 0.5 away gets 1 - 0.25 = 0.75 of the strength, and one
				// 2 or more away gets none.
				magnitude /= m_range;
				magnitude = 1.0f - Mathf.Clamp01(magnitude);

				// Scaled by time, so this accelerates rather than sets the speed.
				particle.Velocity += direction * magnitude * Strength * a_scaledDeltaTime;
				a_particles[particleIndex] = particle;
			}
		}

		private void OnDrawGizmos()
		{
			Gizmos.color = new Color(0.5f, 0.5f, 0.0f, 1f);
			Gizmos.DrawWireSphere(transform.position, m_range);
		}
	}
}
