/*
 * Moves the object out from its start position and back once per cycle. The alpha becomes a
 * triangle wave shaped by a curve. Optionally the curve is only partly blended in, by a random
 * amount fixed in Awake.
 */
using Fentera;
using System;
using UnityEngine;

namespace Fentera.Traps
{
    public class TrapOscillatePositionComponent : TrapComponentBase
    {
        [SerializeField]
        private Vector3 m_movementPerCycle = Vector3.zero;
        [SerializeField]
        private AnimationCurve m_movementCurve = AnimationCurve.EaseInOut(0, 0f, 1f, 1f);
        [SerializeField]
        private float m_alphaOffset = 0f;
        [SerializeField]
        private bool m_randomizeCurveContribution = false;

        private Vector3 m_initialPosition;
        private float m_curveContribution = 0f;

        protected override void Awake()
        {
            base.Awake();

            m_initialPosition = transform.localPosition;

            if (m_randomizeCurveContribution)
            {
                // doing this in Awake so that the value is stable across Triggers.
                m_curveContribution = UnityEngine.Random.Range(0f, 1f);
            }
        }

        public override void OnUpdate(float a_alpha)
        {
            a_alpha += m_alphaOffset;
            a_alpha %= 1f;

            // A wrapped alpha near 0 snaps exactly to the start position, so each cycle begins
            // without drift.
            if (Mathf.Approximately(a_alpha, 0f))
            {
                transform.localPosition = m_initialPosition;
                return;
            }

            float t = 0f;
            // Triangle wave: alpha 0.25 gives t 0.5, 0.5 gives 1, and 0.75 gives 0.5 again.
            if (a_alpha < 0.5f)
            {
                t = a_alpha * 2f;
            }
            else
            {
                t = 1 - (a_alpha - 0.5f) * 2f;
            }

            if (m_randomizeCurveContribution)
            {
                // The blend runs between the linear t and the curved value. For example, a
                // contribution of 0.3 takes 30% of the curve's shaping.
                t = Mathf.Lerp(t, m_movementCurve.Evaluate(t), m_curveContribution);
            }
            else
            {
                t = m_movementCurve.Evaluate(t);
            }
            // Clamped so curve overshoot never pushes the object past m_movementPerCycle.
            t = Mathf.Clamp01(t);
            transform.localPosition = m_initialPosition + m_movementPerCycle * t;
        }
    }
}
