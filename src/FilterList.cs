/*
 * Copies into a results list the items of a blackboard list that pass an optional condition. Each
 * item is checked as the condition's agent, and a missing condition lets every item through. The
 * condition and its nested tasks are exposed as this task's children.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;

[Category("✫ Blackboard/Lists")]
public class FilterList<T> : ActionTask, ITaskHolder where T : class
{
    [SerializeField, HideInInspector]
    public ConditionTask m_condition;
    [SerializeField, HideInInspector]
    public BBParameter<List<T>> m_items = new BBParameter<List<T>>();
    [SerializeField, HideInInspector]
    public BBParameter<List<T>> m_results = new BBParameter<List<T>>();

    #region Taskholder

    /// <summary>
    /// Yields the condition first and then its nested tasks; yields nothing when there is no
    /// condition.
    /// </summary>
    public IEnumerable<Task> Tasks
    {
        get
        {
            if (m_condition != null)
            {
                yield return m_condition;

                foreach (Task task in GetTasks(m_condition))
                    yield return task;
            }
        }
    }

    #endregion

    protected override string info
    {
        get
        {
            string itemsName = "<b>?</b>";
            if (m_items != null && m_items.value != null)
            {
                // Shows "?" in bold until a list is bound.
                itemsName = m_items.ToString();
            }

            string conditionName = "NOTHING";
            if (m_condition != null)
            {
                conditionName = m_condition.summaryInfo;
            }

            return string.Format("Check <b>{0}</b>\non {1}", conditionName, itemsName);
        }
    }

    protected override void OnExecute()
    {
        // Results are appended and never cleared, so entries from earlier runs stay. For example,
        // items [a, b, c] where only b passes add b to whatever the results list already holds.
        for (int i = 0; i < m_items.value.Count; i++)
        {
            T item = m_items.value[i];
            if (m_condition == null || m_condition.CheckCondition(Agent.Make(item), blackboard, nestedBlackboards))
            {
                m_results.value.Add(item);
            }
        }

        EndAction();
    }
}
