/*
 * Scales the cycle time of a set of traps toward a target value and, optionally, back again, using
 * a small state machine that Update advances. Trigger records each trap's current CycleTimeScale
 * and starts the first transition. UpdateTransitionTo then eases every trap from its recorded
 * value to m_targetTimeScale over m_transitionLength seconds. If reverting is on, the controller
 * waits m_revertAfterTime seconds, then UpdateTransitionFrom eases back to the recorded values and
 * ends in idle. Named effects fire at each phase change, and only an idle controller accepts a new
 * trigger.
 */
namespace Fentera.Traps
{
    using System;
    using UnityEngine;

    // This trigger allows time dilation/acceleration to be performed on a set of traps.
    // When activated via trigger, the time scale will be gradually changed to the TargetTimeScale over TransitionLength seconds.
    // After this, it will gradually change back to the original scale if the RevertTimeScale flag is set.

    [SelectionBase]
    public class TrapTimeController : Triggerable
    {
        /// <summary>
        /// The phases run idle, then transitioningTo, then either straight back to idle or through
        /// waiting and transitioningFrom to idle.
        /// </summary>
        private enum TrapTimeControllerState
        {
            idle = 0,
            transitioningTo = 1,
            waiting = 2,
            transitioningFrom = 3,
        }


        /// <summary>
        /// When false, the cycle ends after the first transition and the traps keep the target
        /// scale.
        /// </summary>
        [SerializeField] private bool m_revertTimeScale = false;
        [SerializeField] private float m_transitionLength = 3f;
        /// <summary>
        /// The inspector limits this to 0 through 10.
        /// </summary>
        [SerializeField, Range(0, 10)] private float m_targetTimeScale = 0.25f;
        [SerializeField] private float m_revertAfterTime = 10f;
        [SerializeField] private Trap[] m_traps;

        [Header("Effects")]
        [SerializeField] private string m_transitionStarted = "transitionStarted";
        [SerializeField] private string m_transitionComplete = "transitionComplete";
        [SerializeField] private string m_waitStarted = "waitStarted";
        [SerializeField] private string m_waitComplete = "waitComplete";
        [SerializeField] private string m_revertStarted = "revertStarted";
        [SerializeField] private string m_revertComplete = "revertComplete";

        /// <summary>
        /// Seconds into the current transition. Both transitions share it, and it is reset to zero
        /// when each one ends.
        /// </summary>
        private float m_cycleElapsed = 0;
        private float m_waitingTimeElapsed = 0f;

        /// <summary>
        /// Indexed like m_traps and filled by UpdateOriginalTimeScales at trigger time. Entries for
        /// null traps stay 0.
        /// </summary>
        private float[] m_originalTimeScales = null;


        Model Model { get { return this.GetModel(); } }

        EffectSet EffectSet { get { return this.GetEffectSet(); } }



        // The current state that this trigger is operating in.
        private TrapTimeControllerState m_state = TrapTimeControllerState.idle;


        public override void Trigger()
        {
            // Ignore if we are in an active cycle right now.
            if (m_state != TrapTimeControllerState.idle)
            {
                return;
            }

            // Start the transition now.
            m_state = TrapTimeControllerState.transitioningTo;
            // The scales are recorded here, before any change, so the revert can return each trap
            // to the value it had when triggered.
            this.UpdateOriginalTimeScales();

            // Trigger "transition started" effect.
            if (string.IsNullOrEmpty(m_transitionStarted) == false)
            {
                this.EffectSet.Trigger(this.m_transitionStarted, this.Model, null, EffectController.EffectChannel.None);
            }
        }

        // Triggerable interface.
        public override void Disable()
        {
        }


        private void Update()
        {
            switch (m_state)
            {
                case TrapTimeControllerState.idle:
                    // Nothing to do here.
                    break;

                case TrapTimeControllerState.transitioningTo:
                    this.UpdateTransitionTo();
                    break;

                case TrapTimeControllerState.waiting:
                    this.UpdateWaiting();
                    break;

                case TrapTimeControllerState.transitioningFrom:
                    this.UpdateTransitionFrom();
                    break;
            }
        }

        private void UpdateTransitionTo()
        {
            // Progress is read before this frame's time is added, so the first frame applies
            // progress 0. Example: a length of 3 with 1.5 seconds elapsed gives 0.5, and
            // SmoothStep from 1 to 0.25 then yields 0.625.
            float transitionProgress = m_cycleElapsed / m_transitionLength;

            // Progress above 1 wraps by subtracting 1, and negative progress wraps by adding 1.
            // Clamp01 then keeps the result between 0 and 1.
            if (transitionProgress > 1)
                transitionProgress -= 1;

            if (transitionProgress < 0)
                transitionProgress += 1;

            transitionProgress = Mathf.Clamp01(transitionProgress);

            if (m_traps != null)
            {
                for (int i = 0; i < m_traps.Length; i++)
                {
                    if (m_traps[i] == null)
                        continue;

                    // SmoothStep eases in and out, so the scale changes slowest near both ends of
                    // the transition.
                    float newTimeScale = Mathf.SmoothStep(m_originalTimeScales[i], m_targetTimeScale, transitionProgress);
                    m_traps[i].CycleTimeScale = newTimeScale;
                }
            }

            // The check below ends the transition once the elapsed time reaches the length, or if
            // the elapsed time has gone negative.
            m_cycleElapsed += Time.deltaTime;

            // Are we done?
            if (m_cycleElapsed >= m_transitionLength || m_cycleElapsed < 0f)
            {
                // Trigger "transition complete" effect.
                if (string.IsNullOrEmpty(m_transitionComplete) == false)
                {
                    this.EffectSet.Trigger(this.m_transitionComplete, this.Model, null, EffectController.EffectChannel.None);
                }

                // Transition to waiting or back to idle?
                if (m_revertTimeScale)
                {
                    m_state = TrapTimeControllerState.waiting;
                    m_waitingTimeElapsed = 0f;

                    // Trigger "wait started" effect.
                    if (string.IsNullOrEmpty(m_waitStarted) == false)
                    {
                        this.EffectSet.Trigger(this.m_waitStarted, this.Model, null, EffectController.EffectChannel.None);
                    }
                }
                else
                {
                    m_state = TrapTimeControllerState.idle;
                }

                // Reset so the next transition, in either direction, starts at progress 0.
                m_cycleElapsed = 0f;
            }
        }

        private void UpdateWaiting()
        {
            m_waitingTimeElapsed += Time.deltaTime;

            // The wait is measured with Time.deltaTime, so it follows the global time scale, not
            // the traps' cycle scale.
            if (m_waitingTimeElapsed >= m_revertAfterTime)
            {
                m_state = TrapTimeControllerState.transitioningFrom;
                m_waitingTimeElapsed = 0f;

                // Trigger "wait complete" effect.
                if (string.IsNullOrEmpty(m_waitComplete) == false)
                {
                    this.EffectSet.Trigger(this.m_waitComplete, this.Model, null, EffectController.EffectChannel.None);
                }

                // Trigger "revert started" effect.
                if (string.IsNullOrEmpty(m_revertStarted) == false)
                {
                    this.EffectSet.Trigger(this.m_revertStarted, this.Model, null, EffectController.EffectChannel.None);
                }
            }
        }

        private void UpdateTransitionFrom()
        {
            float transitionProgress = m_cycleElapsed / m_transitionLength;

            if (transitionProgress > 1)
                transitionProgress -= 1;

            if (transitionProgress < 0)
                transitionProgress += 1;

            transitionProgress = Mathf.Clamp01(transitionProgress);

            if (m_traps != null)
            {
                for (int i = 0; i < m_traps.Length; i++)
                {
                    if (m_traps[i] == null)
                        continue;

                    // The arguments are reversed from UpdateTransitionTo, easing from the target
                    // back to each recorded value.
                    float newTimeScale = Mathf.SmoothStep(m_targetTimeScale, m_originalTimeScales[i], transitionProgress);
                    m_traps[i].CycleTimeScale = newTimeScale;
                }
            }

            m_cycleElapsed += Time.deltaTime;

            if (m_cycleElapsed >= m_transitionLength || m_cycleElapsed < 0f)
            {
                m_state = TrapTimeControllerState.idle;
                m_cycleElapsed = 0f;

                // Trigger "revert complete" effect.
                if (string.IsNullOrEmpty(m_revertComplete) == false)
                {
                    this.EffectSet.Trigger(this.m_revertComplete, this.Model, null, EffectController.EffectChannel.None);
                }
            }
        }


        private void UpdateOriginalTimeScales()
        {
            // Reallocated on every trigger and sized to match m_traps.
            m_originalTimeScales = new float[m_traps.Length];

            for (int i = 0; i < m_originalTimeScales.Length; i++)
            {
                if (m_traps[i] == null)
                    continue;

                m_originalTimeScales[i] = m_traps[i].CycleTimeScale;
            }
        }
    }
}
