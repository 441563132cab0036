/*
 * Applies a manual combat applicant while the cycle alpha lies inside a window. On entering the
 * window it applies to the applicant's target, passing this transform, and plays an optional
 * effect. On leaving the window or on disable it reverts and plays another effect. The m_applied
 * flag makes each transition fire once. Trap and applicant are looked up on every access and are
 * not cached.
 */
using Fentera;
using System;
using UnityEngine;

namespace Fentera.Traps
{
    public class TrapCombatApplicantComponent : TrapComponentBase
    {
        [SerializeField, Range(0f, 1f)]
        private float m_activateAlpha = 0f;
        [SerializeField, Range(0f, 1f)]
        private float m_deactivateAlpha = 1f;
        [SerializeField]
        private string m_activateEffect = null;
        [SerializeField]
        private string m_deactivateEffect = null;

        private bool m_applied = false;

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

        private CombatApplicantManual CombatApplicant
        {
            get
            {
                return GetComponent<CombatApplicantManual>() ?? ObjectUtils.GetParent<CombatApplicantManual>(transform.parent);
            }
        }

        public override void OnUpdate(float a_alpha)
        {
            // The window excludes both ends. With the defaults 0 and 1, alpha 0.5 applies, while
            // alpha 0 or 1 reverts.
            if (a_alpha > m_activateAlpha && a_alpha < m_deactivateAlpha)
            {
                if (!m_applied)
                {
                    Apply();
                }
            }
            else if (m_applied)
            {
                Revert();
            }
        }

        /// <summary>
        /// Overrides the base hook, which Unity also calls as its OnDisable message, so disabling
        /// the object ends any active application.
        /// </summary>
        public override void OnDisable()
        {
            Revert();
        }

        private void Apply()
        {
            if (m_applied)
            {
                return;
            }
            m_applied = true;
            CombatApplicant.Apply(CombatApplicant.GetTarget(), transform);
            if (!string.IsNullOrEmpty(m_activateEffect))
            {
                // The activate and deactivate effects are only tried when a name is set.
                EffectSet.Trigger(m_activateEffect, Model);
            }
        }

        private void Revert()
        {
            if (!m_applied)
            {
                return;
            }

            m_applied = false;
            CombatApplicant.Revert(CombatApplicant.GetTarget());
            if (!string.IsNullOrEmpty(m_deactivateEffect))
            {
                EffectSet.Trigger(m_deactivateEffect, Model);
            }
        }
    }
}
