/*
 * Adds m_point to the position of cards from m_startIndex onward, or to every card when it is -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardContainerLayoutPositionOffsetPoint : CardContainerLayoutPositionOffset
{
    [SerializeField]
    Vector3 m_point;

    [SerializeField]
    int m_startIndex = -1;

    public override Vector3 Apply(Vector3 a_pos, Card a_card, List<Card> a_cards, float a_index)
    {
        if (m_startIndex == -1 || a_index >= m_startIndex)
        {
            return a_pos += m_point;
        }

        return a_pos;
    }

}
