/*
 * Rolls revealed encounter cards 180 degrees about z and leaves every other card unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardContainerLayoutRotationReveal : CardContainerLayoutRotationOffset
{
    public override Quaternion Apply(Quaternion a_rot, Card a_card, List<Card> a_cards, int a_index)
    {
        Quaternion rot = a_rot;

        // For cards that are not EncounterCard, the cast yields null.
        EncounterCard encounterCard = a_card as EncounterCard;
        if (encounterCard != null && encounterCard.Revealed)
        {
            rot *= Quaternion.Euler(0.0f, 0.0f, 180.0f);
        }

        return rot;
    }

}
