/*
 * Variant of the trait table that lists token, shard and default traits for every card type, with
 * no row cap. When the current challenge is scored, it also adds the shared high-score trait for
 * companion cards. That high-score row gets an icon tinted with the points colour, and OnClear
 * removes any fame widget before the table is rebuilt.
 */
using NodeCanvas.Framework;
using System.Collections.Generic;
using UnityEngine;

public class CardInfoTraitsDB : CardInfoTraits
{
    [SerializeField] private CardInfoFame m_famePrefab;

    private CardInfoFame m_fame;

    protected override void OnClear()
    {
        if (m_fame != null)
        {
            DestroyImmediate(m_fame.gameObject);
            m_fame = null;
        }
    }

    /// <summary>
    /// Unlike the base version, equipment cards also get token and shard traits here.
    /// </summary>
    protected override IEnumerable<Card.CardTrait> GetCardTraits(Card a_card)
    {
        if (a_card.CanGiveTokens)
        {
            foreach (Card.CardTrait cardTrait in CardManager.Instance.GetTokenCardTraits(a_card))
            {
                yield return cardTrait;
            }
        }

        if (ShardManager.CanGiveShard(a_card, ProfileManager.Instance.Profile) && !(a_card is CompanionCard))
        {
            ShardType shard = a_card.ShardType.ShardInstance;
            shard.UpdateBBFields();
            yield return shard.GetTraitForCard(a_card);
        }

        foreach (Card.CardTrait cardTrait in GetDefaultCardTraits(a_card))
        {
            yield return cardTrait;
        }

        // The high-score trait is only added when its resource is a TraitResourceHighScore and the
        // card is a companion.
        if (Challenge.Instance.IsScored)
        {
            Card.CardTrait highScoreCardTrait = CardManager.Instance.HighScoreCardTrait;
            TraitResourceHighScore highScoreResource = highScoreCardTrait.Resource as TraitResourceHighScore;
            if (highScoreResource != null)
            {
                CompanionCard companionCard = a_card as CompanionCard;
                if (companionCard != null)
                {
                    // The high-score trait is a single shared object from CardManager. It is
                    // re-pointed at this companion and its fields are refreshed each time it is
                    // listed.
                    highScoreResource.Set(companionCard);
                    Card.CardTrait.UpdateBBFields(highScoreCardTrait, highScoreCardTrait.Resource.Blackboard, highScoreCardTrait.Trait.gameObject);
                    yield return highScoreCardTrait;
                }

            }
        }
        
    }

    /// <summary>
    /// Returns 0, so every trait is shown for every card.
    /// </summary>
    protected override int GetLimit(Card a_card)
    {
        return 0;
    }

    protected override void OnDisplayTrait(Card.CardTrait a_trait, CardInfoTrait a_cardInfoTrait)
    {
        base.OnDisplayTrait(a_trait, a_cardInfoTrait);
        // Compares by reference against the shared high-score trait yielded by GetCardTraits.
        if (a_trait == CardManager.Instance.HighScoreCardTrait)
        {
            a_cardInfoTrait.TraitIcon.SetIconColour(UI2D.Instance.ColourScheme.GetTextColour("#PTS").Value);
        }
    }
}
