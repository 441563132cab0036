/*
 * Sways a prop's local rotation around its starting rotation using Perlin noise whose speed and
 * size scale with the wind power. Refresh maps the state's wind amount to a power of 0, 0.5, 1 or
 * 2. UpdateMovement has no caller in this class; Start registers the prop with the environment
 * state manager along with the state-change subscription.
 */
using UnityEngine;

namespace Fentera.EnvironmentalStates
{
    public class EnvironmentStateWindAffectedProp : MonoBehaviour
    {
        // Private member data
        private Quaternion m_originalRotation;

        private Vector3 m_offset;

        [SerializeField]
        private Vector3 m_baseRotationAmplitude = new Vector3(1.0f, 1.0f, 1.0f);

        [SerializeField]
        private Vector3 m_baseRotationFrequency = new Vector3(1.0f, 1.0f, 1.0f);

        private float m_windPower = 1.0f;

        public void UpdateMovement()
        {
            // Perlin noise in about 0..1 is shifted and doubled to about -1..1 before scaling, so
            // with amplitude 1 and power 2 the angle swings up to about 2 degrees each way. A
            // power of 0 zeroes the angle, which leaves the original rotation.
            float rotX = ((Mathf.PerlinNoise((Time.time + m_offset.x) * m_baseRotationFrequency.x * m_windPower, 0.0f) - 0.5f) * 2.0f) * m_baseRotationAmplitude.x * m_windPower;
            float rotY = ((Mathf.PerlinNoise((Time.time + m_offset.y) * m_baseRotationFrequency.y * m_windPower, 0.0f) - 0.5f) * 2.0f) * m_baseRotationAmplitude.y * m_windPower;
            float rotZ = ((Mathf.PerlinNoise((Time.time + m_offset.z) * m_baseRotationFrequency.z * m_windPower, 0.0f) - 0.5f) * 2.0f) * m_baseRotationAmplitude.z * m_windPower;

            Vector3 eulerToApply = new Vector3(rotX, rotY, rotZ);

            // The noise rotation is applied to the rotation captured in Awake rather than the
            // current one, so it never builds up from frame to frame.
            transform.localRotation = Quaternion.Euler(eulerToApply) * m_originalRotation;
        }

        public void Refresh(EnvironmentState a_state)
        {
            switch(a_state.WindAmount)
            {
                case EnvironmentStateWindAmount.None:
                    m_windPower = 0.0f;
                    break;
                case EnvironmentStateWindAmount.Low:
                    m_windPower = 0.5f;
                    break;
                case EnvironmentStateWindAmount.Medium:
                    m_windPower = 1.0f;
                    break;
                case EnvironmentStateWindAmount.High:
                    m_windPower = 2.0f;
                    break;
            }
        }

        private void Awake()
        {
            m_originalRotation = transform.localRotation;
            // The world position seeds a time offset for each axis, so props at different places
            // sway out of step.
            m_offset = transform.position;
        }

        private void Start()
        {
            if(EnvironmentStateManager.Instance)
            {
                EnvironmentStateManager.Instance.OnCurrentStateChanged += Refresh;
                EnvironmentStateManager.Instance.AddWindAffectedProp(this);
            }
        }

        private void OnDestroy()
        {
            if(EnvironmentStateManager.Instance)
            {
                EnvironmentStateManager.Instance.OnCurrentStateChanged -= Refresh;
                EnvironmentStateManager.Instance.RemoveWindAffectedProp(this);
            }
        }
    }
}
