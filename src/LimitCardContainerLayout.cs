/*
 * Lays cards along m_cardSpacing after moving each index by m_limit: up from below the limit, down
 * from at or above it.
 */
using System.Collections.Generic;
using UnityEngine;

public class LimitCardContainerLayout : CardContainerLayout
{
    [SerializeField]
    private int m_limit = 60;

    public int Limit
    {
        get { return m_limit; }
    }

    protected override Vector3 CalculatePosition(Card a_card, List<Card> a_cards, int a_index)
    {
        int index = a_index;

        // With limit 60, index 5 goes to step 65 and index 62 goes to step 2. Cards past the limit
        // therefore sit before the first sixty.
        if(index < m_limit)
        {
            index += m_limit;
        }
        else
        {
            index -= m_limit;
        }

        return m_cardSpacing * index;
    }
}
