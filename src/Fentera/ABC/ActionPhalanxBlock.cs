/*
 * Keeps an AI actor in a phalanx block that drops when a condition fails and can resume only after
 * a cooldown. Begin forces blocking on, and each Process sets it from the condition. Every change
 * toggles the controller's Blocking flag and triggers the matching vulnerable start or stop
 * effect.
 */
using UnityEngine;

namespace Fentera.ABC
{
    public class ActionPhalanxBlock : Action, IActionCondition
    {
        [SerializeField]
        private ConditionAND m_blockCondition = null;

        /// <summary>
        /// Minimum seconds between a block break and the block resuming.
        /// </summary>
        [SerializeField]
        private float m_blockBreakDuration = 3f;

        private bool m_blocking = false;
        private float m_blockBreakStartTime = 0f;

        private Controller Controller { get { return Actor.GetComponent<Controller>(); } }
        private AnimatorProxy Animator { get { return Controller.Animator; } }

        public override bool Begin()
        {
            if(!base.Begin()) { return false; }

            SetBlocking(true, true);
            return true;
        }

        public override bool Process()
        {
            if(!base.Process()) { return false; }

            SetBlocking(CheckBlockConditions());

            return true;
        }

        public override void Complete()
        {
            Controller controller = Controller;
            Model model = controller.Model;
            EffectSet effectSet = controller.EffectSet;

            if(effectSet != null && model != null)
            {
                // Stops the vulnerable effect whatever state the block was in when the action
                // ends.
                effectSet.Trigger("phalanx_vulnerable_stop", model);
            }

            base.Complete();
        }

        private void SetBlocking(bool a_blocking, bool a_force = false)
        {
            if(!a_force)
            {
                if(m_blocking == a_blocking) { return; }
                // Example: the block breaks at Time.time 10 with a duration of 3. Conditions
                // passing at 12 are ignored, and blocking resumes from 13.
                if(a_blocking && Time.time < (m_blockBreakStartTime + m_blockBreakDuration)) { return; }
            }

            m_blocking = a_blocking;

            Controller controller = Controller;
            EffectSet effectSet = controller.EffectSet;
            Model model = controller.Model;

            if(m_blocking)
            {
                controller.Blocking = true;
                // Entering a block also clears the controller's Flurried value.
                controller.Flurried = null;

                if(effectSet != null && model != null)
                {
                    effectSet.Trigger("phalanx_vulnerable_stop", model);
                }
            }
            else
            {
                m_blockBreakStartTime = Time.time;
                controller.Blocking = false;

                if(effectSet != null && model != null)
                {
                    effectSet.Trigger("phalanx_vulnerable_start", model);
                }
            }
        }

        private bool CheckBlockConditions()
        {
            // A missing condition counts as passing, keeping the actor blocking.
            return m_blockCondition == null ? true : m_blockCondition.Check();
        }

        public int CheckCost { get { return 1; } }

        /// <summary>
        /// True while blocking or while the action is not running, so it is false only during a
        /// broken block.
        /// </summary>
        public bool Check() { return m_blocking || !IsRunning; }
    }
}
