/*
 * Shows or hides its own GameObject while the cycle alpha lies inside a window. m_turnOn chooses
 * whether being inside the window means active or inactive.
 */
using Fentera;
using System;
using UnityEngine;

namespace Fentera.Traps
{
    public class TrapToggleComponent : TrapComponentBase
    {
        [SerializeField, Range(0f, 1f)]
        private float m_activateAlpha = 0f;
        [SerializeField, Range(0f, 1f)]
        private float m_deactivateAlpha = 1f;

        [SerializeField]
        private bool m_turnOn = true;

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

        /// <summary>
        /// Start hides the object and clears the flag, so the first update inside the window sets
        /// it to m_turnOn.
        /// </summary>
        void Start()
        {
            m_applied = false;
            gameObject.SetActive(false);
        }

        public override void OnUpdate(float a_alpha)
        {
            // The window excludes both ends. With the defaults 0 and 1, alpha 0 or 1 counts as
            // outside.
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
        }

        private void Activate()
        {
            if (m_applied)
            {
                return;
            }
            m_applied = true;
            gameObject.SetActive(m_turnOn);
        }

        private void Deactivate()
        {
            if (!m_applied)
            {
                return;
            }

            m_applied = false;
            // With m_turnOn false this inverts: the object is hidden inside the window and shown
            // outside it.
            gameObject.SetActive(!m_turnOn);
        }
    }
}
