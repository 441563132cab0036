/*
 * Selects monster cards by condition and adds a uniqueness rule to the generic card-selection
 * base. Init counts how many distinct monster kinds the eligible pool holds, where a kind is a
 * matching creature type, AI class and monster category. While that count stays positive,
 * CheckConditions rejects any card whose kind already appears in the target list. Each found card
 * lowers the count, so once as many cards have been found as there are kinds, duplicates are
 * accepted again.
 */
using UnityEngine;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Get Monster Card(s) By Condition")]
[Category("Card")]
public class GetMonsterCardsTask : GetCardsByConditionBaseTask
{
    /// <summary>
    /// Distinct monster kinds still available. While positive, a card duplicating a kind already in
    /// the target list is rejected.
    /// </summary>
    private int m_uniqueMonsterDeckCount;

    protected override CardType CardType { get { return global::CardType.Monster; } }

    protected override void Init(List<Card> a_usedCards)
    {
        base.Init(a_usedCards);

        PopulateUniqueMonsterDeckCount(a_usedCards);
    }

    protected override bool CheckConditions(Card a_card, List<Card> a_usedCards)
    {
        if (!base.CheckConditions(a_card, a_usedCards))
        { return false; }

        MonsterCard monsterCard = a_card as MonsterCard;

        // The uniqueness check runs only for monster cards and only when a target list is bound
        // and non-null.
        if (m_uniqueMonsterDeckCount > 0 && monsterCard != null && TargetList != null && TargetList.value != null && !TargetList.isNone)
        {
            List<CardLink> cardLinks = TargetList.value;
            for (int i = 0; i < cardLinks.Count; i++)
            {
                CardLink link = cardLinks[i];

                // Each link is resolved to compare kinds; a link that doesn't resolve to a monster
                // never counts as a duplicate.
                if (link != null && CompareMonsterUniqueness(monsterCard, link.Resolve() as MonsterCard))
                {
                    return false;
                }
            }
        }

        return true;
    }

    protected override void OnCardFound()
    {
        base.OnCardFound();
        // Once this reaches 0, CheckConditions stops checking for duplicates.
        m_uniqueMonsterDeckCount--;
    }

    private void PopulateUniqueMonsterDeckCount(List<Card> a_usedCards)
    {
        // Set high before the pool scan so the CheckConditions calls below already apply the
        // uniqueness filter. As a result, kinds already in the target list are left out of the
        // pool.
        m_uniqueMonsterDeckCount = 999;
        List<Card> tmp_cardPool = new List<Card>();

        foreach (Card card in agentObject.GetSourceCards(CardType))
        {
            if (CheckConditions(card, a_usedCards))
            {
                tmp_cardPool.Add(card);
            }
        }

        Challenge challenge = Challenge.Instance;
        // Fallback cards come from the challenge's fallback sets, or from the manager's default
        // set when it lists none. Hidden cards are skipped.
        if (challenge != null && IncludeFallback)
        {
            var cardSets = new List<CardSet>();
            foreach (var cardSet in challenge.FallbackCardSets)
                cardSets.Add(cardSet);

            if (cardSets.Count == 0)
                cardSets.Add(ChallengeManager.Instance.DefaultFallbackCardSet);

            for(int j = 0; j < cardSets.Count; j++)
            {
                var cardSet = cardSets[j];
                foreach (Card card in cardSet.Cards)
                {
                    if (!card.CardData.Hidden && CheckConditions(card, a_usedCards))
                    {
                        tmp_cardPool.Add(card);
                    }
                }
            }
        }

        // Removes duplicate kinds from the pool with a pairwise scan and ignores non-monster
        // cards. For example, three pool monsters where two share creature type, class and
        // category give a count of 2.
        List<MonsterCard> tmp_monsterCardForUnique = new List<MonsterCard>();
        for (int i = 0; i < tmp_cardPool.Count; i++)
        {
            bool existAlready = false;

            MonsterCard monsterCard = tmp_cardPool[i] as MonsterCard;
            if(monsterCard == null)
            {
                continue;
            }

            for(int j = 0; j < tmp_monsterCardForUnique.Count; j++)
            {
                if(CompareMonsterUniqueness(tmp_monsterCardForUnique[j], monsterCard))
                {
                    existAlready = true;
                    break;
                }
            }

            if (!existAlready)
            {
                tmp_monsterCardForUnique.Add(monsterCard);
            }
        }

        m_uniqueMonsterDeckCount = tmp_monsterCardForUnique.Count;
    }

    /// <summary>
    /// Two cards are the same kind only when creature type, primary AI class and monster category
    /// all match. A null on either side never matches.
    /// </summary>
    private bool CompareMonsterUniqueness(MonsterCard first, MonsterCard second)
    {
        if(first == null || second == null)
        { return false; }

        if (second.PrimaryAIRef.CreatureRef.CreatureType != first.PrimaryAIRef.CreatureRef.CreatureType)
        { return false; }

        if (second.PrimaryAIRef.Class != first.PrimaryAIRef.Class)
        { return false; }

        if (second.MonsterCategory != first.MonsterCategory)
        { return false; }

        return true;
    }
}
