/*
 * Keeps one WorldDarkenLightSource in step with this object: Awake creates it, the first Update
 * after enabling passes it to WorldDarken.AddLight, every Update copies position, radius, exponent
 * and strength into it, and OnDisable passes it to WorldDarken.RemoveLight. FadeTo only animates
 * the radius and must be run with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

namespace Fentera.PostProcess
{
    public class WorldDarkenLight : MonoBehaviour
    {
        [SerializeField] private float m_radius = 5.0f;
        [Range(0.01f, 10.0f)]
        [SerializeField] private float m_exponent = 4.0f;
        [Range(0.0f, 1.0f)]
        [SerializeField] private float m_strength = 1.0f;
        public float Radius { get { return m_radius; } set { m_radius = value; } }
        public float Exponent { get { return m_exponent; } set { m_exponent = value; } }
        public float Strength { get { return m_strength; } set { m_strength = value; } }

        private WorldDarkenLightSource m_light;
        /// <summary>
        /// Stops the same source being added twice; it is cleared on disable so that re-enabling
        /// adds the source again on the next Update.
        /// </summary>
        private bool m_lightAdded = false;

        /// <summary>
        /// Moves m_radius linearly from its starting value to a_radius over a_time seconds of
        /// scaled time, then sets a_radius exactly; going from 5 to 10 over 2 seconds gives about
        /// 7.5 after 1 second. With a_time of zero or less the loop is skipped and the radius is
        /// set at once.
        /// </summary>
        public IEnumerator FadeTo(float a_time, float a_radius)
        {
            float elapsedTime = 0.0f;
            float startingRadius = m_radius;
            while(elapsedTime < a_time)
            {
                m_radius = Mathf.Lerp(startingRadius, a_radius, elapsedTime / a_time);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            m_radius = a_radius;
        }

        private void Awake()
        {
            m_light = new WorldDarkenLightSource();
        }

        private void OnDisable()
        {
            // Remove all lights on disable
            if(m_lightAdded)
            {
                WorldDarken.RemoveLight(m_light);
                m_lightAdded = false;
            }
        }

        private void Update()
        {
            AttemptToAddLightIfRequired();
            m_light.Position = transform.position;
            m_light.Radius = m_radius;
            m_light.Exponent = m_exponent;
            m_light.Strength = m_strength;
        }

        private void AttemptToAddLightIfRequired()
        {
            if(m_lightAdded)
            {
                return;
            }

            WorldDarken.AddLight(m_light);
            m_lightAdded = true;
        }

        // Draw radius when selected in editor
        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, m_radius);
        }
    }
}
