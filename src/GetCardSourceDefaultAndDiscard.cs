/*
 * Offers the type's default deck and then its discard pile, each from the last index down, and
 * skips transient cards; fallback copies go into the default deck. For companions both lookups
 * return the companion deck, so each companion card is offered twice.
 */
using System.Collections.Generic;

public class GetCardSourceDefaultAndDiscard : GetCardSource
{
    public override bool IncludeTransientCards { get { return false; } }

    public override IEnumerable<Card> GetSourceCards(CardType a_cardType)
    {
        CardContainer container = DeckManager.Instance.GetDefaultContainer(a_cardType);
        if (container != null)
        {
            for (int i = container.Cards.Count - 1; i >= 0; i--)
            {
                yield return container.Cards[i];
            }
        }

        CardContainer discardContainer = DeckManager.Instance.GetDiscardDeck(a_cardType);
        if (discardContainer != null)
        {
            for (int i = discardContainer.Cards.Count - 1; i >= 0; i--)
            {
                yield return discardContainer.Cards[i];
            }
        }
    }

    public override CardContainer GetBackupContainer(CardType a_cardType)
    {
        return DeckManager.Instance.GetDefaultContainer(a_cardType);
    }
}
