/*
 * Checks whether the agent card's id appears among the cards in a blackboard list. A null agent
 * card, parameter or list fails. Null or unresolved entries are skipped, and the first entry whose
 * CardData.Id equals the agent's ends the loop with true. Because matching is by id, a different
 * card instance sharing that id still counts.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

//------------------------------------------------------------------------
[Category("Card")]
[Name("Card List Contains Card With Id")]
public class ConditionTaskCardIdInList : ConditionTaskCard
{
    /// <summary>
    /// May be unassigned, and the check treats a null parameter or null list like an empty list.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<System.Collections.Generic.List<CardLink>> m_targetList;

    //------------------------------------------------------------------------
    protected override string info
    {
        get
        {
            return string.Format("{0} contains card with Id that matches {1}", m_targetList, agentInfo);
        }
    }

    //------------------------------------------------------------------------
    protected override bool OnCheck()
    {
        Card agentCard = Card;

        if (agentCard != null && m_targetList != null && m_targetList.value != null)
        {
            // check if in list
            for (int i = 0; i < m_targetList.value.Count; ++i)
            {
                Card listCard = m_targetList.value[i] != null ? m_targetList.value[i].Resolve() : null;

                if (listCard == null)
                {
                    continue;
                }

                if (agentCard.CardData.Id == listCard.CardData.Id)
                {
                    return true;
                }                
            }
        }
        return false;
    }
}
//------------------------------------------------------------------------
