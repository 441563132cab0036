/*
 * Places new card particles on a sphere around this object and gives them a speed. It registers
 * with the nearest CardParticleWorld above it while enabled, and the world picks one registered
 * point at random for each spawn.
 */
using UnityEngine;

namespace Fentera.Particles
{
    public class CardParticleSpawnPoint : MonoBehaviour
    {
        [SerializeField] [Range(0, 20)] float m_radius = 0.2f;
        /// <summary>
        /// The radius around the world position to spawn cards.
        /// </summary>
        public float Radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        [SerializeField] [Range(0, 20)] float m_velocity = 1;
        /// <summary>
        /// The velocity of the spawned card.
        /// </summary>
        public float Velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }

        [SerializeField] bool m_randomizeVelocity = false;
        /// <summary>
        /// Randomize the spawned card velocity rather than spawning them exploding outwards.
        /// </summary>
        public bool RandomizeVelocity
        {
            get
            {
                return m_randomizeVelocity;
            }
            set
            {
                m_randomizeVelocity = value;
            }
        }

        CardParticleWorld m_world;

        /// <summary>
        /// The direction is normalized, so the position lies on the sphere's surface at m_radius
        /// rather than inside it. With randomization off, the same direction is reused for
        /// velocity, so cards fly outward from the centre: radius 0.2 and velocity 1 put a card 0.2
        /// units out, moving away at 1 unit per second.
        /// </summary>
        public void SpawnParticle(ref CardParticle a_particle)
        {
            Vector3 randomDirection = new Vector3(Random.Range(-1, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            randomDirection.Normalize();
            a_particle.Position = transform.position + (randomDirection * m_radius);

            if (m_randomizeVelocity)
            {
                randomDirection = new Vector3(Random.Range(-1, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
                randomDirection.Normalize();
            }

            a_particle.Velocity = randomDirection * m_velocity;
        }

        /// <summary>
        /// Caches the world before OnEnable uses it; with no CardParticleWorld among the parents,
        /// this point never registers.
        /// </summary>
        void Awake()
        {
            m_world = GetComponentInParent<CardParticleWorld>();    
        }

        void OnEnable()
        {
            if(m_world)
            {
                m_world.Add(this);
            }
        }

        void OnDisable()
        {
            if(m_world)
            {
                m_world.Remove(this);
            }
        }

        void OnDrawGizmos()
        {
            Gizmos.color = new Color(0, 0.5f, 1, 1);
            Gizmos.DrawWireSphere(transform.position, m_radius);
        }
    }
}
