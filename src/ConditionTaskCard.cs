//------------------------------------------------------------------------

using System.Collections.Generic;
using NodeCanvas.Framework;

/// <summary>
/// Shared base for card conditions. The agent is a CardLink, and the Card property resolves it,
/// giving null when the link itself is null.
/// </summary>
public abstract class ConditionTaskCard : ConditionTask<CardLink>
{
    public Card Card
    {
        get
        {
            CardLink cardLink = agentObject;
            return cardLink == null ? null : cardLink.Resolve();
        }
    }

    /// <summary>
    /// The base value is 0, and subclasses override it.
    /// </summary>
    public virtual int Visibility
    {
        get
        {
            return 0;
        }
    }
    
    /// <summary>
    /// Yields at most one card. It yields the resolved agent card only when the agent is overridden
    /// with a fixed value rather than a blackboard variable, is not null, and resolves. Otherwise
    /// the sequence is empty.
    /// </summary>
    public IEnumerable<Card> GetCards()
    {
        if (agentIsOverride && !overrideAgent.useBlackboard)
        {
            if (!agent.IsNull)
            {
                Card card = Card;
                
                if (card != null)
                {
                    yield return card;
                }
            }
        }
    }
}
//------------------------------------------------------------------------
