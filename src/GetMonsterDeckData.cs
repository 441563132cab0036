/*
 * Tallies the monster cards available for the current run by AI class into a MonsterDeckData
 * object held on the blackboard. Three sources are counted: the default monster deck container,
 * its refill container, and the challenge's fallback card sets. ExtractCardData processes each
 * source and adds to that source's elite, advanced and basic counters, filtering by the optional
 * creature type through MonsterCondition. Nothing is counted unless the result variable is bound
 * and holds a value.
 */
using System.Collections.Generic;
using UnityEngine;

using ParadoxNotion.Design;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;

[Name("Get MonsterDeckData")]
[Category("Deck")]
public class GetMonsterDeckData : ActionTask 
{
    /// <summary>
    /// Optional filter; a card must contain this creature type unless the parameter is left as none
    /// on the blackboard.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<CreatureType> m_creatureType = new BBParameter<CreatureType>();
    [SerializeField, HideInInspector]
    public BBParameter<MonsterDeckData> m_result = new BBParameter<MonsterDeckData>();

    #region ActionTask Messages
    protected override string info
    {
        get
        {
            string output = "Get MonsterDeckData";
            // The summary flags a missing output whenever the result is not a blackboard variable.
            if (m_result != null && m_result.isNone==false && m_result.useBlackboard == true)
            {
                output += "\nStored in: " + m_result;
            }
            else
            {
                output += "\n<b>NO RESULT SELECTED</b>";
            }
            return output;
        }
    }

    protected sealed override void OnExecute()
    {
        base.OnExecute();

        // The result object must already exist; the task fills it in place and does not create
        // one. The action ends successfully either way.
        if(!m_result.isNone && !m_result.isNull )
        {
            PopulateMonsterDeckData();
        }

        EndAction(true);
    }
    #endregion
    void PopulateMonsterDeckData()
    {
        var defaultContent = DeckManager.Instance.GetDefaultContainer(CardType.Monster).Cards;
        var discardContent = DeckManager.Instance.GetDefaultContainer(CardType.Monster).RefillContainer.Cards;
        var fallbackContent = new List<Card>();

        // Fallback sets are the challenge's own, or the manager's default set when the challenge
        // lists none. With no active challenge, the fallback list stays empty.
        Challenge challenge = Challenge.Instance;
        if (challenge != null)
        {
            var cardSets = new List<CardSet>();
            foreach (var cardSet in challenge.FallbackCardSets)
                cardSets.Add(cardSet);

            if (cardSets.Count == 0)
                cardSets.Add(ChallengeManager.Instance.DefaultFallbackCardSet);

            for (int k = 0; k < cardSets.Count; k++)
            {
                var cardSet = cardSets[k];
                foreach (Card card in cardSet.Cards)
                {
                    if (card is MonsterCard)
                    {
                        fallbackContent.Add(card);
                    }
                }
            }
        }

        MonsterDeckData result = m_result.value;

        // ExtractCardData increments the counters it is given, so values already in the result are
        // added to rather than replaced.
        ExtractCardData(defaultContent, ref result.defaultElite, ref result.defaultAdvanced, ref result.defaultBasic);
        ExtractCardData(discardContent, ref result.discardElite, ref result.discardAdvanced, ref result.discardBasic);
        ExtractCardData(fallbackContent, ref result.fallbackElite, ref result.fallbackAdvanced, ref result.fallbackBasic);
    }

    /// <summary>
    /// Counts monster cards per primary AI class. Non-monster cards, cards instantiated on demand,
    /// cards without a primary AI, and cards failing the creature filter add nothing. For example,
    /// a list with two matching Basic monsters and one Elite monster gives basic +2 and elite +1.
    /// </summary>
    void ExtractCardData(List<Card> cards, ref int eliteCount, ref int advancedCount, ref int basicCount)
    {
        for (int i = 0; i < cards.Count; i++)
        {
            MonsterCard monsterCard = cards[i] as MonsterCard;
            if (monsterCard != null)
            {
                if (monsterCard.CardData.InstantiatedOnDemand)
                {
                    continue;
                }

                AIRef primaryAI = monsterCard.PrimaryAIRef;
                if (primaryAI != null && MonsterCondition(monsterCard))
                {
                    switch (primaryAI.Class)
                    {
                        case AIClassType.Basic:
                            basicCount++;
                            break;
                        case AIClassType.Advanced:
                            advancedCount++;
                            break;
                        case AIClassType.Elite:
                            eliteCount++;
                            break;
                        // Any other AI class is left uncounted.
                        default:

                            break;
                    }
                }
            }
        }
    }

    private bool MonsterCondition(MonsterCard a_monsterCard)
    {
        // The filter is skipped only when the parameter is bound to the blackboard but set to
        // none; otherwise the card must contain the given creature type.
        if (m_creatureType.isNone && m_creatureType.useBlackboard)
        {
            return true;
        }

        return a_monsterCard.ContainsCreatureType(m_creatureType.value);
    }
}
