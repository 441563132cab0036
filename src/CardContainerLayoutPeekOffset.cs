/*
 * Nudges the card at index 0 by the front offset and the card at the last list index by the back
 * offset. It compares the index as passed, which the base layout has already shifted by any index
 * offset. A single card matches index 0 only, so it gets the front offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardContainerLayoutPeekOffset : CardContainerLayoutPositionOffset
{
    [SerializeField]
    Vector3 m_frontPeekOffset;
    [SerializeField]
    Vector3 m_backPeekOffset;

    public override Vector3 Apply(Vector3 a_pos, Card a_card, List<Card> a_cards, float a_index)
    {
        if (a_index == 0.0f)
        {
            a_pos += m_frontPeekOffset;
        }
        else if (a_index == a_cards.Count - 1)
        {
            a_pos += m_backPeekOffset;
        }

        return a_pos;
    }

}
