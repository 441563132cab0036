/*
 * Runs a per-frame simulation over a list of card particles that are rendered elsewhere. Each
 * Update applies the registered forces, integrates drag, gravity, speed clamping and movement for
 * each particle, turns cards toward their motion, and then lets the forces override positions.
 * Spawn points and forces are collected from children in Awake and also register themselves when
 * enabled, and duplicate checks keep each in the lists once. Spawning picks a random spawn point,
 * or uses the world's own position if there are none.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentera.Particles
{
    public class CardParticleWorld : MonoBehaviour
    {
        /// <summary>
        /// Holds structs by value, so each edit must copy an element out, change it and write it
        /// back. The setter allows replacing the list or setting it to null, which Simulate, the
        /// respawn and reset helpers and the gizmo drawing check for.
        /// </summary>
        List<CardParticle> m_particles = new List<CardParticle>(100);
        /// <summary>
        /// The relevant particle data for this world. This data should be used to render the cards in this world.
        /// </summary>
        public List<CardParticle> Particles
        {
            get { return m_particles; }
            set { m_particles = value; }
        }

        [SerializeField] bool m_useGravity = true;
        /// <summary>
        /// Sets the world to use gravity or not.
        /// </summary>
        public bool UseGravity
        {
            get { return m_useGravity; }
            set { m_useGravity = value; }
        }

        [SerializeField] Vector3 m_gravity = new Vector3(0f, -9.8f, 0f);
        /// <summary>
        /// The gravity to use in this world.
        /// </summary>
        public Vector3 Gravity
        {
            get { return m_gravity; }
            set { m_gravity = value; }
        }

        /// <summary>
        /// Multiplies the frame time, so 2 runs the world twice as fast and a negative value runs
        /// the integration backwards.
        /// </summary>
        [SerializeField] [Range(-2, 2)] float m_simulationScale = 1;
        /// <summary>
        /// The simulate the world at a faster of slower rate (could also be negative to simulate in reverse)
        /// </summary>
        public float SimulationScale
        {
            get
            {
                return m_simulationScale;
            }
            set
            {
                m_simulationScale = value;
            }
        }

        /// <summary>
        /// Fraction of velocity kept per second of scaled time; Simulate turns it into a per-frame
        /// factor with Mathf.Pow.
        /// </summary>
        [SerializeField] float m_drag = 0.98f;
        /// <summary>
        /// The amount of particle drag applied to particles each second.
        /// </summary>
        public float Drag
        {
            get
            {
                return m_drag;
            }
            set
            {
                m_drag = value;
            }
        }

        [SerializeField] float m_maximumParticleVelocity = 30;
        /// <summary>
        /// The maximum velocity of each particle. Particle velocities that are above this value will be clamped down.
        /// </summary>
        public float MaximumParticleVelocity
        {
            get { return m_maximumParticleVelocity; }
            set { m_maximumParticleVelocity = value; }
        }

        [SerializeField] bool m_alignCardsToMovementDirection = true;
        /// <summary>
        /// Sets the rotation of the particles to face in the direction its moving.
        /// </summary>
        public bool AlignCardsToMovementDirection
        {
            get { return m_alignCardsToMovementDirection; }
            set { m_alignCardsToMovementDirection = value; }
        }
        
        List<Forces.ICardParticleForce> m_forces = new List<Forces.ICardParticleForce>(10);
        List<CardParticleSpawnPoint> m_spawnPoints = new List<CardParticleSpawnPoint>(10);

        void Awake()
        {
            FindAllSpawnPointsInWorld();
            FindAllForcesInWorld();
        }

        void Update()
        {
            Simulate();
        }

        void Simulate()
        {
            if (m_particles == null)
            {
                return;
            }

            // Time.smoothDeltaTime evens out steps across frame spikes, and scaling it here makes
            // SimulationScale affect drag, gravity, movement and rotation alike.
            float scaledDeltaTime = Time.smoothDeltaTime * m_simulationScale;
            // Raising drag to the power of the frame time keeps the loss per second independent of
            // frame rate: at 0.98 and a 0.5 second step the factor is about 0.99, and two such
            // steps give 0.98.
            float scaledDrag = Mathf.Pow(m_drag, scaledDeltaTime);

            // apply forces that don't override the position directly
            for (int f = 0; f < m_forces.Count; f++)
            {
                m_forces[f].ApplyForceToParticles(ref m_particles, scaledDeltaTime);
            }

            // move particles
            for (int i = 0; i < m_particles.Count; i++)
            {
                // List indexing returns a copy of the struct, so the assignment at the end of the
                // loop is what stores the changes.
                CardParticle particle = m_particles[i];

                particle.Velocity *= scaledDrag;

                if (m_useGravity)
                {
                    particle.Velocity += m_gravity * scaledDeltaTime;
                }

                // The clamp comes after gravity, so the limit caps the speed actually used for
                // this frame's movement.
                particle.Velocity = Vector3.ClampMagnitude(particle.Velocity, m_maximumParticleVelocity);

                particle.Position += particle.Velocity * scaledDeltaTime;

                // Zero velocity is skipped because LookRotation needs a non-zero direction.
                // Rotation turns at most 60 degrees per second of scaled time, so cards swing
                // round gradually instead of snapping.
                if (m_alignCardsToMovementDirection && particle.Velocity.sqrMagnitude > 0)
                {
                    float rotateSpeed = 60 * scaledDeltaTime;
                    particle.Rotation = Quaternion.RotateTowards(particle.Rotation, Quaternion.LookRotation(particle.Velocity.normalized, Vector3.forward), rotateSpeed);
                }

                m_particles[i] = particle;
            }

            // apply overrides that move the particles directly
            for (int f = 0; f < m_forces.Count; f++)
            {
                m_forces[f].ApplyOverrideToParticles(ref m_particles, scaledDeltaTime);
            }
        }

        #region Spawning
        /// <summary>
        /// Resets the particle first, so with no spawn points it sits at this object's position
        /// with zero velocity and identity rotation.
        /// </summary>
        public void SpawnParticle(ref CardParticle a_particle)
        {
            a_particle.Reset();

            if (m_spawnPoints.Count > 0)
            {
                CardParticleSpawnPoint spawnPoint = m_spawnPoints[Random.Range(0, m_spawnPoints.Count)];
                spawnPoint.SpawnParticle(ref a_particle);
            }
            else
            {
                a_particle.Position = transform.position;
            }
        }

        /// <summary>
        /// Keeps the particle count and re-places every particle through SpawnParticle, each one
        /// picking its own random spawn point.
        /// </summary>
        public void RespawnAllParticles()
        {
            if (m_particles == null)
            {
                return;
            }

            for (int i = 0; i < m_particles.Count; i++)
            {
                CardParticle particle = m_particles[i];
                SpawnParticle(ref particle);
                m_particles[i] = particle;
            }
        }

        public void ResetAllParticles()
        {
            if (m_particles == null)
            {
                return;
            }

            for (int i = 0; i < m_particles.Count; i++)
            {
                CardParticle particle = m_particles[i];
                particle.Reset();
                m_particles[i] = particle;
            }
        }

        public void AddParticle()
        {
            CardParticle particle = new CardParticle();
            SpawnParticle(ref particle);

            m_particles.Add(particle);
        }

        /// <summary>
        /// Removes the last particle and returns it; with an empty list it returns a default
        /// CardParticle and changes nothing.
        /// </summary>
        public CardParticle RemoveParticle()
        {
            CardParticle particle = new CardParticle();

            if (m_particles.Count > 0)
            {
                int index = m_particles.Count - 1;
                particle = m_particles[index];
                m_particles.RemoveAt(index);
            }

            return particle;
        }

        public void RemoveParticleAt(int a_index)
        {
            if (m_particles.Count > a_index)
            {
                m_particles.RemoveAt(a_index);
            }
        }

        public void RemoveAllParticles()
        {
            m_particles.Clear();
        }        
        #endregion

        #region World Forces and Spawn Points
        /// <summary>
        /// The Contains check matters because a force can be added both by the Awake scan and by
        /// its own OnEnable.
        /// </summary>
        public void Add(Forces.ICardParticleForce a_force)
        {
            if (!m_forces.Contains(a_force))
            {
                m_forces.Add(a_force);
            }
        }

        public void Remove(Forces.ICardParticleForce a_force)
        {
            m_forces.Remove(a_force);
        }

        public void Add(CardParticleSpawnPoint a_spawnPoint)
        {
            if (!m_spawnPoints.Contains(a_spawnPoint))
            {
                m_spawnPoints.Add(a_spawnPoint);
            }
        }

        public void Remove(CardParticleSpawnPoint a_spawnPoint)
        {
            m_spawnPoints.Remove(a_spawnPoint);
        }

        /// <summary>
        /// Runs in Awake and finds only active child components that derive from
        /// CardParticleBaseForce.
        /// </summary>
        void FindAllForcesInWorld()
        {
            Forces.CardParticleBaseForce[] forces = GetComponentsInChildren<Forces.CardParticleBaseForce>();

            foreach(Forces.CardParticleBaseForce force in forces)
            {
                Add(force);
            }
        }

        void FindAllSpawnPointsInWorld()
        {
            CardParticleSpawnPoint[] spawners = GetComponentsInChildren<CardParticleSpawnPoint>();

            foreach (CardParticleSpawnPoint spawner in spawners)
            {
                Add(spawner);
            }
        }
        #endregion

        /// <summary>
        /// In the editor, draws each particle of the selected world as a flat, card-sized box
        /// oriented by its rotation, plus an orange line showing one second of velocity.
        /// </summary>
        void OnDrawGizmosSelected()
        {
            if (m_particles == null)
            {
                return;
            }

            for (int i = 0; i < m_particles.Count; i++)
            {
                CardParticle particle = m_particles[i];
                Matrix4x4 trs = Matrix4x4.TRS(particle.Position, m_particles[i].Rotation, new Vector3(0.09f, 0.005f, 0.18f));

                Gizmos.matrix = trs;
                Gizmos.color = new Color(0, 0.5f, 1, 1);
                Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
                Gizmos.matrix = Matrix4x4.identity;
                Gizmos.color = new Color(1, 0.5f, 0, 1);
                Gizmos.DrawLine(particle.Position, m_particles[i].Position + m_particles[i].Velocity);
            }
        }
    }
}
