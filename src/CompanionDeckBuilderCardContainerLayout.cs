/*
 * Uses the base rotation for every card, but turns the last card in the list 180° about Z when
 * exactly one deck builder mode counts as valid. The check reads DeckBuilder.Instance and
 * Challenge.Instance.Dungeon on every rotation call, so both must exist whenever this layout runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CompanionDeckBuilderCardContainerLayout : CardContainerLayout
{
    private bool FlipTopCard
    {
        get
        {
            int validModeCount = 0;

            DeckBuilder deckBuilder = DeckBuilder.Instance;
            Dungeon dungeon = Challenge.Instance.Dungeon;

            for (int index = 0, size = deckBuilder.AllModes.Length; index < size; ++index)
            {
                DeckBuilderMode mode = deckBuilder.AllModes[index];
                List<Card> cards = mode.CardPoolSourceCards;
                // A mode counts only if its source pool has cards and either it has a positive
                // card limit, or the dungeon is not a tutorial and does not use stockpiles.
                if (cards.Count > 0)
                {
                    if (mode.CardLimit > 0)
                    {
                        ++validModeCount;
                    }
                    else if (dungeon.Type != Challenge.DungeonType.Tutorial && !dungeon.UseStockpiles)
                    {
                        ++validModeCount;
                    }
                }
            }

            // Zero valid modes and two or more valid modes both leave the top card unflipped.
            return validModeCount == 1;
        }
    }

    protected override Quaternion CalculateRotation(Card a_card, List<Card> a_cards, int a_index)
    {
        Quaternion q = base.CalculateRotation(a_card, a_cards, a_index);

        // rotate top card
        if (FlipTopCard && a_index == a_cards.Count - 1)
        {
            // Multiplying on the right applies the Z turn in the card's own rotated frame.
            q *= Quaternion.Euler(0f, 0f, 180f);
        }

        return q;
    }
}
