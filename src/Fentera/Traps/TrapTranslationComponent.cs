/*
 * Moves the object from its start position toward a fixed offset, using an offset, wrapped alpha
 * mapped through a curve.
 */
using Fentera;
using UnityEngine;

namespace Fentera.Traps
{
    public class TrapTranslationComponent : TrapComponentBase
    {
        [SerializeField]
        private Vector3 m_movementPerCycle = Vector3.zero;
        [SerializeField]
        private AnimationCurve m_movementCurve = AnimationCurve.Linear(0, 0f, 1f, 1f);
        [SerializeField]
        private float m_alphaOffset = 0f;

        private Vector3 m_initialPosition;
        private Vector3 m_targetPosition;

        protected override void Awake()
        {
            base.Awake();

            m_initialPosition = transform.localPosition;
            // The target is fixed in Awake, so later edits to m_movementPerCycle have no effect.
            m_targetPosition = m_initialPosition + m_movementPerCycle;
        }

        public override void OnUpdate(float a_alpha)
        {
            a_alpha += m_alphaOffset;
            a_alpha %= 1f;

            a_alpha = m_movementCurve.Evaluate(Mathf.Clamp01(a_alpha));
            // LerpUnclamped lets curve values above 1 or below 0 carry the object past the target
            // or behind the start.
            transform.localPosition = Vector3.LerpUnclamped(m_initialPosition, m_targetPosition, a_alpha);
        }

        public override void OnCycleComplete()
        {
        }
    }
}
