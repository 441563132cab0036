/*
 * Steps cards along m_cardSpacing by index. The last card is placed at the previous card's step
 * plus m_topCardSpacing.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeckLayout : CardContainerLayout
{
    [SerializeField]
    protected Vector3 m_topCardSpacing;

    protected override Vector3 CalculatePosition(Card a_card, List<Card> a_cards, int a_index)
    {
        int index = a_index;

        if (index < a_cards.Count - 1)
        {
            return m_cardSpacing * index;
        }
        else
        {
            // With 4 cards, index 3 lands at spacing·2 + top spacing, the same step as card 2 but
            // shifted.
            return m_cardSpacing * (index-1) + m_topCardSpacing;
        }
    }
}
