//------------------------------------------------------------------------
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class ConditionTaskCardCompanionCampfirePower : ConditionTaskCard
{
    protected override string info
    {
        get
        {
            return agentInfo + " has a campfire power";
        }
    }

    /// <summary>
    /// True only when the agent resolves to a companion card that reports a campfire power. A null
    /// agent or any other card type gives false.
    /// </summary>
    protected override bool OnCheck()
    {
        var card = Card as CompanionCard;
        return (card != null && card.HasCampfirePower);
    }
}
//------------------------------------------------------------------------
