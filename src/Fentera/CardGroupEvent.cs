/*
 * Defines card group events, which follow the CardEvent pattern but build a
 * CardGroupEventProcessQueue, configured with a CardEventConfig. Their static start and end hooks
 * are separate from CardEvent's. The remaining classes are empty event and listener types that
 * differ only by type; the CompanionStatEvent ones derive from StatEvent instead.
 */
using NodeCanvas.Framework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentera
{
    public class CardGroupEvent : Event<CardGroupEventProcessQueue>
    {
        public delegate void CardGroupEventDelegate(CardGroupEvent a_cardGroupEvent);

        [SerializeField]
        private CardEventConfig m_config;

        /// <summary>
        /// Static and shared by all card group events; raised after the queue constructor has
        /// registered its processes and begun arranging their cards.
        /// </summary>
        public static CardGroupEventDelegate OnProcessQueueStart;
        /// <summary>
        /// Raised from OnEndProcessQueue.
        /// </summary>
        public static CardGroupEventDelegate OnProcessQueueEnd;

        protected override CardGroupEventProcessQueue CreateProcessQueue(Agent a_agent, List<IEventListener> a_listeners, Action<Agent> a_callback)
        {
            CardGroupEventProcessQueue queue = new CardGroupEventProcessQueue(this, a_agent, a_listeners, m_config, a_callback);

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
    }

    /// <summary>
    /// Carries the same settings as CardEventConfig, minus FlightPath.
    /// </summary>
    public class CardGroupEventConfig : EventConfig
    {
        public Transform Node;
        public CardContainerLayout Layout;
        public bool Silent = false;
        public float AddDuration = 1.0f;
        public float RepositionDuration = 0.5f;
        public float MinDuration = 0.5f;
    }

    public class CardGroupEventListener : EventListener<CardGroupEvent>
    {
    }

    public class CardGroupEventOnConsumeFuel : CardGroupEvent
    {
    }

    public class CardGroupEventOnModifyHealthFromEating : CardGroupEvent
    {
    }

    public class CardGroupEventOnModifyHealthFromPoison : CardGroupEvent
    {
    }

    public class CardGroupEventOnModifyHealthFromStarving : CardGroupEvent
    {
    }

    public class CardGroupEventOnReducePoisonSteps : CardGroupEvent
    {
    }

    public class CardGroupEventOnStarvedWhileTravelling : CardGroupEvent
    {
    }

    public class CompanionStatEventOnModifiedHealth : StatEvent
    {
    }

    public class CompanionStatEventOnModifiedMaxHealth : StatEvent
    {
    }

    public class CompanionStatEventOnModifyHealth : StatEvent
    {
    }

    public class CompanionStatEventOnModifyMaxHealth : StatEvent
    {
    }
}
