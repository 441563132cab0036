/*
 * Swings the local rotation out and back once per cycle: a triangle wave of the alpha, shaped by a
 * curve, scales the Euler offset.
 */
using Fentera;
using UnityEngine;

namespace Fentera.Traps
{
    public class TrapOscillateRotationComponent : TrapComponentBase
    {
        [SerializeField]
        private Vector3 m_rotationPerCycle = Vector3.zero;
        [SerializeField]
        private AnimationCurve m_movementCurve = AnimationCurve.EaseInOut(0, 0f, 1f, 1f);

        private Quaternion m_initialRotation;

        protected override void Awake()
        {
            base.Awake();

            m_initialRotation = transform.localRotation;
        }

        public override void OnUpdate(float a_alpha)
        {
            // An alpha near 0 restores the exact start rotation.
            if (Mathf.Approximately(a_alpha, 0f))
            {
                transform.localRotation = m_initialRotation;
                return;
            }

            float t = 0f;
            if (a_alpha < 0.5f)
            {
                t = a_alpha * 2f;
            }
            else
            {
                t = 1 - (a_alpha - 0.5f) * 2f;
            }

            t = m_movementCurve.Evaluate(t);
            t = Mathf.Clamp01(t);
            // The offset is applied after the start rotation, in local axes. For example, (0, 90,
            // 0) at alpha 0.25 gives t 0.5, which the default curve keeps at 0.5, so the object
            // turns 45 degrees about y.
            transform.localRotation = m_initialRotation * Quaternion.Euler(m_rotationPerCycle.x * t, m_rotationPerCycle.y * t, m_rotationPerCycle.z * t);
        }
    }
}
