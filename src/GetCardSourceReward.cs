/*
 * Offers reward deck cards of the requested type, starting at the last index, and includes
 * transient ones. Fallback stays allowed, but the null backup container means it never builds a
 * card.
 */
using System.Collections.Generic;

public class GetCardSourceReward : GetCardSource
{
    public override bool IncludeTransientCards { get { return true; } }

    public override IEnumerable<Card> GetSourceCards(CardType a_cardType)
    {
        CardContainer container = DeckManager.Instance.RewardDeck;
        if (container != null)
        {
            for (int i = container.Cards.Count - 1; i >= 0; i--)
            {
                Card card = container.Cards[i];
                if (card.CardType == a_cardType)
                {
                    yield return card;
                }
            }
        }
    }

    public override CardContainer GetBackupContainer(CardType a_cardType)
    {
        return null;
    }
}
