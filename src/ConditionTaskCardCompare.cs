//------------------------------------------------------------------------------
using NodeCanvas.Framework;
using ParadoxNotion.Design;

using UnityEngine;

[Name("Compare")]
[Category("Card")]
public class ConditionTaskCardCompare : ConditionTaskCard 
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
    /// Compares the agent's link with the parameter's link, not the cards they resolve to. Both
    /// sides are cast to CardLink so that == is resolved for that type. Compare Id matches by card
    /// id instead.
    /// </summary>
    protected override bool OnCheck()
    {
        return (CardLink)agentObject == (CardLink)m_compareTo.value;
    }
}
//------------------------------------------------------------------------------
