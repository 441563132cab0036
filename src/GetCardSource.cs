/*
 * Picks a card of a given type for game logic from a pluggable source. Subclasses supply the
 * candidate cards in order and a container for generated cards, and GetCard returns the first
 * candidate that passes the transient-card rule and the caller's conditions. An optional cache
 * built with CacheCardList replaces the scan with a queue that hands out each matching card once.
 * When nothing is found and the caller asks for a fallback, a random card from the current
 * challenge's fallback card sets is copied into a new on-demand card.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GetCardSource : MonoBehaviour
{
    /// <summary>
    /// When this is false, CheckCard rejects cards marked InstantiatedOnDemand, which includes the
    /// copies that GetFallbackCard creates.
    /// </summary>
    public abstract bool IncludeTransientCards { get; }
    public virtual bool AllowFallback { get { return true; } }

    public abstract IEnumerable<Card> GetSourceCards(CardType a_cardType);

    public abstract CardContainer GetBackupContainer(CardType a_cardType);

    public static Card GetCard(GetCardSource a_source, CardType a_cardType, System.Func<Card, bool> a_conditions, bool a_useFallback)
    {
        // Any existing cache, even an empty one, replaces the scan; once the cache is drained,
        // only the fallback can still produce a card.
        if (a_source.m_cachedCardList != null)
        {
            Card cachedCard = a_source.GetNextCachedCard();
            if (cachedCard != null)
            {
                return cachedCard;
            }
        }
        else
        {
            foreach (Card card in a_source.GetSourceCards(a_cardType))
            {
                if (CheckCard(a_source, card, a_conditions))
                {
                    return card;
                }
            }
        }

        if (a_useFallback)
        {
            Card fallbackCard = GetFallbackCard(a_source, a_cardType, a_conditions);
            if (fallbackCard != null)
            {
                return fallbackCard;
            }
        }

        return null;
    }

    private static bool CheckCard(GetCardSource a_source, Card a_card, System.Func<Card, bool> a_conditions)
    {
        if (!a_source.IncludeTransientCards && a_card.CardData.InstantiatedOnDemand)
        {
            return false;
        }

        if (a_conditions != null && !a_conditions(a_card))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs a running Challenge and returns null without one. A card listed in two sets is added
    /// twice, so it is twice as likely to be picked.
    /// </summary>
    private static Card GetFallbackCard(GetCardSource a_source, CardType a_cardType, System.Func<Card, bool> a_conditions)
    {
        List<Card> validCards = new List<Card>();
        Challenge currentChallenge = Challenge.Instance;
        if (currentChallenge != null)
        {
            // add sets from challenge
            List<CardSet> cardSets = new List<CardSet>();
            foreach (CardSet set in currentChallenge.FallbackCardSets)
            {
                cardSets.Add(set);
            }

            // add manager default sets if there were none configured
            if (cardSets.Count == 0)
            {
                cardSets.Add(ChallengeManager.Instance.DefaultFallbackCardSet);
            }

            // get all valid cards in those card sets
            for (int i = 0; i < cardSets.Count; i++)
            {
                CardSet set = cardSets[i];
                foreach (Card card in set.Cards)
                {
                    // Hidden cards are never picked, and the IncludeTransientCards rule does not
                    // apply at this step.
                    if (!card.CardData.Hidden && (a_conditions == null || a_conditions(card)))
                    {
                        validCards.Add(card);
                    }
                }
            }

            // pick a random card from those sets and make a temporary card
            if (validCards.Count > 0)
            {
                Card cardInfo = validCards[Random.Range(0, validCards.Count)];
                Fentera.Data.CardData cardData = cardInfo.Save();
                // The fresh id and the on-demand flag mark the copy as transient, so sources that
                // exclude transient cards skip it later.
                cardData.InstanceId = System.Guid.NewGuid().ToString();
                cardData.InstantiatedOnDemand = true;

                // Sources whose backup container is null never build a fallback card.
                CardContainer container = a_source.GetBackupContainer(a_cardType);
                if (container != null)
                {
                    Card newCard = Card.Create(cardData, container, true);
                    Debug.Log("Built " + newCard + " from card set (fallback)");
                    return newCard;
                }
            }
        }

        return null;
    }

    private List<Card> m_cachedCardList;

    /// <summary>
    /// Stores a snapshot of the matching cards in source order. GetCard reads the cache of the
    /// source it is given, so the cache must be built on that same instance to take effect.
    /// </summary>
    public void CacheCardList(GetCardSource a_source, CardType a_cardType, System.Func<Card, bool> a_conditions)
    {
        m_cachedCardList = new List<Card>();
        foreach (Card card in a_source.GetSourceCards(a_cardType))
        {
            if (CheckCard(a_source, card, a_conditions))
            {
                m_cachedCardList.Add(card);
            }
        }
    }

    public void ClearCachedCardList()
    {
        m_cachedCardList = null;
    }

    private Card GetNextCachedCard()
    {
        if (m_cachedCardList.Count > 0)
        {
            Card cachedCard = m_cachedCardList[0];
            m_cachedCardList.RemoveAt(0);
            return cachedCard;
        }
        else
        {
            return null;
        }
    }
}
