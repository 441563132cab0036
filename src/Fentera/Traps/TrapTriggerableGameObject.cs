/*
 * Toggles its own GameObject's active state on each trigger, or only on the first trigger when
 * one-shot. Disable does nothing.
 */
namespace Fentera.Traps
{
    using UnityEngine;

    public class TrapTriggerableGameObject : Triggerable
    {
        [SerializeField] private bool m_oneShot = true;

        private bool m_hasTriggered = false;


        // Triggerable interface.
        public override void Trigger()
        {
            if (!m_oneShot || (m_hasTriggered == false && m_oneShot))
            {
                // A second accepted trigger restores the original active state.
                gameObject.SetActive(!gameObject.activeSelf);
                m_hasTriggered = true;
            }
        }

        // Triggerable interface.
        public override void Disable()
        {
        }
    }
}
