/*
 * Queues cards and deals them one at a time when a map-focus event lets this listener trigger.
 * Each dealt card is a new copy placed in the default container for its type, tagged with a
 * TwitchGift key and the TwitchManager card mark, then activated with this handler as owner. The
 * next card is dealt only from the activation's completion callback, and the event callback fires
 * once the queue is empty. Update advances the owned CardProcessor every frame.
 */
using Fentera;
using Fentera.Data;
using NodeCanvas.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TwitchDealHandler : MonoBehaviour, IEventListener, ICardProcessorOwner
{
    private List<EventListener.EventBinding> m_eventBindings;
    /// <summary>
    /// Exposed through CardProcessor for the ICardProcessorOwner role this handler takes in
    /// Card.Activate.
    /// </summary>
    private CardProcessor m_cardProcessor = new CardProcessor();
    private Queue<Card> m_dealQueue = new Queue<Card>();

    public GameObject GameObject
    {
        get { return this.gameObject; }
    }

    public List<EventListener.EventBinding> EventBindings
    {
        get 
        { 
            if (m_eventBindings == null || m_eventBindings.Count == 0)
            {
                m_eventBindings = new List<EventListener.EventBinding>();
                m_eventBindings.Add(new EventListener.EventBinding(typeof(SimpleEventOnMapFocus)));
            }
            return m_eventBindings; 
        }
    }

    public bool IsSilent(Agent a_agent)
    {
        return true;
    }

    private void OnEnable()
    {
        this.Subscribe();
    }

    private void OnDisable()
    {
        this.Unsubscribe();
    }

    public void Subscribe()
    {
        if (EventManager.Instance)
        {
            EventManager.Instance.Subscribe(this);
        }
    }

    public void Unsubscribe()
    {
        EventManager.Unsubscribe(this);
    }

    /// <summary>
    /// Only a non-empty queue makes this listener eligible, so Trigger normally has at least one
    /// card to deal.
    /// </summary>
    public bool CanTrigger(Agent a_agent)
    {
        return m_dealQueue.Count > 0;
    }

    public void Add( Card a_card )
    {
        m_dealQueue.Enqueue(a_card);
    }

    public void Trigger(Agent a_agent, IEventTriggerContext a_context, Action<bool> a_callback)
    {
        this.DealNext(a_callback);
    }

    void Update()
    {
        m_cardProcessor.Update();
    }

    public CardProcessor CardProcessor
    {
        get { return m_cardProcessor; }
    }

    private void DealNext( Action<bool> a_callback )
    {
        if (m_dealQueue.Count > 0)
        {
            Card card = m_dealQueue.Dequeue();
            if (card != null)
            {
                CardContainer cardContainer = DeckManager.Instance.GetDefaultContainer(card.CardType);
                Card giftedCard = Card.Create(card, cardContainer, true);
                giftedCard.CardData.InstantiatedOnDemand = true;
                giftedCard.CardData.KeyData.SetInt("TwitchGift", 1);
                giftedCard.SetMark(TwitchManager.Instance.CardMark);
                Card.Activate(giftedCard, this, (Card c) =>
                {
                    // Activation is complete. Deal the next card.
                    DealNext(a_callback);
                });
            }
            else
            {
                // Null cards in the queue are skipped without an activation.
                DealNext(a_callback);
            }
        }
        else
        {
            // Reached when the queue runs out, so the callback fires once per Trigger.
            a_callback(true);
        }
    }
}
