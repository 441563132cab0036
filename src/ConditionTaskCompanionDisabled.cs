/*
 * A card condition that tests whether the agent card, taken as a companion card, is disabled in
 * any way, by steps or by a toggle counter, as chosen by m_checkType. When validated with no agent
 * object and no usable override agent, it binds the override agent to the CompanionCard variable
 * of the Card Table global blackboard so the check has a card to read.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using UnityEngine;

[Name("Is Disabled")]
[Category("Companions")]
public class ConditionTaskCompanionDisabled : ConditionTaskCard
{
    public enum CheckType
    {
        All,
        Steps, 
        Toggle
    }

    /// <summary>
    /// Selects which of the three tests OnCheck runs and which text info shows; a value outside the
    /// enum makes both throw.
    /// </summary>
    [SerializeField, HideInInspector] public CheckType m_checkType;

    protected override string info
    {
        get
        {
            switch (m_checkType)
            {
                case CheckType.All:
                    return this.agentInfo + " is disabled";
                case CheckType.Steps:
                    return this.agentInfo + " is disabled by steps";
                case CheckType.Toggle:
                    return this.agentInfo + " is disabled by toggle";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    protected override void OnValidate(ITaskSystem newOwnerSystem)
    {
        base.OnValidate(newOwnerSystem);
        if (agentObject== null)
        {
            if (OverrideAgent == null || OverrideAgent.isNull)
            {
                // Marks the agent as overridden and names a blackboard variable as the blackboard
                // name, a slash and the variable name.
                AgentIsOverride = true;
                OverrideAgent.useBlackboard = true;
                GlobalBlackboard bb = GlobalBlackboard.Find("Card Table");
                Variable targetVar = bb.GetVariable("CompanionCard", null);
                OverrideAgent.name = bb.name + "/" + targetVar.name;
            }
        }
    }

    protected override bool OnCheck()
    {
        // No card, or a card that is not a companion, yields false before the mode is read.
        CompanionCard companion = Card as CompanionCard;
        if (companion == null)
            return false;

        switch (m_checkType)
        {
            case CheckType.All:
                return companion.Disabled;
            case CheckType.Steps:
                // Steps and Toggle count as disabled while their counters are above zero; All
                // reads the card's own Disabled flag.
                return companion.DisabledSteps > 0;
            case CheckType.Toggle:
                return companion.DisabledCounter > 0;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
