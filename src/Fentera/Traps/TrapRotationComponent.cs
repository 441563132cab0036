/*
 * Spins the object through whole turns per cycle, lerping Euler angles from a stored start to a
 * target and mapping the alpha through a curve.
 */
using Fentera;
using UnityEngine;

namespace Fentera.Traps
{
    public class TrapRotationComponent : TrapComponentBase
    {
        [SerializeField]
        private Vector3 m_rotationsPerCycle = Vector3.zero;
        [SerializeField]
        private AnimationCurve m_movementCurve = AnimationCurve.Linear(0, 0f, 1f, 1f);

        private Quaternion m_initialRotation;
        private Vector3 m_targetRotationEuler = Vector3.zero;
        private Vector3 m_previousRotationEuler = Vector3.zero;

        protected override void Awake()
        {
            base.Awake();

            m_initialRotation = transform.localRotation;
            // The target is stored as Euler degrees, so several turns survive interpolation. For
            // example, 2 rotations on y gives 720, and alpha 0.5 on a linear curve gives 360.
            m_targetRotationEuler = new Vector3(360f * m_rotationsPerCycle.x, 360f * m_rotationsPerCycle.y, 360f * m_rotationsPerCycle.z);
        }

        public override void OnUpdate(float a_alpha)
        {
            // The alpha is clamped before the curve, so values past 1 hold the final angle.
            a_alpha = m_movementCurve.Evaluate(Mathf.Clamp01(a_alpha));
            transform.localRotation = m_initialRotation * Quaternion.Euler(Vector3.Lerp(m_previousRotationEuler, m_targetRotationEuler, a_alpha));
        }

        public override void OnCycleComplete()
        {
        }
    }
}
