/*
 * Passes a stat modification check on to a nested condition, which runs with the modification's
 * source as its agent. It fails when no nested condition is set or the source is not a Unity
 * Component.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("PlayerStatModification")]
[Name("Source")]
public class ConditionTaskPlayerStatModSource : ConditionTask<StatModification>, ITaskHolder
{
    #region Fields

    [SerializeField]
    [HideInInspector]
    public ConditionTask m_condition;

    #endregion Fields

    #region Properties

    public IEnumerable<Task> Tasks
    {
        get
        {
            if (m_condition != null)
            {
                yield return m_condition;
                foreach (var task in Task.GetTasks(m_condition))
                {
                    yield return task;
                }
            }
        }
    }

    #endregion Properties

    #region Methods

    protected override bool OnCheck()
    {
        if (m_condition == null)
        {
            return false;
        }

        // The "as" cast gives null for sources that are not components, and those fail below.
        Component source = agentObject.Source as Component;
        if (source == null)
        {
            return false;
        }

        // The nested condition sees the source component and this task's own blackboards.
        return m_condition.CheckCondition(Agent.Make(source), blackboard, nestedBlackboards);
    }

    #endregion Methods
}
