/*
 * Reads the Diff of the stat modification agent into a blackboard variable of the same type. With
 * no agent, the variable is unchanged; the action always ends successfully.
 */
using UnityEngine;

using NodeCanvas.Framework;
using ParadoxNotion.Design;

using Random = UnityEngine.Random;

public abstract class GetPlayerStatModification<T> : ActionTask<StatModification<T>>
{
    [SerializeField, HideInInspector] public BBParameter<T> m_value = new BBParameter<T>();

    protected override void OnExecute()
    {
        if (agentObject != null) { m_value.value = agentObject.Diff; }
        EndAction(true);
    }
}
