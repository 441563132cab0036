/*
 * Rolls disabled companion cards 180 degrees about z and leaves every other card unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardContainerLayoutCompanionFlip : CardContainerLayoutRotationOffset
{
    public override Quaternion Apply(Quaternion a_rot, Card a_card, List<Card> a_cards, int a_index)
    {
        // For cards that are not CompanionCard, the cast yields null.
        CompanionCard card = a_card as CompanionCard;

        if (card != null && card.Disabled)
        {
            a_rot *= Quaternion.Euler(0.0f, 0.0f, 180.0f);
        }

        return a_rot;
    }

}
