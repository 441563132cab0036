/*
 * Stores whether an encounter card is complete. For a non-encounter card the blackboard value
 * stays as it was, and the task ends anyway.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store if the encounter card ahs been completed or not.</summary>
[Category("✫ Blackboard/Card")]
public class PutIsCompleteInBB : ActionTaskCard
{
    [SerializeField, HideInInspector, RequiredField]
    public BBParameter<bool> m_value = new BBParameter<bool>();

    protected override void OnExecute()
    {
        var encounter = Card as EncounterCard;
        if (encounter != null)
        {
            m_value.value = encounter.Complete;
        }
        EndAction();
    }
}
