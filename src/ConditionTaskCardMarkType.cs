//------------------------------------------------------------------------
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Card")]
[Name("Mark")]
public class ConditionTaskCardMarkType : ConditionTaskCard 
{
    /// <summary>
    /// A null link means the check requires a card without a mark.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<CardMarkLink> m_markLink = new BBParameter<CardMarkLink>();

    protected override string info
    {
        get
        {
            // The label shows the resolved mark's AssetId, or "no" when the link is null or does
            // not resolve.
            string markStr = "no";

            if (m_markLink.value != null)
            {
                CardMark mark = m_markLink.value.Resolve();
                if (mark != null)
                {
                    markStr = mark.AssetId;
                }
            }

            return string.Format("{0} as {1} mark", agentInfo, markStr);
        }
    }

    /// <summary>
    /// Without a link, the card must have no mark. With one, card.Mark must equal the resolved
    /// mark, so a link that fails to resolve matches only unmarked cards.
    /// </summary>
    protected override bool OnCheck()
    {
        Card card = Card;

        if (m_markLink.value == null)
        {
            return (card.Mark == null);
        }
        CardMark mark = m_markLink.value.Resolve();
        return (card.Mark == mark);
    }

    /// <summary>
    /// Adds rules only for an overridden agent: it must read from the blackboard and must not be
    /// none. Either failure replaces the base error with a message naming the node id, when there
    /// is one, and the task name.
    /// </summary>
    public override string Validate()
    {
        string error = base.Validate();

        if (!agentIsOverride)
        {
            return error;
        }

        // all checks are useTarget checks so the agent has to be using blackboard (and NOT NULL if it's a useTarget agent)
        if (!overrideAgent.useBlackboard)
        {
            return (node == null ? string.Empty : "Node " + node.ID) + ": '" + name + "' -> override agent must use Blackboard!!!";
        }
        
        if (overrideAgent.isNone)
        {
            return (node == null ? string.Empty : "Node " + node.ID) + ": '" + name + "' -> override agent is NONE!!!";
        }

        return error;
    }
}


//------------------------------------------------------------------------
