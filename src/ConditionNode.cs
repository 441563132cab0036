/*
 * Base for nodes that branch by pairing each outgoing connection with the condition at the same
 * index. GetOutConnectionIndex picks the first connection whose condition holds.
 * OnConditionSuccess marks the node successful and tells the encounter tree to continue along that
 * index. Tasks exposes the conditions and their inner tasks to code that walks the tree.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public abstract class ConditionNode : ETNode, ITaskHolder
{
    #region Properties

    public override int maxOutConnections { get { return -1; } }

    public abstract List<ConditionTask> Conditions { get; }

    #endregion Properties

    #region Methods

    virtual protected void OnConditionSuccess(int a_index)
    {
        this.status = Status.Success;
        this.EncounterTree.Continue(a_index);
    }

    public int GetOutConnectionIndex(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
    {
        for (int i = 0; i < this.outConnections.Count; ++i)
        {
            // Connections past the end of the condition list are never chosen, and a null
            // condition counts as passing. Example: with conditions [false, null] and three
            // connections, index 1 is returned.
            if (i < Conditions.Count)
            {
                if (Conditions[i] == null || Conditions[i].CheckCondition(a_agent, a_blackboard, a_nestedBlackboards))
                {
                    return i;
                }
            }
        }

        // Returned when nothing passes; EncounterTree.Continue stops the graph on a negative
        // index.
        return -1;
    }

    virtual public IEnumerable<Task> Tasks
    {
        get
        {
            for (int i = 0; i < Conditions.Count; ++i)
            {
                ConditionTask condition = Conditions[i];

                if (condition != null)
                {
                    yield return condition;

                    foreach (var task in Task.GetTasks(condition))
                    {
                        yield return task;
                    }
                }
            }
        }
    }

    #endregion Methods
}
