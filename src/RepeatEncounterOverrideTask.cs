/*
 * Marks an encounter card as repeatable or not by writing a modified repeatable state onto it. The
 * card must come from an override agent bound to a blackboard variable, and both the info text and
 * Validate report a bad setup.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Repeat Encounter Override")]
[Category("Card")]
public class RepeatEncounterOverrideTask : ActionTaskCard {
    // Editor enum to represent the repeatable state to apply
    public enum InternalRepeatableType : int {
        CanRepeat,
        CantRepeat,
    }

    [SerializeField, HideInInspector]
    public InternalRepeatableType m_value;

    protected override string info
    {
        get
        {
            // Checks run in order, so only the first problem found is shown.
            if (!agentIsOverride) {
                return "!!!ERROR Repeatable Task - agent MUST be override!!!";
            }

            if (!overrideAgent.useBlackboard) {
                return "!!!ERROR Repeatable Task - override agent must use Blackboard!!!";
            }

            if (overrideAgent.isNone) {
                return "!!!ERROR Repeatable Task - override agent is NONE!!!";
            }

            return "Set " + agentInfo + " to be " + (m_value == InternalRepeatableType.CanRepeat
                       ? "repeatable"
                       : "not repeatable");
        }
    }

    protected override void OnExecute() {
        EncounterCard card = Card as EncounterCard;
        if (card != null) {
            // Any value outside the two members, such as one cast from the integer 2, throws.
            switch (m_value) {
            case InternalRepeatableType.CanRepeat:
                card.Repeatable = EncounterCard.RepeatableStateType.ModifiedCanRepeat;
                break;
            case InternalRepeatableType.CantRepeat:
                card.Repeatable = EncounterCard.RepeatableStateType.ModifiedCantRepeat;
                break;
            default:
                throw new ArgumentOutOfRangeException();
            }

        }

        EndAction(true);
    }

    public override string Validate() {
        string message = base.Validate();
        // Unlike the info text, a non-override agent passes here and returns the base message.
        if (agentIsOverride) {
            if (!overrideAgent.useBlackboard) {
                // When there is no node, the message starts with just ": '" followed by the task
                // name.
                return (node == null ? string.Empty : ("Node " + node.ID)) + ": '" + name +
                       "' -> override agent must use Blackboard!!!";
            }

            if (overrideAgent.isNone) {
                return (node == null ? string.Empty : ("Node " + node.ID)) + ": '" + name +
                       "' -> override agent is NONE!!!";
            }
        }

        return message;
    }
}
