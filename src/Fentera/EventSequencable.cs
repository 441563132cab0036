/*
 * Adapts an event to ISequencable: Begin stores the callback and triggers event T on the
 * subclass's agent, and the stored callback runs when that event completes.
 */
using NodeCanvas.Framework;
using System;

namespace Fentera
{
    public abstract class EventSequencable<T> : ISequencable where T : Event
    {
        private System.Action m_callback;

        public abstract Agent GetAgent();

        public void Begin(System.Action a_callback)
        {
            m_callback = a_callback;
            EventManager.Trigger<T>(GetAgent(), new Action<Agent>(OnEventComplete));
        }

        public bool IsValid()
        {
            return true;
        }

        private void OnEventComplete(Agent a_agent)
        {
            m_callback();
        }
    }
}
