/*
 * Card source that yields a card type's stockpile cards, then the cards of the stockpile's
 * RefillContainer, each from the last list entry to the first. Transient cards are excluded, and
 * the stockpile also serves as the backup container.
 */
using System.Collections.Generic;

public class GetCardSourceStockpileAndDiscard : GetCardSource
{
    public override bool IncludeTransientCards
    {
        get { return false; }
    }

    public override IEnumerable<Card> GetSourceCards(CardType a_cardType)
    {
        CardContainer stockpile = DeckManager.Instance.GetStockpileDeck(a_cardType);
        // Without a stockpile nothing is yielded, the refill container included, because that
        // container is reached through the stockpile.
        if (stockpile != null)
        {
            for (int i = stockpile.Cards.Count - 1; i >= 0; i--)
            {
                yield return stockpile.Cards[i];
            }

            CardContainer discardContainer = stockpile.RefillContainer;
            if (discardContainer != null)
            {
                for (int i = discardContainer.Cards.Count - 1; i >= 0; i--)
                {
                    // Refill cards come only after every stockpile card, so a caller that stops
                    // early never reaches them.
                    yield return discardContainer.Cards[i];
                }
            }
        }
    }

    public override CardContainer GetBackupContainer(CardType a_cardType)
    {
        return DeckManager.Instance.GetStockpileDeck(a_cardType);
    }
}
