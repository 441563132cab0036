/*
 * Keeps the base layout's scale for the first card in the list and gives every later card
 * m_backCardScale. A null or empty list falls back to the base scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatTransitionLayout : CardContainerLayout
{
    [SerializeField]
    private Vector3 m_backCardScale;

    protected override Vector3 CalculateScale(Card a_card, List<Card> a_cards)
    {
        if (a_cards != null && a_cards.Count > 0)
        {
            // Front Card
            int index = a_cards.IndexOfRef(a_card);
            if (index == 0)
            {
                return base.CalculateScale(a_card, a_cards);
            }

            // Any card not at index 0 is treated as a back card.
            return m_backCardScale;
        }

        return base.CalculateScale(a_card, a_cards);
    }
}
