/*
 * Process types for card group queues, derived from CardEventProcess so they can share
 * CardEventProcessRegistry with single-card queues. The basic process plays an effect on its
 * listener's card before the base trigger or failed-trigger handling; the silent one adds nothing.
 */
using NodeCanvas.Framework;

namespace Fentera
{
    public abstract class CardGroupEventProcess : CardEventProcess
    {
        protected CardGroupEventProcess(Event a_event, IEventListener a_listener, CardEventConfig a_config) : base(a_event, a_listener, a_config)
        {
        }
    }

    public class BasicCardGroupEventProcess : CardGroupEventProcess
    {
        /// <summary>
        /// The queue passes the config's MinDuration for the last listener and 0 for every other
        /// listener.
        /// </summary>
        public BasicCardGroupEventProcess(Event a_event, IEventListener a_listener, CardEventConfig a_config, float a_minDuration) : base(a_event, a_listener, a_config)
        {
            MinDuration = a_minDuration;
        }

        protected override void TriggerListener(Agent a_agent)
        {
            // Expects the listener's GameObject to carry a Card.
            Card card = Listener.GameObject.GetComponent<Card>();
            card.TriggerEffect("event_trigger");

            base.TriggerListener(a_agent);
        }

        protected override void FailTriggerListener(Agent a_agent)
        {
            Card card = Listener.GameObject.GetComponent<Card>();
            card.TriggerEffect("event_trigger_fail");

            base.FailTriggerListener(a_agent);
        }
    }

    public class SilentCardGroupEventProcess : CardGroupEventProcess
    {
        public SilentCardGroupEventProcess(Event a_event, IEventListener a_listener, CardEventConfig a_config) : base(a_event, a_listener, a_config)
        {
        }
    }
}
