/*
 * Narrows GetCardsTask's card selection to the cards of one card type. A card must pass the base
 * checks, match CardType, not be marked Default, and pass the optional condition with the card as
 * its agent. The condition is also reported as a child task, and keywords are gathered from both
 * the card type and the condition.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Fentera;
using System;
using System.Collections.Generic;

public abstract class GetCardsByConditionBaseTask : GetCardsTask, IKeywordOwner
{
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_includeFallback = new BBParameter<bool>(true);
    [SerializeField, HideInInspector]
    public ConditionTask m_condition;

    private bool m_reentrant;

    protected override bool IncludeFallback
    {
        get { return m_includeFallback.value && base.IncludeFallback; }
    }

    protected override string info
    {
        get
        {
            string infoString = base.info;

            infoString += "\n<b>" + CardType + " Card</b>";

            if (m_condition != null)
            {
                infoString += "\n" + m_condition.summaryInfo;
            }

            return infoString;
        }
    }

    protected override bool CheckConditions(Card a_card, List<Card> a_usedCards)
    {
        // The base checks run first and the condition runs last, so it is evaluated only for cards
        // that already match the type and are not Default.
        if (!base.CheckConditions(a_card, a_usedCards))
        {
            return false;
        }

        if (a_card.CardType != CardType)
            return false;

        if (a_card.CardData.Default)
            return false;

        if (m_condition != null && !m_condition.CheckCondition(Agent.Make(a_card), blackboard, nestedBlackboards))
        {
            return false;
        }

        return true;
    }

    #region TaskHolder

    /// <summary>
    /// Yields the base tasks, then the condition, then the condition's nested tasks.
    /// </summary>
    public override IEnumerable<Task> Tasks
    {
        get
        {
            foreach (Task task in base.Tasks)
                yield return task;

            if (m_condition != null)
            {
                yield return m_condition;

                foreach (Task task in GetTasks(m_condition))
                    yield return task;
            }
        }
    }

    #endregion

    #region IKeywordOwner

    /// <summary>
    /// Yields the card type's keywords, then the condition's keywords. For a ConditionList, only
    /// its direct child conditions are asked, which is one level deep. Duplicates are not removed.
    /// </summary>
    public IEnumerable<Keyword> Keywords
    {
        get 
        {
            foreach (Keyword keyword in Card.GetKeywordsFromCardType(CardType))
                yield return keyword;

            if (m_condition != null)
            {
                ConditionList conditionList = m_condition as ConditionList;
                if (conditionList != null)
                {
                    // Sub Condition

                    foreach (ConditionTask condition in conditionList.conditions)
                    {
                        IKeywordOwner keywordOwner = condition as IKeywordOwner;
                        if (keywordOwner != null)
                        {
                            foreach (Keyword keyword in keywordOwner.Keywords)
                                yield return keyword;
                        }
                    }
                }
                else
                {
                    // Single Condition

                    IKeywordOwner keywordOwner = m_condition as IKeywordOwner;
                    if (keywordOwner != null)
                    {
                        foreach (Keyword keyword in keywordOwner.Keywords)
                            yield return keyword;
                    }
                }
            }
        }
    }

    #endregion
}
