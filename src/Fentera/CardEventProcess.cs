/*
 * Ties a card event listener to the Card component on the listener's GameObject. The basic variant
 * plays a card effect on a trigger or a failed trigger and then runs the base handling. The silent
 * variant adds nothing to the base.
 */
using NodeCanvas.Framework;

namespace Fentera
{
    // One listener's part in a card event: the listener sits on a card, which the queue lays out and lights up.
    public abstract class CardEventProcess : EventProcess<CardEventConfig>
    {
        protected CardEventProcess(Event a_event, IEventListener a_listener, CardEventConfig a_config) : base(a_event, a_listener, a_config)
        {
        }

        public Card Card
        {
            // GetComponent runs on every access, and it returns null when the listener's
            // GameObject carries no Card.
            get { return Listener.GameObject.GetComponent<Card>(); }
        }
    }

    public class BasicCardEventProcess : CardEventProcess
    {
        public BasicCardEventProcess(Event a_event, IEventListener a_listener, CardEventConfig a_config) : base(a_event, a_listener, a_config)
        {
            // Only the basic variant copies MinDuration from the config; the silent variant leaves
            // it as the base sets it.
            MinDuration = a_config.MinDuration;
        }

        protected override void TriggerListener(Agent a_agent)
        {
            // The card effect is started before the base trigger handling runs.
            Card.TriggerEffect("event_trigger");

            base.TriggerListener(a_agent);
        }

        protected override void FailTriggerListener(Agent a_agent)
        {
            // This is the failure counterpart of the effect played in TriggerListener.
            Card.TriggerEffect("event_trigger_fail");

            base.FailTriggerListener(a_agent);
        }
    }

    public class SilentCardEventProcess : CardEventProcess
    {
        public SilentCardEventProcess(Event a_event, IEventListener a_listener, CardEventConfig a_config) : base(a_event, a_listener, a_config)
        {
        }
    }
}
