/*
 * Scales the object from its start size toward a per-axis multiple, using an offset, wrapped alpha
 * mapped through a curve.
 */
using Fentera;
using UnityEngine;

namespace Fentera.Traps
{
    public class TrapScaleComponent : TrapComponentBase
    {
        [SerializeField]
        private Vector3 m_scaleChange = Vector3.one;
        [SerializeField]
        private AnimationCurve m_movementCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        [SerializeField]
        private float m_alphaOffset = 0f;

        private Vector3 m_initialScale;
        private Vector3 m_targetScale;

        protected override void Awake()
        {
            base.Awake();

            m_initialScale = transform.localScale;
            // Multiplied per axis. For example, a start of (2, 2, 2) with a change of (1, 0.5, 1)
            // targets (2, 1, 2).
            m_targetScale = new Vector3(m_initialScale.x * m_scaleChange.x, m_initialScale.y * m_scaleChange.y, m_initialScale.z * m_scaleChange.z);
        }

        public override void OnUpdate(float a_alpha)
        {
            a_alpha += m_alphaOffset;
            a_alpha %= 1f;

            a_alpha = m_movementCurve.Evaluate(Mathf.Clamp01(a_alpha));
            // Vector3.Lerp clamps, so curve values outside 0 to 1 stop at the start or target
            // scale.
            transform.localScale = Vector3.Lerp(m_initialScale, m_targetScale, a_alpha);
        }

        public override void OnCycleComplete()
        {
        }
    }
}
