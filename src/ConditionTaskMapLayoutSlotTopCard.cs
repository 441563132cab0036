/*
 * Checks a slot's top card. It fails with no slot or no top card, and otherwise passes unless a
 * nested condition is set and rejects the card. The nested condition runs with the card as its
 * agent and this task's blackboards. For the summary text, GetConditionInfo flattens the nested
 * condition into lines by recursing through condition lists and taking only card conditions'
 * summaries.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Top Card")]
[Category("MapLayoutSlot")]
public class ConditionTaskMapLayoutSlotTopCard : ConditionTaskMapLayoutSlot, ITaskAssignable<ConditionTask>, ITaskHolder
{
    #region Fields

    [SerializeField]
    [HideInInspector]
    public ConditionTask m_condition;

    #endregion Fields

    #region Properties

    protected override string info
    {
        get
        {
            string str = "MapLayoutSlot's Top Card";

            if (m_condition != null)
            {
                str += "\n<i>" + GetConditionInfo(m_condition) + "</i>";
            }

            return str;
        }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Recursive. A list joins its children's text with newlines, a card condition gives its
    /// summary, and any other condition gives an empty string.
    /// </summary>
    private string GetConditionInfo(ConditionTask a_condition)
    {
        string str = string.Empty;

        if (a_condition != null)
        {
            ConditionList conditionList = a_condition as ConditionList;

            if (conditionList != null)
            {
                foreach (var subCond in conditionList.conditions)
                {
                    // The first piece of text is taken as is, so the result has no leading
                    // newline.
                    if (string.IsNullOrEmpty(str))
                    {
                        str = GetConditionInfo(subCond);
                    }
                    else
                    {
                        str += "\n" + GetConditionInfo(subCond);
                    }
                }
            }
            else
            {
                ConditionTaskCard conditionTaskCard = a_condition as ConditionTaskCard;

                if (conditionTaskCard != null)
                {
                    var suammry = conditionTaskCard.summaryInfo;

                    if (!string.IsNullOrEmpty(suammry))
                    {
                        if (string.IsNullOrEmpty(str))
                        {
                            str = suammry;
                        }
                        else
                        {
                            str += "\n" + suammry;
                        }
                    }
                }
            }
        }

        // Collapses the double break an empty child leaves. For children [card "A", other, card
        // "B"] the loop builds "A\n\nB", which becomes "A\nB".
        return str.Replace("\n\n", "\n");
    }

    protected override bool OnCheck()
    {
        MapLayoutSlot slot = this.agentObject;
        if (slot == null)
        {
            return false;
        }

        Card card = slot.TopCard;
        if (card == null)
        {
            return false;
        }

        // The card is wrapped as the agent, so the nested condition evaluates the card rather than
        // the slot.
        if (m_condition != null && m_condition.CheckCondition(Agent.Make(card), blackboard, nestedBlackboards) == false)
        {
            return false;
        }

        return true;
    }

    #region ITaskAssignable<ConditionTask> Members

    public Task task { get { return m_condition; } set { m_condition = (ConditionTask)value; } }

    /// <summary>
    /// Yields the nested condition followed by whatever Task.GetTasks finds inside it, or nothing
    /// when it is unset.
    /// </summary>
    public IEnumerable<Task> Tasks
    {
        get
        {
            if (m_condition != null)
            {
                yield return m_condition;
                foreach (var task in Task.GetTasks(m_condition))
                {
                    yield return task;
                }
            }
        }
    }

    #endregion ITaskAssignable<ConditionTask> Members

    #endregion Methods
}
