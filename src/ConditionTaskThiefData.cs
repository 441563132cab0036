/*
 * Checks what a thief has taken, read from the agent's ThiefData. It tests the equipment card
 * against a nested card condition, and the gold and food counts against integer comparisons. The
 * configured sub-checks are joined by OR, tried in that order, and the first that passes makes the
 * task pass. With none configured, or no agent, the task fails. Tasks exposes the nested card
 * condition and the tasks inside it.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Thief Data")]
public class ConditionTaskThiefData : ConditionTask<ThiefDataAgent>, ITaskHolder
{
    [System.Serializable]
    public class CheckInt
    {
        public CompareMethod checkType;
        public BBParameter<int> compareTo = new BBParameter<int>();

        public string GetInfo(string a_name)
        {
            // Gives the name followed by the comparison string and the target, used as one line of
            // info.
            return a_name + OperationTools.GetCompareString(checkType) + compareTo;
        }
        public bool OnCheck(int a_value)
        {
            // Compares the supplied value on the left against the target on the right.
            return OperationTools.Compare(a_value, compareTo.value, checkType);
        }
    }

    //-----------------------------------------------------------------------

    [SerializeField, HideInInspector]
    public ConditionTaskCard m_equipmentCardCondition;

    [SerializeField, HideInInspector]
    [IncludeParseVariables]
    public CheckInt m_goldCondition;

    [SerializeField, HideInInspector]
    [IncludeParseVariables]
    public CheckInt m_foodCondition;

    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            string text = "Check Thief Takings";

            if (m_equipmentCardCondition != null)
                text += "\nEquipment: " + m_equipmentCardCondition.summaryInfo;

            if (m_goldCondition != null)
                text += "\n" + m_goldCondition.GetInfo("Gold");

            if (m_foodCondition != null)
                text += "\n" + m_foodCondition.GetInfo("Food");

            return text;
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        ThiefDataAgent agent = agentObject;
        if (agent != null)
        {
            CombatObjectiveThief.ThiefData data = agent.Get();
            if (m_equipmentCardCondition != null)
            {
                // The thief's equipment card becomes the agent of the nested condition, evaluated
                // with this task's blackboards.
                if (m_equipmentCardCondition.CheckCondition(Agent.Make(data.EquipmentCard), blackboard, nestedBlackboards))
                    return true;
            }

            if (m_goldCondition != null)
            {
                if (m_goldCondition.OnCheck(data.Gold))
                    return true;
            }

            if (m_foodCondition != null)
            {
                if (m_foodCondition.OnCheck(data.Food))
                    return true;
            }
        }

        // Example: a gold check of >= 10 with Gold at 12 passes before food is looked at.
        return false;
    }

    //-----------------------------------------------------------------------
    //  ITaskHolder implementation

    public IEnumerable<Task> Tasks
    {
        get
        {
            // Yields the nested condition first, then whatever Task.GetTasks finds inside it;
            // nothing when it is unset.
            if (m_equipmentCardCondition != null)
            {
                yield return m_equipmentCardCondition;

                foreach (Task task in Task.GetTasks(m_equipmentCardCondition))
                    yield return task;
            }
        }
    }
}
