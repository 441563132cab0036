/*
 * Defines the card event types, which run their listeners as a queue of processes and show each
 * listener's card gathered at a configured scene node, plus a static registry of which processes
 * are on show at each node. CardEvent builds a CardEventProcessQueue and raises static start and
 * end hooks around it. The many empty subclasses differ only by type. CardEventProcessRegistry is
 * state shared by all card and card group queues, keyed by node Transform. Queues register
 * processes when they are built, unregister them as they complete or abort, and read the registry
 * back grouped by card to lay the cards out.
 */
using NodeCanvas.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fentera
{
    /// <summary>
    /// Base of the card event types; its type argument makes each triggering build a
    /// CardEventProcessQueue through CreateProcessQueue.
    /// </summary>
    public class CardEvent : Event<CardEventProcessQueue>
    {
        public delegate void CardEventDelegate(CardEvent a_cardEvent);

        /// <summary>
        /// Layout settings handed to every queue this event creates; the queue reads its Node,
        /// Layout, durations and Silent flag from it.
        /// </summary>
        [SerializeField]
        private CardEventConfig m_config;

        /// <summary>
        /// Static, so every CardEvent subclass and instance shares one subscriber list.
        /// </summary>
        public static CardEventDelegate OnProcessQueueStart;
        /// <summary>
        /// Also static and shared; raised from OnEndProcessQueue and given the event, not the
        /// queue.
        /// </summary>
        public static CardEventDelegate OnProcessQueueEnd;

        /// <summary>
        /// On by default; the subclasses below that return false turn it off for their own event
        /// type.
        /// </summary>
        protected override bool ShowFailedTriggers { get { return true; } }

        protected override CardEventProcessQueue CreateProcessQueue(Agent a_agent, List<IEventListener> a_listeners, Action<Agent> a_callback)
        {
            // The queue constructor registers the non-silent processes at m_config.Node and starts
            // moving their cards, so that work is already under way when the start hook fires.
            CardEventProcessQueue queue = new CardEventProcessQueue(this, a_agent, a_listeners, m_config, a_callback);

            if (OnProcessQueueStart != null)
            {
                OnProcessQueueStart(this);
            }

            return queue;
        }

        protected override void OnEndProcessQueue()
        {
            if (OnProcessQueueEnd != null)
            {
                OnProcessQueueEnd(this);
            }
        }

        public class ProcessInfo
        {
            public List<ProcessesByCard> ProcessesByCard = new List<ProcessesByCard>();
            public List<Card> UniqueCards = new List<Card>();
        }

        public class ProcessesByCard
        {
            public Card Card;
            public List<CardEventProcess> Processes = new List<CardEventProcess>();
            /// <summary>
            /// Returns the last process in the list and throws if the list is empty.
            /// </summary>
            public CardEventProcess NextProcess { get { return Processes[Processes.Count - 1]; } }
        }
    }

    public class CardEventAddCardToEncounter : CardEvent
    {
        protected override bool ShowFailedTriggers { get { return false; } }
    }

    public class CardEventBeginDungeonLevel : CardEvent
    {
    }

    public class CardEventChanceComplete : CardEvent, IMinigameEvent
    {
    }

    public class CardEventChanceSelected : CardEvent, IMinigameEvent
    {
    }

    public class CardEventChanceSetup : CardEvent, IMinigameEvent
    {
    }

    public class CardEventCompanionEnterCombat : CardEvent
    {
    }

    /// <summary>
    /// Settings shared by the card and card group queues; Node is both the key in
    /// CardEventProcessRegistry and the parent the cards are arranged under.
    /// </summary>
    public class CardEventConfig : EventConfig
    {
        public Transform Node;
        public CardContainerLayout Layout;
        /// <summary>
        /// When set, every listener gets a silent process, which is not registered at the node and
        /// whose card is not arranged there.
        /// </summary>
        public bool Silent = false;
        /// <summary>
        /// Applied only to cards that belong to the queue being built, so their arrival at the node
        /// follows this path.
        /// </summary>
        public FlightPath FlightPath;
        /// <summary>
        /// Duration of the move to the node; also pushed to the node's EventNodeLight when the node
        /// gets its first process.
        /// </summary>
        public float AddDuration = 1.0f;
        /// <summary>
        /// Used when the cards still at the node are rearranged after a single-card process
        /// completes.
        /// </summary>
        public float RepositionDuration = 0.5f;
        /// <summary>
        /// The card group queue gives this only to its last listener's process.
        /// </summary>
        public float MinDuration = 0.5f;
    }

    public class CardEventDiceComplete : CardEvent, IMinigameEvent
    {
    }

    public class CardEventDiceSetup : CardEvent, IMinigameEvent
    {
    }

    public class CardEventEndDungeonLevel : CardEvent
    {
    }

    public class CardEventFameLock : CardEvent
    {
    }

    public class CardEventFameUnlock : CardEvent
    {
    }

    public class CardEventListener : EventListener<CardEvent>
    {
    }

    public class CardEventOnActivateCard : CardEvent
    {
        protected override bool ShowFailedTriggers { get { return false; } }
    }

    public class CardEventOnActivateCardComplete : CardEvent
    {
    }

    public class CardEventOnAdventureBegin : CardEvent
    {
        protected override bool ShowFailedTriggers { get { return false; } }
    }

    public class CardEventOnAdventureEnd : CardEvent
    {
        protected override bool ShowFailedTriggers { get { return false; } }
    }

    public class CardEventOnAdventurePostDeckBuild : CardEvent
    {
        protected override bool ShowFailedTriggers { get { return false; } }
    }

    public class CardEventOnAdventureResolved : CardEvent
    {
        protected override bool ShowFailedTriggers { get { return false; } }
    }

    public class CardEventOnCombatComplete : CardEvent
    {
    }

    public class CardEventOnCompanionCardEquipped : CardEvent
    {
    }

    public class CardEventOnCompanionCardUnequipped : CardEvent
    {
    }

    public class CardEventOnEncounterCardRevealed : CardEvent
    {
    }

    public class CardEventOnEquipmentCardEquipped : CardEvent
    {
    }

    public class CardEventOnEquipmentCardUnequipped : CardEvent
    {
    }

    public class CardEventOnMapReveal : CardEvent
    {
    }

    public class CardEventOnModifierCardEquipped : CardEvent
    {
    }

    public class CardEventOnModifierCardUnequipped : CardEvent
    {
    }

    public class CardEventOnModifyActivateCard : CardEvent
    {
    }

    public class CardEventOnModifyThiefData : CardEvent
    {
    }
}

/// <summary>
/// Declared in the global namespace, so the base class needs its namespace-qualified name.
/// </summary>
public class CardEventOnSpiceApplied : Fentera.CardEvent
{
}

namespace Fentera
{
    public class CardEventOnTrialOutcomeExecuted : CardEvent
    {
        protected override bool ShowFailedTriggers { get { return false; } }
    }

    public class CardEventOnTrialStatusSet : CardEvent
    {
        protected override bool ShowFailedTriggers { get { return false; } }
    }

    public class CardEventOnUtilityCardEquipped : CardEvent
    {
    }

    public class CardEventOnUtilityCardUnequipped : CardEvent
    {
    }

    public class CardEventPendulumComplete : CardEvent, IMinigameEvent
    {
    }

    public class CardEventPendulumReplay : CardEvent, IMinigameEvent
    {
    }

    public class CardEventPendulumResult : CardEvent, IMinigameEvent
    {
    }

    public class CardEventPendulumSetup : CardEvent, IMinigameEvent
    {
    }

    public class CardEventPostCombat : CardEvent
    {
    }

    public class CardEventPostDiceComplete : CardEvent, IMinigameEvent
    {
    }

    public class CardEventPostDiceRoll : CardEvent, IMinigameEvent
    {
    }

    public class CardEventPostEncounter : CardEvent
    {
    }

    public class CardEventPostEncounterPreMap : CardEvent
    {
    }

    public class CardEventPreCombat : CardEvent
    {
    }

    public class CardEventPreDiceChoose : CardEvent, IMinigameEvent
    {
    }

    /// <summary>
    /// Static registry of the card event processes on show at each node; being static, it spans
    /// every queue that uses the same node.
    /// </summary>
    public class CardEventProcessRegistry
    {
        /// <summary>
        /// Each list is kept in display order and is never left empty, because Unregister drops a
        /// node's entry as soon as its list empties.
        /// </summary>
        private static Dictionary<Transform, List<CardEventProcess>> nodeRegistry = new Dictionary<Transform, List<CardEventProcess>>();

        public class CardProcessInfo
        {
            public List<ProcessesByCard> ProcessesByCard = new List<ProcessesByCard>();
            public List<Card> UniqueCards = new List<Card>();
        }

        public class ProcessesByCard
        {
            public Card Card;
            public List<CardEventProcess> Processes = new List<CardEventProcess>();
            /// <summary>
            /// Each group built by GetProcessInfo holds at least one process, so this indexer never
            /// runs on an empty list there.
            /// </summary>
            public CardEventProcess NextProcess { get { return Processes[Processes.Count - 1]; } }
        }

        /// <summary>
        /// Inserts a_process into the node's list unless it is already there. a_index is used only
        /// when no process for the same card is registered, and it must lie between 0 and the list
        /// count or Insert throws. Otherwise the process goes straight after that card's last
        /// process. With [A1, B1, A2], a new A3 at index 0 finds A2 at 2 and lands at 3. A new C1
        /// at index 1 finds no match and gives [A1, C1, B1, A2].
        /// </summary>
        public static void Register(CardEventProcess a_process, Transform a_node, int a_index)
        {
            if (!nodeRegistry.ContainsKey(a_node))
            {
                nodeRegistry.Add(a_node, new List<CardEventProcess>());

                // The light is pushed only when the node goes from no processes to one, which
                // pairs with the single Pop in Unregister.
                EventNodeLight eventNodeLight = a_node.GetComponent<EventNodeLight>();
                if (eventNodeLight != null)
                {
                    eventNodeLight.Push(a_process.Config.AddDuration);
                }
            }

            List<CardEventProcess> eventProcesses = null;
            if (nodeRegistry.TryGetValue(a_node, out eventProcesses))
            {
                if (!eventProcesses.Contains(a_process))
                {
                    int insertBeforeIndex = a_index;
                    for (int i = eventProcesses.Count - 1; i >= 0; --i)
                    {
                        if (eventProcesses[i].Card == a_process.Card)
                        {
                            insertBeforeIndex = i + 1;
                            break;
                        }
                    }
                    eventProcesses.Insert(insertBeforeIndex, a_process);
                }
            }
        }

        /// <summary>
        /// Does nothing for an unknown node or process. When the last process leaves, the node's
        /// entry is deleted and its light popped, so the next Register pushes the light again.
        /// </summary>
        public static void Unregister(CardEventProcess a_process, Transform a_node)
        {
            List<CardEventProcess> eventProcesses = null;
            if (nodeRegistry.TryGetValue(a_node, out eventProcesses))
            {
                eventProcesses.Remove(a_process);

                if (eventProcesses.Count == 0)
                {
                    nodeRegistry.Remove(a_node);

                    EventNodeLight eventNodeLight = a_node.GetComponent<EventNodeLight>();
                    if (eventNodeLight != null)
                    {
                        eventNodeLight.Pop();
                    }
                }
            }
        }

        /// <summary>
        /// For a known node this returns the registry's own list, so changes to it change the
        /// registry. For an unknown node it returns a new empty list that is not stored.
        /// </summary>
        public static List<CardEventProcess> GetRegisteredProcesses(Transform a_node)
        {
            List<CardEventProcess> eventProcesses;
            if (!nodeRegistry.TryGetValue(a_node, out eventProcesses))
            {
                eventProcesses = new List<CardEventProcess>();
            }
            return eventProcesses;
        }

        /// <summary>
        /// Collects the distinct cards of a queue's processes in first-seen order, silent processes
        /// included, filtering repeats with ContainsRef.
        /// </summary>
        public static List<Card> GetUniqueProcessCards<T>(EventProcessQueue<T> a_queue) where T : CardEventProcess
        {
            List<Card> cardEventProcessUniqueCards = new List<Card>();

            foreach (T process in a_queue.Processes)
            {
                Card card = process.Card;

                if (!cardEventProcessUniqueCards.ContainsRef(card))
                {
                    cardEventProcessUniqueCards.Add(card);
                }
            }

            return cardEventProcessUniqueCards;
        }

        /// <summary>
        /// Groups the node's registered processes by card. Groups and UniqueCards follow the order
        /// in which each card first appears, and each group keeps registry order, so NextProcess is
        /// that card's last registered process. For example, [A1, B1, A2] gives the groups A:[A1,
        /// A2] and B:[B1], with UniqueCards [A, B].
        /// </summary>
        public static CardProcessInfo GetProcessInfo(Transform a_node)
        {
            CardProcessInfo cardProcessInfo = new CardProcessInfo();

            List<CardEventProcess> eventProcesses = GetRegisteredProcesses(a_node);
            for (int processIndex = 0; processIndex < eventProcesses.Count; ++processIndex)
            {
                CardEventProcess process = eventProcesses[processIndex];
                ProcessesByCard processByCard = cardProcessInfo.ProcessesByCard.FirstOrDefault(b => b.Card == process.Card);
                if (processByCard != null)
                {
                    processByCard.Processes.Add(process);
                }
                else
                {
                    processByCard = new ProcessesByCard { Card = process.Card };
                    processByCard.Processes.Add(process);
                    cardProcessInfo.ProcessesByCard.Add(processByCard);
                    cardProcessInfo.UniqueCards.Add(process.Card);
                }
            }

            return cardProcessInfo;
        }
    }

    public class CardEventThrallTrialFeed : CardEvent
    {
    }

    public class CardEventUpdateDiceResult : CardEvent, IMinigameEvent
    {
    }

    public class CardEventWheelComplete : CardEvent, IMinigameEvent
    {
    }

    public class CardEventWheelPreNudge : CardEvent, IMinigameEvent
    {
    }

    public class CardEventWheelPreRespin : CardEvent, IMinigameEvent
    {
    }

    public class CardEventWheelSetup : CardEvent, IMinigameEvent
    {
    }
}
