//------------------------------------------------------------------------------
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Compare Id")]
[Category("Card")]
public class ConditionTaskCardCompareId : ConditionTaskCard 
{
    [SerializeField, HideInInspector] public BBParameter<CardLink> m_compareTo = new BBParameter<CardLink>();

    protected override string info
    {
        get
        {
            return string.Concat(agentInfo, " == ", m_compareTo);
        }
    }

    /// <summary>
    /// Fails when the agent card, the target link or the resolved target card is missing. Otherwise
    /// it matches on CardData.Id, so two distinct cards sharing an id compare equal even when their
    /// links differ.
    /// </summary>
    protected override bool OnCheck()
    {
        Card card = Card;
        if (card == null)
        {
            return false;
        }

        // get the card from the link
        if (m_compareTo.value == null)
        {
            return false;
        }

        // attempt to resolve into a card
        Card cardB = m_compareTo.value.Resolve();
        if (cardB == null)
        {
            return false;
        }

        return (card.CardData.Id == cardB.CardData.Id);
    }
}
//------------------------------------------------------------------------
