/*
 * Picks a random slot from the current map's layout for a behaviour graph. OnExecute walks every
 * layout slot and keeps those that pass the optional condition task, which is checked with the
 * slot as its agent. It then stores one kept slot, chosen uniformly at random, in the output
 * variable, and appends each kept slot to an optional list. Through ITaskAssignable the editor can
 * attach a single condition task, and Tasks exposes that task together with its nested tasks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ParadoxNotion.Design;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;

[Name("Get MapLayoutSlot")]
[Category("Map")]
public class GetMapLayoutSlotTask : ActionTask, ITaskAssignable<ConditionTask>
{
    /// <summary>
    /// Optional filter set through the ITaskAssignable task property; when null, every slot
    /// qualifies.
    /// </summary>
    [SerializeField, HideInInspector]
    public ConditionTask m_condition;

    [SerializeField, HideInInspector]
    public BBParameter<MapLayoutSlot> m_mapLayoutSlot = new BBParameter<MapLayoutSlot>();

    /// <summary>
    /// Optional collector that receives every slot passing the filter.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<List<MapLayoutSlot>> m_allSlots = new BBParameter<List<MapLayoutSlot>>();

    protected override string info
    {
        get
        {
            string output = "Get MapLayoutSlot " + m_mapLayoutSlot;
            if (m_condition != null)
            {
                output += "\n<i>" + m_condition.summaryInfo + "</i>";
            }
            return output;
        }
    }

    protected override void OnExecute()
    {
        Map map = Map.Instance;
        if(map != null)
        {
            List<MapLayoutSlot> m_slotCandidates = new List<MapLayoutSlot>();

            for(int i = 0; i < map.MapLayout.Slots.Count; i++)
            {
                MapLayoutSlot slot = map.MapLayout.Slots[i];
                // The condition is evaluated against the slot wrapped as an agent, using this
                // task's blackboard and nested blackboards.
                if(m_condition == null || m_condition.CheckCondition(Agent.Make(slot), blackboard, nestedBlackboards))
                {
                    m_slotCandidates.Add(slot);
                    // The list is only appended to here, so repeated runs add to whatever it
                    // already holds. It is skipped when unbound or when its value is null.
                    if (!m_allSlots.isNone && m_allSlots.value != null)
                    {
                        m_allSlots.value.Add(slot); 
                    }
                }
            }

            // If no slot passes or no output is bound, the output keeps its previous value. The
            // integer Random.Range excludes its upper bound, so with 4 candidates the index is 0
            // to 3.
            if(!m_mapLayoutSlot.isNone && m_slotCandidates.Count > 0)
            {
                int randomSlotIndex = Random.Range(0, m_slotCandidates.Count);
                m_mapLayoutSlot.value = m_slotCandidates[randomSlotIndex];
            }
        }

        EndAction();
    }

    #region ITaskAssignable

    public Task task
    {
        get { return m_condition; }
        set { m_condition = (ConditionTask)value; }
    }

    /// <summary>
    /// Yields nothing when no condition is attached; otherwise it yields the condition first, then
    /// the tasks nested inside it.
    /// </summary>
    public IEnumerable<Task> Tasks
    {
        get
        {
            if(m_condition != null)
            {
                yield return m_condition;
                foreach (Task task in Task.GetTasks(m_condition))
                {
                    yield return task;
                }
            }
        }
    }

    #endregion
}
