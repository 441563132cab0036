/*
 * Moves a hand's cards between its visible container and a hidden container through Card.Deal
 * batches, with separate durations and intervals for hiding and showing. Snap variants use a zero
 * duration and interval and are always silent. Silent moves pass empty strings as the arrive and
 * leave effects, where normal moves pass null. Init must run before AddCard because it creates
 * m_cards. Hiding and showing work from the containers' contents, not from m_cards.
 */
using UnityEngine;
using System.Collections.Generic;

public class HideableHand : MonoBehaviour {

    public CardContainer Container
    {
        get
        {
            return m_container;
        }
    }

    public CardContainer HiddenContainer
    {
        get
        {
            return m_hiddenContainer;
        }
    }

    [SerializeField]
    float m_hideDuration = 0.5f;
    [SerializeField]
    float m_hideInterval = 0.1f;

    [SerializeField]
    float m_showDuration = 0.5f;
    [SerializeField]
    float m_showInterval = 0.1f;

    [SerializeField]
    protected CardContainer m_container;
    [SerializeField]
    protected CardContainer m_hiddenContainer;

    List<Card> m_cards;


    public virtual void Init()
    {
        m_cards = new List<Card>();
    }

    public void AddCard(Card a_card)
    {
        m_cards.Add(a_card);
    }

    public void SnapHideHand()
    {
        HideHand(true, true);
    }

    public void HideHand(bool a_silent = false)
    {
        HideHand(false, a_silent);
    }

    /// <summary>
    /// With no hidden container, hiding does nothing.
    /// </summary>
    void HideHand(bool a_snap, bool a_silent)
    {
        if (m_hiddenContainer == null)
        {
            return;
        }

        // Copies the container's cards, so the deal gets its own list apart from
        // m_container.Cards.
        List<Card> cards = new List<Card>(m_container.Cards);
        CardBatchDeal.Data dealData = new CardBatchDeal.Data()
        {
            Cards = cards,
            ToContainer = m_hiddenContainer,
            Duration = a_snap ? 0.0f : m_hideDuration,
            Interval = a_snap ? 0.0f : m_hideInterval,
            ContainerArriveEffect = a_silent ? string.Empty : null,
            ContainerLeaveEffect = a_silent ? string.Empty : null
        };

        Card.Deal(dealData);
    }

    public void SnapShowHand()
    {
        ShowHand(true, true);
    }

    public void ShowHand(bool a_silent = false)
    {
        ShowHand(false, a_silent);
    }

    /// <summary>
    /// Mirrors HideHand in the other direction, dealing a copy of the hidden container's cards back
    /// to m_container.
    /// </summary>
    void ShowHand(bool a_snap, bool a_silent)
    {
        if (m_hiddenContainer == null)
        {
            return;
        }

        CardBatchDeal.Data dealData = new CardBatchDeal.Data()
        {
            Cards = new List<Card>(m_hiddenContainer.Cards),
            ToContainer = m_container,
            Duration = a_snap ? 0.0f : m_showDuration,
            Interval = a_snap ? 0.0f : m_showInterval,
            ContainerArriveEffect = a_silent ? string.Empty : null,
            ContainerLeaveEffect = a_silent ? string.Empty : null
        };

        Card.Deal(dealData);
    }

}
