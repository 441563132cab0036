/*
 * Runs one listener for one event and reports back through a callback, no sooner than a minimum
 * duration. Setup triggers the listener if its condition passes, or fails it at once. The owning
 * queue calls Update, which counts the timer down and completes once a result exists and the timer
 * has reached zero.
 */
using System;
using UnityEngine;

namespace Fentera
{
    public abstract class EventProcess
    {
        private Event m_event;
        private IEventListener m_listener;
        private Action<EventProcess, bool> m_callback;

        private float m_minDuration;
        private float m_timer;
        /// <summary>
        /// Null until the listener reports, so Update cannot complete before then.
        /// </summary>
        private bool? m_success;
        private bool m_completed;

        public Event Event { get { return m_event; } }
        public IEventListener Listener { get { return m_listener; } }

        protected float MinDuration { set { m_minDuration = value; } }

        public EventProcess(Event a_event, IEventListener a_listener)
        {
            m_event = a_event;
            m_listener = a_listener;
        }

        public void Execute(NodeCanvas.Framework.Agent a_agent, Action<EventProcess, bool> a_callback)
        {
            m_callback = a_callback;
            Setup(a_agent);
        }

        protected virtual void Setup(NodeCanvas.Framework.Agent a_agent)
        {
            if (Listener.CanTrigger(a_agent))
            {
                TriggerListener(a_agent);
            }
            else
            {
                FailTriggerListener(a_agent);
            }
        }

        protected virtual void TriggerListener(NodeCanvas.Framework.Agent a_agent)
        {
            m_timer = m_minDuration;

            Listener.Trigger(a_agent, m_event, OnTriggerComplete);
        }

        protected virtual void FailTriggerListener(NodeCanvas.Framework.Agent a_agent)
        {
            OnTriggerComplete(false);
        }

        public void Update()
        {
            if (!m_completed)
            {
                // Example: with MinDuration 0.5 and a listener that finishes instantly,
                // OnTriggerComplete calls Update with the timer at 0.5, which only decrements it.
                // Completion waits for later Updates to bring it to 0 or below.
                if (m_timer <= 0.0f && m_success != null)
                {
                    Complete(m_success.Value);
                }
                else
                {
                    m_timer -= Time.deltaTime;
                }
            }
        }

        private void OnTriggerComplete(bool a_success)
        {
            m_success = a_success;
            Update();
        }

        private void Complete(bool a_success)
        {
            // Set before the callback, so a later Update cannot complete the process twice.
            m_completed = true;
            if (m_callback != null)
            {
                m_callback(this, a_success);
            }
        }
    }
}
