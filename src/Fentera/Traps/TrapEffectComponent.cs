/*
 * Plays effects from the trap's EffectSet along a cycle. Two kinds of effect run independently:
 * one pair fires on entering and leaving an alpha window, and a once-off fires each time the alpha
 * passes a threshold. All of them use an EffectContext built in Start. The alpha is offset and
 * wrapped first, so the timing can be shifted within the cycle.
 */
using Fentera;
using System;
using UnityEngine;

namespace Fentera.Traps
{
    public class TrapEffectComponent : TrapComponentBase
    {
        [Header("General Settings")]
        [SerializeField]
        private float m_alphaOffset = 0f;

        [Header("Activate/Deactivate Settings")]
        [SerializeField, Range(0f, 1f)]
        private float m_activateAlpha = 0f;
        [SerializeField, Range(0f, 1f)]
        private float m_deactivateAlpha = 1f;
        [SerializeField]
        private string m_activateEffect = null;
        [SerializeField]
        private string m_deactivateEffect = null;

        [Header("OnceOff Settings")]
        [SerializeField, Range(0f, 1f)]
        private float m_onceOffAlpha = 0.5f;
        [SerializeField]
        private string m_onceOffEffect = null;

        private bool m_applied = false;
        private bool m_onceOffPlayed = false;
        /// <summary>
        /// Starts at 1, so the first update, whose wrapped alpha is below 1, clears
        /// m_onceOffPlayed.
        /// </summary>
        private float m_onceOffPlayedAtAlpha = 1f;

        private EffectContext m_effectContext;

        protected Trap Trap
        {
            get
            {
                return GetComponent<Trap>() ?? ObjectUtils.GetParent<Trap>(transform.parent);
            }
        }

        private Model Model
        {
            get
            {
                return Trap.GetModel();
            }
        }

        private EffectSet EffectSet
        {
            get
            {
                return Trap.GetEffectSet();
            }
        }

        private void Start()
        {
            // Position and rotation are captured once here, so effects use the pose the object had
            // at Start.
            m_effectContext = new EffectContext();
            m_effectContext.Transform = transform;
            m_effectContext.Position = transform.position;
            m_effectContext.Rotation = transform.rotation;
        }

        public override void OnUpdate(float a_alpha)
        {
            a_alpha += m_alphaOffset;
            a_alpha %= 1f;

            // The window excludes both ends. With the defaults 0 and 1, a wrapped alpha of exactly
            // 0 deactivates and anything above it activates.
            if (a_alpha > m_activateAlpha && a_alpha < m_deactivateAlpha)
            {
                if (!m_applied)
                {
                    Activate();
                }
            }
            else if (m_applied)
            {
                Deactivate();
            }

            // A drop below the alpha at which the once-off last played means the cycle wrapped, so
            // it is allowed again. For example, with threshold 0.5, playing at 0.52 records 0.52.
            // A later 0.05 resets the flag, and 0.55 plays it again.
            if (a_alpha < m_onceOffPlayedAtAlpha)
            {
                m_onceOffPlayed = false;
            }

            if (!m_onceOffPlayed && a_alpha > m_onceOffAlpha)
            {
                m_onceOffPlayedAtAlpha = a_alpha;
                PlayOnceOff();
            }
        }

        private void Activate()
        {
            if (m_applied)
            {
                return;
            }
            m_applied = true;
            if (!string.IsNullOrEmpty(m_activateEffect))
            {
                EffectSet.Trigger(m_activateEffect, Model, m_effectContext);
            }
        }

        private void Deactivate()
        {
            if (!m_applied)
            {
                return;
            }

            m_applied = false;            
            if (!string.IsNullOrEmpty(m_deactivateEffect))
            {
                EffectSet.Trigger(m_deactivateEffect, Model, m_effectContext);
            }
        }

        private void PlayOnceOff()
        {
            if (m_onceOffPlayed)
            {
                return;
            }

            m_onceOffPlayed = true;
            if (!string.IsNullOrEmpty(m_onceOffEffect))
            {
                EffectSet.Trigger(m_onceOffEffect, Model, m_effectContext);
            }
        }
    }
}
