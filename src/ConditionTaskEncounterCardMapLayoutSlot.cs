using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;

/// <summary>
/// checks if the encounter card is in a certain map layout encounter
/// </summary>
[Name("Encounter Map Layout Slot")]
[Category("Card")]
public class ConditionTaskEncounterCardMapLayoutSlot : ConditionTaskCard, ITaskHolder
{
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public ConditionTask<MapLayoutSlot> m_condition;

    #region Protected Methods

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
        EncounterCard encounter = Card as EncounterCard;
        if (encounter == null)
            return false;

        // Only encounters whose container is a map layout slot can pass.
        MapLayoutSlot slot = encounter.Container as MapLayoutSlot;
        if (slot == null)
            return false;

        // With no nested condition, any slotted encounter passes. Otherwise the slot is the nested
        // condition's agent, sharing this task's blackboards.
        return m_condition == null || m_condition.CheckCondition(Agent.Make(slot), blackboard, nestedBlackboards);
    }

    #endregion
    #region ITaskHolder Implementation

    /// <summary>
    /// sub task
    /// </summary>
    public IEnumerable<Task> Tasks
    {
        get
        {
            if (m_condition != null)
            {
                // The nested condition and all of its own sub-tasks are exposed so that tools
                // walking the task tree reach them.
                yield return m_condition;
                foreach (Task task in Task.GetTasks(m_condition))
                    yield return task;
            }
        }
    }

    #endregion
}
