/*
 * Cycles a boss AI through a fixed plan: Melee, Taunt1, Teleport, Taunt2, Mirror, Taunt3 and back
 * to Melee. Each step advances when any of the four linked actions completes. The melee, teleport
 * and mirror steps also advance on their own after a timeout scheduled with Invoke. If the
 * matching action begins during its step, the pending timeout is cancelled, so the step lasts
 * until an action completes. CurrentState exposes the current step.
 */
using System;

namespace Fentera.ABC
{
    using UnityEngine;

    public class ActionPlanRatmanKing : Action
    {
        public enum State
        {
            Melee,
            Teleport,
            Mirror,
            Taunt1,
            Taunt2,
            Taunt3
        }

        [SerializeField]
        private Action m_meleeAction = null;

        [SerializeField]
        private float m_meleeTimeOut = 10f;

        [SerializeField]
        private Action m_teleportAction = null;

        [SerializeField]
        private float m_teleportTimeOut = 10f;

        [SerializeField]
        private Action m_mirrorAction = null;

        [SerializeField]
        private float m_mirrorTimeOut = 10f;

        [SerializeField]
        private Action m_tauntAction = null;

        private State m_state = State.Melee;

        public State CurrentState { get { return m_state; } }

        public override bool Begin()
        {
            if(!base.Begin()) { return false; }

            m_meleeAction.OnBegin += OnMeleeBegin;
            m_teleportAction.OnBegin += OnTeleportBegin;
            m_mirrorAction.OnBegin += OnMirrorBegin;
            
            m_meleeAction.OnComplete += OnActionComplete;
            m_teleportAction.OnComplete += OnActionComplete;
            m_mirrorAction.OnComplete += OnActionComplete;
            m_tauntAction.OnComplete += OnActionComplete;

            SetMelee();

            return true;
        }
        
        public override void Complete()
        {
            m_meleeAction.OnBegin -= OnMeleeBegin;
            m_teleportAction.OnBegin -= OnTeleportBegin;
            m_mirrorAction.OnBegin -= OnMirrorBegin;

            m_meleeAction.OnComplete -= OnActionComplete;
            m_teleportAction.OnComplete -= OnActionComplete;
            m_mirrorAction.OnComplete -= OnActionComplete;
            m_tauntAction.OnComplete -= OnActionComplete;

            // CancelInvoke without arguments drops every pending Invoke on this component, so no
            // timeout fires after the plan ends.
            CancelInvoke();
            base.Complete();
        }

        private void SetNextState()
        {
            // Melee, Teleport and Mirror each lead to their own taunt, and each taunt leads on to
            // the next attack step.
            switch(m_state)
            {
                case State.Melee:
                case State.Teleport:
                case State.Mirror:
                SetTaunt();
                break;

                case State.Taunt1:
                SetTeleport();
                break;

                case State.Taunt2:
                SetMirror();
                break;

                case State.Taunt3:
                SetMelee();
                break;

                default:
                // Only an enum value outside the six declared states reaches this.
                throw new NotSupportedException();
            }
        }

        private void SetMelee()
        {
            m_state = State.Melee;
            // Invoke names the method by string, so renaming SetNextState breaks the timeout
            // without a compile error.
            Invoke("SetNextState", m_meleeTimeOut);
        }

        private void SetTeleport()
        {
            m_state = State.Teleport;
            Invoke("SetNextState", m_teleportTimeOut);
        }

        private void SetMirror()
        {
            m_state = State.Mirror;
            Invoke("SetNextState", m_mirrorTimeOut);
        }

        /// <summary>
        /// Taunt steps schedule no timeout, so they end only when one of the linked actions
        /// completes.
        /// </summary>
        private void SetTaunt()
        {
            switch(m_state)
            {
                case State.Melee:
                m_state = State.Taunt1;
                break;

                case State.Teleport:
                m_state = State.Taunt2;
                break;

                case State.Mirror:
                m_state = State.Taunt3;
                break;

                default:
                // Only the three attack states map to a taunt; calling this from a taunt state
                // throws.
                throw new NotSupportedException();
            }
        }

        private void OnMeleeBegin(Action a_action)
        {
            // Cancelling here stops the timeout once the melee action has started, leaving the
            // step to end when an action completes.
            if(m_state == State.Melee) { CancelInvoke(); }
        }

        private void OnTeleportBegin(Action a_action)
        {
            if(m_state == State.Teleport) { CancelInvoke(); }
        }

        private void OnMirrorBegin(Action a_action)
        {
            if(m_state == State.Mirror) { CancelInvoke(); }
        }

        private void OnActionComplete(Action a_action)
        {
            // Any of the four subscribed actions finishing advances the plan one step, whatever
            // state it is in.
            SetNextState();
        }
    }
}
