/*
 * Drives card particles into a tilted ring around this object. Each override pass pulls every
 * particle toward a point on the ring and sets its velocity along the ring's tangent. Per-particle
 * offsets to radius, height and speed come from a random table filled in Awake. The ring plane
 * follows the transform's up axis, which Update can wobble automatically, and TweenProperty
 * animates four settings by name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Fentera.Particles.Forces
{
	public class CardParticleOrbitForce : CardParticleBaseForce
	{
		[System.Serializable]
		public struct OrbitPropertyTween
		{
			public DealSequenceProperties Property;
			public float StartValue;
			public float EndValue;
			public GoEaseType Ease;
			public float Duration;
		}

		/// <summary>
		/// Each name matches a public float property of this class, because TweenProperty hands the
		/// name to the tween as the property to animate.
		/// </summary>
		public enum DealSequenceProperties
		{
			OrbitTightness,
			Radius,
			OrbitPlaneVariance,
			OrbitSpeed,
		}

		[SerializeField]
		private CardNormal m_cardNormal = CardNormal.Random;

		[SerializeField]
		[Range(-100.0f, 100.0f)]
		private float m_orbitSpeed = 5.0f;

		[SerializeField]
		[Range(0.0f, 50.0f)]
		private float m_radius = 3.0f;

		[SerializeField]
		[Range(0.0f, 10.0f)]
		private float m_orbitPlaneVariance = 0.5f;

		[SerializeField]
		[Range(0.0f, 1.0f)]
		private float m_orbitRadiusVariance = 0.2f;

		[SerializeField]
		[Range(0.0f, 1.0f)]
		private float m_orbitSpeedVariance = 0.2f;

		[SerializeField]
		[Range(0.0f, 60.0f)]
		private float m_orbitTightness = 1.0f;

		[SerializeField]
		private bool m_automaticOrbitPlaneWobble;

		[SerializeField]
		[Range(0.0f, 1.0f)]
		private float m_orbitPlaneWobbleIntensity = 0.5f;

		[SerializeField]
		[Range(0.0f, 10.0f)]
		private float m_orbitPlaneWobbleSpeed = 0.5f;

		[SerializeField]
		[Range(-1.0f, 1.0f)]
		private float m_conicalShape;

		[SerializeField]
		[Range(0.0f, 1.0f)]
		private float m_sinusoidalVariance;

		[SerializeField]
		[Range(0.0f, 10.0f)]
		private float m_sinusoidalVarianceSpeed = 2.0f;

		/// <summary>
		/// Sixty-four random values in [-1, 1], filled in Awake; particles read it by index, so
		/// particles 0 and 64 share offsets.
		/// </summary>
		float[] m_varianceLUT;
		float m_orbitWobbleTime;

		float m_sinusoidalTime;

		public CardNormal CardNormal
		{
			get { return m_cardNormal; }
			set { m_cardNormal = value; }
		}

		public float OrbitSpeed
		{
			get { return m_orbitSpeed; }
			set { m_orbitSpeed = value; }
		}

		public float Radius
		{
			get { return m_radius; }
			set { m_radius = value; }
		}

		public float OrbitPlaneVariance
		{
			get { return m_orbitPlaneVariance; }
			set { m_orbitPlaneVariance = value; }
		}

		public float OrbitRadiusVariance
		{
			get { return m_orbitRadiusVariance; }
			set { m_orbitRadiusVariance = value; }
		}

		public float OrbitSpeedVariance
		{
			get { return m_orbitSpeedVariance; }
			set { m_orbitSpeedVariance = value; }
		}

		public float OrbitTightness
		{
			get { return m_orbitTightness; }
			set { m_orbitTightness = value; }
		}

		public bool AutomaticOrbitPlaneWobble
		{
			get { return m_automaticOrbitPlaneWobble; }
			set { m_automaticOrbitPlaneWobble = value; }
		}

		public float OrbitPlaneWobbleIntensity
		{
			get { return m_orbitPlaneWobbleIntensity; }
			set { m_orbitPlaneWobbleIntensity = value; }
		}

		public float OrbitPlaneWobbleSpeed
		{
			get { return m_orbitPlaneWobbleSpeed; }
			set { m_orbitPlaneWobbleSpeed = value; }
		}

		public float ConicalShape
		{
			get { return m_conicalShape; }
			set { m_conicalShape = value; }
		}

		public float VinusoidalVariance
		{
			get { return m_sinusoidalVariance; }
			set { m_sinusoidalVariance = value; }
		}

		public float VinusoidalVarianceSpeed
		{
			get { return m_sinusoidalVarianceSpeed; }
			set { m_sinusoidalVarianceSpeed = value; }
		}

		/// <summary>
		/// Snaps the chosen setting to the start value, then tweens it to a_value over a_duration,
		/// so Radius, 2, 5 sets Radius to 2 and eases it to 5. The tween finds the property by the
		/// enum name.
		/// </summary>
		public static void TweenProperty(CardParticleOrbitForce a_orbitForce, CardParticleOrbitForce.DealSequenceProperties a_property, float a_startValue, float a_value, float a_duration, GoEaseType a_easeType)
		{
			switch (a_property)
			{
				case CardParticleOrbitForce.DealSequenceProperties.OrbitTightness:
					a_orbitForce.OrbitTightness = a_startValue;
					break;
				case CardParticleOrbitForce.DealSequenceProperties.Radius:
					a_orbitForce.Radius = a_startValue;
					break;
				case CardParticleOrbitForce.DealSequenceProperties.OrbitPlaneVariance:
					a_orbitForce.OrbitPlaneVariance = a_startValue;
					break;
				case CardParticleOrbitForce.DealSequenceProperties.OrbitSpeed:
					a_orbitForce.OrbitSpeed = a_startValue;
					break;
			}

			Go.to(a_orbitForce, a_duration, new GoTweenConfig().floatProp(a_property.ToString(), a_value, false).setEaseType(a_easeType));
		}

		private void Awake()
		{
			m_varianceLUT = new float[64];
			for(int particleIndex = 0; particleIndex < m_varianceLUT.Length; ++particleIndex)
			{
				m_varianceLUT[particleIndex] = UnityEngine.Random.Range(-1.0f, 1.0f);
			}
		}

		private void Update()
		{
			if(AutomaticOrbitPlaneWobble)
			{
				m_orbitWobbleTime += Time.deltaTime * m_orbitPlaneWobbleSpeed;
				// X and Z tilt use one sine 10 radians apart; intensity 1 tilts up to 30 degrees
				// each way.
				Vector3 rotation = new Vector3(
					Mathf.Sin(m_orbitWobbleTime) * OrbitPlaneWobbleIntensity * 30.0f,
					0.0f,
					Mathf.Sin(m_orbitWobbleTime + 10.0f) * OrbitPlaneWobbleIntensity * 30.0f);
				transform.rotation = Quaternion.Euler(rotation);
			}
		}

		public override void ApplyForceToParticles(ref List<CardParticle> a_particles, float a_scaledDeltaTime)
		{
		}

		public override void ApplyOverrideToParticles(ref List<CardParticle> a_particles, float a_scaledDeltaTime)
		{
			m_sinusoidalTime += a_scaledDeltaTime * m_sinusoidalVarianceSpeed;
			Vector3 position = transform.position;
			Vector3 up = transform.up;
			float currentOrbitTightness = OrbitTightness * a_scaledDeltaTime;

			for(int particleIndex = 0; particleIndex < a_particles.Count; ++particleIndex)
			{
				CardParticle particle = a_particles[particleIndex];

				// Three offsets per particle, 16 and 32 slots apart in the table: the first scales
				// the radius, the second the height, the third the speed.
				float particleVariance = m_varianceLUT[particleIndex % m_varianceLUT.Length];
				float particleVariance2 = m_varianceLUT[(particleIndex + 16) % m_varianceLUT.Length];
				float particleVariance3 = m_varianceLUT[(particleIndex + 32) % m_varianceLUT.Length];

				// Adds a travelling ripple to the height offset; the phase mixes all three offsets
				// so particles don't rise in step.
				particleVariance2 += Mathf.Sin(m_sinusoidalTime + (particleVariance2 * 10.0f) + (particleVariance3 * 10.0f) + (particleVariance * 10.0f)) * m_sinusoidalVariance;

				// Positive shape pulls the radius offset toward the height offset so higher cards
				// sit further out, negative toward its opposite; 0 gives weight 0 and no change.
				if(m_conicalShape > 0.0f)
				{
					particleVariance = Mathf.Lerp(particleVariance, particleVariance2, Mathf.Abs(m_conicalShape));
				}
				else
				{
					particleVariance = Mathf.Lerp(particleVariance, -particleVariance2, Mathf.Abs(m_conicalShape));
				}

				Vector3 currentParticlePosition = particle.Position;

				// Flattening to the center's world height makes the direction horizontal in world
				// space whatever the ring's tilt; a particle straight above the center gets a zero
				// direction.
				currentParticlePosition.y = position.y;
				Vector3 direction = currentParticlePosition - position;
				direction.Normalize();

				// With radius 3, offset 0.5 and radius variance 0.2 the target lies 3 + 0.5 × 0.2
				// × 3 = 3.3 from the center.
				Vector3 target = position + direction * (m_radius + (particleVariance * m_orbitRadiusVariance * m_radius));
				target += up * particleVariance2 * m_orbitPlaneVariance;

				// Tightness is distance per unit of scaled time: tightness 1 and a step of 0.02
				// move the particle at most 0.02.
				particle.Position = Vector3.MoveTowards(particle.Position, target, currentOrbitTightness);

				Vector3 orbitDir = position - target;
				orbitDir.Normalize();

				// Up crossed with the inward direction gives the tangent; velocity is replaced,
				// not added, so speed 5, third offset -1 and speed variance 0.2 give exactly 4.
				Vector3 cross = Vector3.Cross(up, orbitDir);
				particle.Velocity = cross * (m_orbitSpeed + particleVariance3 * m_orbitSpeedVariance * m_orbitSpeed);

				Vector3 targetRight;

				switch(m_cardNormal)
				{
					case CardNormal.FaceIn:
						targetRight = -direction;
						break;
					case CardNormal.FaceOut:
						targetRight = direction;
						break;
					case CardNormal.Random:
						targetRight = (particleIndex % 2 != 0) ? direction : -direction;
						break;
					default:
						targetRight = direction;
						break;
				}

				// The card looks along its travel with the chosen direction as up, turning at most
				// 60 degrees per unit of tightness-scaled time.
				particle.Rotation = Quaternion.RotateTowards(particle.Rotation, Quaternion.LookRotation(cross, targetRight), currentOrbitTightness * 60.0f);
				a_particles[particleIndex] = particle;
			}
		}

		private void OnDrawGizmosSelected()
		{
			Gizmos.color = new Color(0.5f, 0.5f, 0.0f, 1f);
			Gizmos.DrawWireSphere(transform.position, m_radius);

			Gizmos.color = new Color(1.0f, 0.5f, 0.0f, 1.0f);
			Gizmos.DrawLine(transform.position, transform.position + transform.up * m_radius * 2);
		}
	}
}
