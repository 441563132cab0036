/*
 * Offers cards the player currently holds, read from the player's data rather than from a
 * container: equipped equipment, blessings, curses, utilities or trials, depending on the
 * requested type, and nothing for any other type. Transient cards are allowed and fallback is off
 * by default; even when a fallback is forced, the null backup container stops any fallback card
 * from being built.
 */
using System.Collections.Generic;

public class GetCardSourceEquippedCards : GetCardSource
{
    public override bool IncludeTransientCards { get { return true; } }
    public override bool AllowFallback { get { return false; } }

    public override IEnumerable<Card> GetSourceCards(CardType a_cardType)
    {
        if (a_cardType == CardType.Equipment)
        {
            foreach (EquipmentCard card in Player.Instance.InventoryData.EquippedCards)
            {
                yield return card;
            }
        }
        else if (a_cardType == CardType.Blessing)
        {
            foreach (ModifierCard card in Player.Instance.ModifiersData.BlessingCards)
            {
                yield return card;
            }
        }
        else if (a_cardType == CardType.Curse)
        {
            foreach (ModifierCard card in Player.Instance.ModifiersData.CurseCards)
            {
                yield return card;
            }
        }
        else if (a_cardType == CardType.Utility)
        {
            foreach (UtilityCard card in Player.Instance.UtilitiesData.UtilityCards)
            {
                yield return card;
            }
        }
        else if (a_cardType == CardType.Trial)
        {
            foreach (TrialCard card in Player.Instance.TrialsData.TrialCards)
            {
                yield return card;
            }
        }
    }

    public override CardContainer GetBackupContainer(CardType a_cardType)
    {
        return null;
    }
}
