/*
 * Keeps only the last card in the sibling CardContainer's list shown and hides the rest,
 * recomputing on every arrival and removal.
 */
using UnityEngine;

[RequireComponent(typeof(CardContainer))]
public class CardContainerShowTopOnly : MonoBehaviour
{
    //-------------------------------------------------------	
    private CardContainer m_container;

    //-------------------------------------------------------
    private void Awake()
    {
        m_container = GetComponent<CardContainer>();
        m_container.CardArrivedEvent += OnCardArrived;
        m_container.CardRemovedEvent += OnCardRemoved;
    }

    //-------------------------------------------------------
    private void OnCardArrived(Card a_card)
    {
        UpdateVisibility();
    }

    //-------------------------------------------------------
    private void OnCardRemoved(Card a_card)
    {
        // The removed card is no longer in the list that UpdateVisibility walks, so it is shown
        // here; otherwise it would stay hidden after leaving.
        a_card.Show();
        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        for (int i = 0; i < m_container.Cards.Count; i++)
        {
            Card card = m_container.Cards[i];
            // The last index counts as the top, and an empty list changes nothing.
            if (i == m_container.Cards.Count - 1)
            {
                card.Show();
            }
            else
            {
                card.Hide();
            }
        }
    }
}
