/*
 * Generic base for tasks whose agent is a value holder: on execute it copies the agent's current
 * value into a blackboard variable of the same type.
 */
using UnityEngine;
using NodeCanvas.Framework;

public abstract class GetValueTypeAgentValueTask<T> : ActionTask<ValueTypeAgent<T>>
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<T> m_target = new BBParameter<T>();

    protected GetValueTypeAgentValueTask() { }

    protected override string info
      => string.Format("Store {0} value in {1}",
                       agentInfo,
                       m_target);

    protected override void OnExecute()
    {
        base.OnExecute();

        ValueTypeAgent<T> valueAgent = agentObject;
        // With no agent the target keeps its old value, but the task still ends.
        if (valueAgent != null)
        {
            m_target.value = valueAgent.Get();
        }

        EndAction();
    }
}
