//------------------------------------------------------------------------

using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

//------------------------------------------------------------------------

[Name("Compare Monster Category")]
[Category("Card")]
public class ConditionTaskCardCompareMonsterCategory : ConditionTaskCard 
{
    /// <summary>
    /// Holds the cards to compare against. The order only affects how soon a match is found.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<List<CardLink>> m_compareTo = new BBParameter<List<CardLink>>();

    protected override string info
    {
        get
        {
            return string.Concat(agentInfo, " monster category in ", m_compareTo);
        }
    }

    /// <summary>
    /// Passes when any list entry resolves to a monster card with the same creature type, AI class
    /// and monster category as the agent card. Null entries and entries that are not monster cards
    /// are skipped. A null list or a non-monster agent fails at once.
    /// </summary>
    protected override bool OnCheck()
    {
        MonsterCard monsterCardA = Card as MonsterCard;
        if (monsterCardA == null)
        {
            return false;
        }

        // null list
        if (m_compareTo.value == null)
        {
            return false;
        }

        // loop through all cards in list 
        for (int i = 0; i < m_compareTo.value.Count; ++i)
        {
            CardLink cardLink = m_compareTo.value[i];

            if (cardLink == null)
            {
                continue;
            }

            MonsterCard monsterCardB = cardLink.Resolve() as MonsterCard;

            if (monsterCardB == null)
            {
                continue;
            }

            // check if we have the same creature type
            if (monsterCardB.PrimaryAIRef.CreatureRef.CreatureType != monsterCardA.PrimaryAIRef.CreatureRef.CreatureType)
            {
                continue;
            }

            // check AI class
            if (monsterCardB.PrimaryAIRef.Class != monsterCardA.PrimaryAIRef.Class)
            {
                continue;
            }

            // check if the category matches 
            if (monsterCardB.MonsterCategory == monsterCardA.MonsterCategory)
            {
                return true;
            }
        }

        return false;
    }
}
//------------------------------------------------------------------------
