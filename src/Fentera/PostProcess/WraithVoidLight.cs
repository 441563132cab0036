/*
 * Registers a WraithVoidLightSource with WraithVoid.Instance and copies this object's position,
 * radius and strength into it every Update. Registration is retried each frame until an instance
 * exists. OnDisable unregisters the light, so enabling it again registers it once more.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Fentera.PostProcess {
    public class WraithVoidLight : MonoBehaviour {
        [SerializeField]
        private float m_radius = 5.0f;

        [SerializeField][Range(0f, 1f)]
        private float m_strength = 1.0f;

        private WraithVoidLightSource m_light;
        private bool m_lightAdded;



        public float Radius {
            get { return m_radius; }
            set { m_radius = value; }
        }

        public float Strength {
            get { return m_strength; }
            set { m_strength = value; }
        }



        /// <summary>
        /// Moves m_radius linearly toward a_radius over a_time seconds, one step per frame. Update
        /// then forwards the changed radius to the light source.
        /// </summary>
        public IEnumerator FadeTo(float a_time, float a_radius) {
            float elapsedTime = 0.0f;
            float startingRadius = m_radius;

            while (elapsedTime < a_time) {
                m_radius = Mathf.Lerp(startingRadius, a_radius, elapsedTime / a_time);
                elapsedTime += Time.deltaTime;

                yield return null;
            }
        }



        /// <summary>
        /// The source object is created once and kept for the component's lifetime. The same object
        /// is added and removed on each enable and disable.
        /// </summary>
        private void Awake() {
            m_light = new WraithVoidLightSource();
        }

        private void OnDisable() {
            // Clearing m_lightAdded lets AttemptToAddLightIfRequired register the light again
            // after the component is re-enabled.
            if (WraithVoid.Instance && m_lightAdded) {
                WraithVoid.Instance.RemoveLight(m_light);
                m_lightAdded = false;
            }
        }

        private void Update() {
            AttemptToAddLightIfRequired();

            m_light.Position = transform.position;
            m_light.Radius = m_radius;
            m_light.Strength = Strength;
        }

        /// <summary>
        /// If WraithVoid.Instance does not exist yet, nothing happens and the next Update tries
        /// again.
        /// </summary>
        private void AttemptToAddLightIfRequired() {
            if (m_lightAdded) {
                return;
            }

            if (WraithVoid.Instance) {
                WraithVoid.Instance.AddLight(m_light);
                m_lightAdded = true;
            }
        }
    }
}
