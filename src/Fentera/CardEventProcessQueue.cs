/*
 * Runs one card event's listeners as a queue while presenting their cards at the configured node.
 * The constructor registers the non-silent processes and arranges every card registered at that
 * node. Ready stays false until this queue's own cards finish flying in. As each process
 * completes, it is unregistered and its card is sent back to its container once it has no other
 * process at the node, and the cards left are rearranged. For the queue's last process, base
 * completion waits for that return motion; Abort unregisters and returns all remaining cards at
 * once.
 */
using NodeCanvas.Framework;
using System;
using System.Collections.Generic;

namespace Fentera
{
    public class CardEventProcessQueue : EventProcessQueue<CardEventProcess>
    {
        /// <summary>
        /// Set once the agent's card is found in a discard container; AgentIsValid then reports
        /// false.
        /// </summary>
        private bool m_invalid = false;
        private CardEventConfig m_config;
        /// <summary>
        /// Motions of this queue's own arriving cards; Ready is false until OnAddMotionComplete has
        /// removed each one.
        /// </summary>
        private List<MotionTarget> m_motionTargets = new List<MotionTarget>();

        public CardEventProcessQueue(Event a_event, Agent a_agent, List<IEventListener> a_listeners, CardEventConfig a_config, Action<Agent> a_callback)
        {
            // Assigned before Init so that any process creation during Init can read Silent and
            // the other settings.
            m_config = a_config;
            Init(a_event, a_agent, a_listeners, a_callback);

            // Taken before registration, so it lists only this queue's cards; below, it picks out
            // which cards fly in as new.
            List<Card> cardEventProcessUniqueCards = CardEventProcessRegistry.GetUniqueProcessCards<CardEventProcess>(this);

            int startingIndex = 0;

            foreach (CardEventProcess process in Processes)
            {
                if (!(process is SilentCardEventProcess))
                {
                    Card card = process.Card;

                    // Register these processes
                    CardEventProcessRegistry.Register(process, m_config.Node, startingIndex);
                    // Only registered processes advance the index. This queue's processes
                    // therefore go in at 0, 1, 2… ahead of earlier entries, unless their card
                    // already has processes at the node.
                    ++startingIndex;
                }
            }

            {
                // Get overall registered process information to properly arrange all cards
                CardEventProcessRegistry.CardProcessInfo cardProcessInfo = CardEventProcessRegistry.GetProcessInfo(m_config.Node);

                // Covers every card registered at the node, including those of other queues still
                // running, so they are all laid out together.
                for (int cardIndex = 0; cardIndex < cardProcessInfo.ProcessesByCard.Count; ++cardIndex)
                {
                    var processByCard = cardProcessInfo.ProcessesByCard[cardIndex];
                    Card card = processByCard.Card;
                    if (card.CardTemplate == null)
                    {
                        card.BuildCardTemplate();
                    }

                    Event next = processByCard.NextProcess.Event;
                    EventProcessQueue queue = next.ProcessQueue;
                    // Conditions are checked against the agent of the queue running the card's
                    // next process, or against this queue's agent when that event has no queue.
                    Agent component = queue == null ? m_agent : queue.Agent;
                    bool conditionsMet = processByCard.NextProcess.Listener.CanTrigger(component);
                    // A card whose next listener cannot trigger is shown darkened; OnCardReturned
                    // clears this.
                    card.Darken(!conditionsMet);
                    card.CardTemplate.TriggerIdleAnim(CardTemplate.IdleAnim.Float);
                    card.TriggerEffect("event_reveal_start");
                    CardContainer.ArrangeData arrangeData = new CardContainer.ArrangeData()
                    {
                        Card = card,
                        Cards = cardProcessInfo.UniqueCards,
                        Parent = m_config.Node,
                        Layout = m_config.Layout,
                        Duration = m_config.AddDuration
                    };

                    // True when the card belongs to this queue; only those cards take the flight
                    // path and report their arrival, while other cards are just rearranged.
                    bool isNewCard = cardEventProcessUniqueCards.ContainsRef(card);
                    if (isNewCard)
                    {
                        arrangeData.FlightPath = m_config.FlightPath;
                        arrangeData.Callback = OnAddMotionComplete;
                    }

                    MotionTarget motionTarget = CardContainer.ArrangeCard(arrangeData);
                    if (motionTarget != null)
                    {
                        if (isNewCard)
                        {
                            // Tracked so that Ready stays false until this motion completes.
                            m_motionTargets.Add(motionTarget);
                        }
                    }
                }
            }
        }

        protected override bool Ready { get { return m_motionTargets.Count == 0; } }
        protected override bool AgentIsValid { get { return !m_invalid; } }

        /// <summary>
        /// A silent listener gets a SilentCardEventProcess, which the constructor leaves
        /// unregistered and which skips all card handling on completion.
        /// </summary>
        protected override CardEventProcess CreateProcess(Event a_event, IEventListener a_listener, List<IEventListener> a_sourceList)
        {
            if (IsSilent(a_listener))
            {
                return new SilentCardEventProcess(a_event, a_listener, m_config);
            }
            return new BasicCardEventProcess(a_event, a_listener, m_config);
        }

        protected override void OnCurrentProcessComplete(EventProcess a_eventProcess, bool a_success)
        {
            // Unregistered first, so the GetProcessInfo below no longer counts this process when
            // deciding whether its card stays at the node.
            CardEventProcessRegistry.Unregister(a_eventProcess as CardEventProcess, m_config.Node);

            Card agentCard = m_agent.Component as Card;
            if (agentCard != null && DeckManager.Instance.IsDiscardContainer(agentCard.Container))
            {
                m_invalid = true;
            }

            if (CurrentProcess is SilentCardEventProcess)
            {
                base.OnCurrentProcessComplete(a_eventProcess, a_success);
                return;
            }

            // The listener's card; needsReturn stays true only when no other process registered at
            // the node belongs to it.
            Card card = CurrentProcess.Listener.GameObject.GetComponent<Card>();

            bool needsReturn = true;

            CardEventProcessRegistry.CardProcessInfo cardProcessInfo = CardEventProcessRegistry.GetProcessInfo(m_config.Node);
            for (int i = 0; i < cardProcessInfo.ProcessesByCard.Count; ++i)
            {
                if (card == cardProcessInfo.ProcessesByCard[i].Card)
                {
                    needsReturn = false;
                    break;
                }
            }

            bool queueComplete = false;

            if (needsReturn)
            {
                CardContainer.RepositionData repositionData = new CardContainer.RepositionData()
                {
                    Card = card,
                    Callback = (m, t) => OnCardReturned(m, t, a_success)
                };

                // An empty Processes here is treated as the queue's last process, so base
                // completion is deferred to OnLastCardReturned and runs after the card is back in
                // its container.
                queueComplete = Processes.Count == 0;
                if (queueComplete)
                {
                    repositionData.Callback = (m, t) => OnLastCardReturned(m, t, a_success);
                }

                if (card.MotionController.HasTarget)
                {
                    card.MotionController.CompleteTarget();
                }

                card.Container.RepositionCard(repositionData);
            }

            if (card.CardTemplate != null)
            {
                card.CardTemplate.TriggerIdleAnim(CardTemplate.IdleAnim.Idle);
            }

            // Rearranges each card still at the node, using the layout and RepositionDuration from
            // the config of that card's next process.
            for (int i = 0; i < cardProcessInfo.ProcessesByCard.Count; ++i)
            {
                var processByCard = cardProcessInfo.ProcessesByCard[i];
                CardEventProcess nextProcess = processByCard.NextProcess;
                var repositionData = new CardContainer.ArrangeData()
                {
                    Card = processByCard.Card,
                    Cards = cardProcessInfo.UniqueCards,
                    Parent = m_config.Node,
                    Layout = nextProcess.Config.Layout,
                    Duration = nextProcess.Config.RepositionDuration
                };
                CardContainer.ArrangeCard(repositionData);
            }

            // In every other case the queue advances at once, without waiting for any return
            // motion.
            if (!queueComplete)
            {
                base.OnCurrentProcessComplete(a_eventProcess, a_success);
            }
        }

        /// <summary>
        /// Unregisters every remaining process and sends each card back to its container with no
        /// callback, so any darkening is not cleared here.
        /// </summary>
        protected override void Abort()
        {
            foreach (CardEventProcess process in Processes)
            {
                CardEventProcessRegistry.Unregister(process, m_config.Node);

                Card card = process.Listener.GameObject.GetComponent<Card>();
                if (card != null)
                {
                    if (card.CardTemplate != null)
                    {
                        card.CardTemplate.TriggerIdleAnim(CardTemplate.IdleAnim.Idle);
                    }
                    CardContainer.RepositionData reposition_data = new CardContainer.RepositionData()
                    {
                        Card = card,
                    };
                    card.Container.RepositionCard(reposition_data);
                }
            }

            base.Abort();
        }

        /// <summary>
        /// Arrival callback for this queue's cards; removing the target is what lets Ready turn
        /// true once every card has landed.
        /// </summary>
        private void OnAddMotionComplete(Card a_card, CardContainer a_container, MotionTarget a_motionTarget)
        {
            a_card.TriggerEffect("event_reveal_stop");
            
            if (a_motionTarget != null)
            {
                m_motionTargets.Remove(a_motionTarget);
            }
        }

        private void OnCardReturned(MotionController a_motionController, MotionTarget a_motionTarget, bool a_success)
        {
            Card card = a_motionController.GetComponent<Card>();
            card.Darken(false);
        }

        /// <summary>
        /// Completion for the queue's last process; it passes CurrentProcess as read when the
        /// return motion ends.
        /// </summary>
        private void OnLastCardReturned(MotionController a_motionController, MotionTarget a_motionTarget, bool a_success)
        {
            OnCardReturned(a_motionController, a_motionTarget, a_success);
            base.OnCurrentProcessComplete(CurrentProcess, a_success);
        }

        /// <summary>
        /// A listener is silent when events are globally silenced, when this config is silent, or
        /// when the listener reports itself silent for the agent, checked in that order.
        /// </summary>
        private bool IsSilent(IEventListener a_listener)
        {
            if (EventManager.Silent)
            {
                return true;
            }
            if (m_config.Silent)
            {
                return true;
            }
            return a_listener.IsSilent(m_agent);
        }
    }
}
