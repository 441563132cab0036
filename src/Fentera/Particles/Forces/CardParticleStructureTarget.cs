/*
 * Pulls particles onto a fixed arrangement of card slots: the transforms of
 * CardParticleStructureCard components on this object and its children. Each override pass moves
 * particle i toward slot i modulo the slot count, in both position and rotation. The slot array is
 * rebuilt in Awake and whenever slot gizmos are drawn, so outside gizmo drawing, slots added after
 * Awake are not picked up.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Fentera.Particles.Forces
{
	public class CardParticleStructureTarget : CardParticleBaseForce
	{
		[SerializeField]
		private bool m_moveAllParticles;

		[SerializeField]
		private bool m_alwaysDrawGizmos;

		[SerializeField]
		[Range(0.0f, 60.0f)]
		private float m_tightness = 1.0f;

		[SerializeField]
		private float m_rotationStep = 120.0f;

		/// <summary>
		/// Slot transforms in GetComponentsInChildren order, which decides which particle goes to
		/// which slot.
		/// </summary>
		private Transform[] m_targetTransforms;

		public float Tightness
		{
			get { return m_tightness; }
			set { m_tightness = value; }
		}

		public float RotationStep
		{
			get { return m_rotationStep; }
			set { m_rotationStep = value; }
		}

		public bool MoveAllParticles
		{
			get { return m_moveAllParticles; }
			set { m_moveAllParticles = value; }
		}

		public bool AlwaysDrawGizmos
		{
			get { return m_alwaysDrawGizmos; }
			set { m_alwaysDrawGizmos = value; }
		}

		private void Awake()
		{
			UpdateTargets();
		}

		private void Update()
		{

		}

		public override void ApplyForceToParticles(ref List<CardParticle> a_particles, float a_scaledDeltaTime)
		{
		}

		public override void ApplyOverrideToParticles(ref List<CardParticle> a_particles, float a_scaledDeltaTime)
		{
			if(m_targetTransforms == null || m_targetTransforms.Length == 0)
			{
				return;
			}

			float currentTightness = Tightness * a_scaledDeltaTime;
			int numTargets = a_particles.Count;
			// With 5 particles and 3 slots, only the first 3 move when this is off; when on, all 5
			// move and particles 3 and 4 share slots 0 and 1.
			if (!MoveAllParticles)
			{
				numTargets = Mathf.Min(numTargets, m_targetTransforms.Length);
			}
			for (int particleIndex = 0; particleIndex < numTargets; ++particleIndex)
			{
				CardParticle particle = a_particles[particleIndex];
				int index = particleIndex % m_targetTransforms.Length;
				particle.Position = Vector3.MoveTowards(particle.Position, m_targetTransforms[index].position, currentTightness);
				// Turns at most tightness × rotation step degrees per unit of scaled time, 120
				// with the defaults.
				particle.Rotation = Quaternion.RotateTowards(particle.Rotation, m_targetTransforms[index].rotation, currentTightness * m_rotationStep);
				a_particles[particleIndex] = particle;
			}
		}

		private void OnDrawGizmos()
		{
			// Lets the slot outlines show even when the object isn't selected.
			if(AlwaysDrawGizmos)
			{
				OnDrawGizmosSelected();
			}
		}

		private void OnDrawGizmosSelected()
		{
			UpdateTargets();

			if(m_targetTransforms == null || m_targetTransforms.Length == 0)
			{
				return;
			}

			for (int transformIndex = 0; transformIndex < m_targetTransforms.Length; ++transformIndex)
			{
				Vector3 position = m_targetTransforms[transformIndex].position;
				Quaternion rotation = m_targetTransforms[transformIndex].rotation;

				Matrix4x4 cubeTransform = Matrix4x4.TRS(position, rotation, new Vector3(0.09f, 0.005f, 0.18f));
				Gizmos.matrix = cubeTransform;
				Gizmos.color = new Color(0.0f, 0.5f, 1.0f, 1f);
				Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
				Gizmos.matrix = Matrix4x4.identity;

				Gizmos.color = new Color(1.0f, 0.5f, 0.0f, 1.0f);
				Gizmos.DrawLine(position, position + m_targetTransforms[transformIndex].up * 0.1f);
			}

			Gizmos.matrix = Matrix4x4.identity;
		}

		private void UpdateTargets()
		{
			CardParticleStructureCard[] targets = base.GetComponentsInChildren<CardParticleStructureCard>();
			m_targetTransforms = new Transform[targets.Length];

			for (int targetIndex = 0; targetIndex < targets.Length; ++targetIndex)
			{
				m_targetTransforms[targetIndex] = targets[targetIndex].transform;
			}
		}
	}
}
