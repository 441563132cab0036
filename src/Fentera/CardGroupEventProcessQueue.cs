/*
 * Runs a card group event's listeners as one batch shown together at the config node. The
 * constructor registers the non-silent processes and sends each non-silent listener's card to the
 * node. Ready stays false until those cards arrive. Processes stay registered while the group
 * runs. When the last one completes, all of them are unregistered together, and every container
 * the cards came from is repositioned in one batch before base completion runs.
 */
using NodeCanvas.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fentera
{
    public class CardGroupEventProcessQueue : EventProcessQueue<CardGroupEventProcess>
    {
        private CardEventConfig m_config;
        private bool m_invalid = false;
        private List<MotionTarget> m_motionTargets = new List<MotionTarget>();
        /// <summary>
        /// Every process, silent ones included, so the final unregister and Abort can still reach
        /// them after Processes has drained.
        /// </summary>
        private List<CardGroupEventProcess> m_cachedProcesses = new List<CardGroupEventProcess>();
        /// <summary>
        /// The distinct containers of completed processes' cards, repositioned together when the
        /// queue finishes.
        /// </summary>
        private List<CardContainer> m_fromContainers = new List<CardContainer>();

        public CardGroupEventProcessQueue(Event a_event, Agent a_agent, List<IEventListener> a_listeners, CardEventConfig a_config, Action<Agent> a_callback)
        {
            m_config = a_config;
            Init(a_event, a_agent, a_listeners, a_callback);

            List<Card> cardEventProcessUniqueCards = CardEventProcessRegistry.GetUniqueProcessCards<CardGroupEventProcess>(this);

            int startingIndex = 0;

            foreach (CardGroupEventProcess process in Processes)
            {
                if (!(process is SilentCardGroupEventProcess))
                {
                    Card card = process.Card;

                    // Register these processes
                    CardEventProcessRegistry.Register(process, m_config.Node, startingIndex);
                    ++startingIndex;
                }
                m_cachedProcesses.Add(process);
            }

            {
                // The cards of all listeners, silent ones included, form the set that each
                // arranged card is laid out among.
                List<Card> cards = a_listeners.Select(l => l.GameObject.GetComponent<Card>()).ToList();

                foreach (IEventListener listener in a_listeners)
                {
                    if (!IsSilent(listener))
                    {
                        Card card = listener.GameObject.GetComponent<Card>();
                        if (card.CardTemplate == null)
                        {
                            card.BuildCardTemplate();
                        }

                        card.CardTemplate.TriggerIdleAnim(CardTemplate.IdleAnim.Float);
                        card.TriggerEffect("event_reveal_start");
                        CardContainer.ArrangeData arrangeData = new CardContainer.ArrangeData()
                        {
                            Card = card,
                            Cards = cards,
                            Parent = m_config.Node,
                            Layout = m_config.Layout,
                            Duration = m_config.AddDuration,
                            ContainerArriveEffect = string.Empty
                        };

                        // Checks the card against this queue's process cards; matching cards fly
                        // along FlightPath and report their arrival, so Ready waits for them.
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
                                m_motionTargets.Add(motionTarget);
                            }
                        }
                    }
                }
            }
        }

        protected override bool Ready { get { return m_motionTargets.Count == 0; } }

        protected override CardGroupEventProcess CreateProcess(Event a_event, IEventListener a_listener, List<IEventListener> a_sourceList)
        {
            if (IsSilent(a_listener))
            {
                return new SilentCardGroupEventProcess(a_event, a_listener, m_config);
            }

            float minDuration = 0f;

            // Only the last listener in the source list gets MinDuration. With three listeners and
            // the default 0.5, their processes get 0, 0 and 0.5.
            IEventListener lastListener = a_sourceList[a_sourceList.Count - 1];
            if (a_listener == lastListener)
            {
                minDuration = m_config.MinDuration;
            }

            return new BasicCardGroupEventProcess(a_event, a_listener, m_config, minDuration);
        }

        protected override void OnCurrentProcessComplete(EventProcess a_eventProcess, bool a_success)
        {
            Card card = CurrentProcess.Listener.GameObject.GetComponent<Card>();

            // Recorded before the check below so that the last process's container is included.
            if (!m_fromContainers.Contains(card.Container))
            {
                m_fromContainers.Add(card.Container);
            }

            // An empty Processes marks the last completion; base completion then waits for the
            // batch reposition callback.
            if (Processes.Count == 0 && m_fromContainers.Count > 0)
            {
                foreach (CardGroupEventProcess process in m_cachedProcesses)
                {
                    CardEventProcessRegistry.Unregister(process, m_config.Node);
                }

                {
                    BatchRepositionCardsProcess.Data data = new BatchRepositionCardsProcess.Data()
                    {
                        Containers = m_fromContainers,
                        Duration = 0.5f,
                        Callback = () => base.OnCurrentProcessComplete(a_eventProcess, a_success)
                    };
                    CardContainer.RepositionCards(data);
                }
            }
            else
            {
                base.OnCurrentProcessComplete(a_eventProcess, a_success);
            }
        }

        /// <summary>
        /// Unregisters and repositions the card of every cached process, including processes that
        /// already completed and silent ones.
        /// </summary>
        protected override void Abort()
        {
            foreach (CardGroupEventProcess process in m_cachedProcesses)
            {
                CardEventProcessRegistry.Unregister(process, m_config.Node);
                CardContainer.RepositionData reposition_data = new CardContainer.RepositionData()
                {
                    Card = process.Card,
                };
                process.Card.Container.RepositionCard(reposition_data);
            }

            base.Abort();
        }

        /// <summary>
        /// Removing the arrived motion lets Ready turn true once all the cards are in.
        /// </summary>
        private void OnAddMotionComplete(Card a_card, CardContainer a_container, MotionTarget a_motionTarget)
        {
            a_card.TriggerEffect("event_reveal_stop");

            if (a_motionTarget != null)
            {
                m_motionTargets.Remove(a_motionTarget);
            }
        }

        /// <summary>
        /// Uses the same order as the single-card queue: global silence, then the config, then the
        /// listener's own verdict for the agent.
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
