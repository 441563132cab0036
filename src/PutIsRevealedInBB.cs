/*
 * Stores whether an encounter card has been revealed. Any other card leaves the blackboard value
 * untouched, and the task ends either way.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store if the encounter card has been revealed or not.</summary>
[Category("✫ Blackboard/Card")]
public class PutIsRevealedInBB : ActionTaskCard
{
    [SerializeField, HideInInspector, RequiredField]
    public BBParameter<bool> m_value = new BBParameter<bool>();

    protected override void OnExecute()
    {
        var encounter = Card as EncounterCard;
        if (encounter != null)
        {
            m_value.value = encounter.Revealed;
        }
        EndAction();
    }
}
