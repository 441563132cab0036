/*
 * Runs one nested action task on each item of a blackboard list in turn, starting the next item
 * only when the previous run ends. It works on a copy of the list, chains the runs through the
 * nested task's end callback, and stops at the first failure. At the end it can clear the source
 * list, and it detaches the callback and resets the nested task.
 */
using NodeCanvas;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Do an action on every item in a specified blackboard list
/// </summary>
/// <typeparam name="T"></typeparam>
[Description("Use ListAction to do an action on every item in a list")]
[Category("✫ Blackboard/Lists")]
public class ListAction<T> : ActionTask, ITaskHolder where T : class
{
    public List<T> Items { set { m_items = value; } }
    public ActionTask<T> ActionTask { set { m_actionTask = value; } }

    protected override string info
    {
        get
        {
            if (m_actionTask == null)
            {
                return string.Format("Run nothing on\n{0}", m_items);
            }
            else
            {
                string state = string.Empty;
                if (m_actionTask.isActive)
                {
                    state = m_actionTask.isPaused ? "<b>||</b> " : m_actionTask.isRunning ? "â–º " : string.Empty;
                }

                return string.Format("Run {0} on\n{1}\n{2}", m_actionTask, m_items, state);
            }
        }
    }

    public override IEnumerable<string> IconNames
    {
        get
        {
            yield return "task_listaction";

            if (m_actionTask != null)
            {
                foreach (string actionName in m_actionTask.IconNames)
                {
                    yield return actionName;
                }
            }
        }
    }

    [SerializeField]
    [HideInInspector]
    public ActionTask<T> m_actionTask;

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<T>> m_items = new BBParameter<List<T>>();

    [SerializeField]
    [HideInInspector]
    public bool m_clearList = true;

    /// <summary>
    /// A copy taken at start, so edits to the blackboard list during the loop do not change the
    /// order or count.
    /// </summary>
    private List<T> _list;
    private int _currentIndex;

    /// <summary>
    /// A null or empty list, or no nested task, ends at once with success.
    /// </summary>
    protected override void OnExecute()
    {
        if (m_items.value == null || m_items.value.Count == 0 || m_actionTask == null)
        {
            DoEndAction(true);
            return;
        }

        _list = new List<T>(m_items.value);
        _currentIndex = 0;

        // Set before the first run so that the end of each run reaches OnTaskEndAction.
        m_actionTask.OnEndAction = OnTaskEndAction;
        DoTaskAction();
    }

    /// <summary>
    /// A null or false result ends the whole task with failure. Otherwise the index advances, and
    /// the task succeeds once the last item has ended; with three items, the end at index 2
    /// finishes the loop.
    /// </summary>
    void OnTaskEndAction(bool? success)
    {
        if (success == null || success == false)
        {
            DoEndAction(false);
            return;
        }

        _currentIndex++;

        if (_currentIndex >= _list.Count)
        {
            DoEndAction(true);
            return;
        }

        DoTaskAction();
    }

    void DoTaskAction()
    {
        m_actionTask.ResetStatus();
        // The nested task is reset before each item so it can run again, and the current item
        // becomes its agent.
        Status status = m_actionTask.ExecuteAction(Agent.Make(_list[_currentIndex]), blackboard, nestedBlackboards);
        // A failure returned directly ends the task here; other results are left to the callback.
        if (status == Status.Failure)
        {
            DoEndAction(false);
            return;
        }

    }

    void DoEndAction(bool success)
    {
        // When m_clearList is set, the list is cleared on failure as well as on success.
        if (m_clearList && m_items.value != null)
        {
            m_items.value.Clear();
        }

        if (m_actionTask != null)
        {
            m_actionTask.OnEndAction = null;
            m_actionTask.ResetStatus();
        }

        _currentIndex = 0;

        EndAction(success);
    }

    public IEnumerable<Task> Tasks
    {
        get
        {
            if (m_actionTask != null)
            {
                yield return m_actionTask;
                foreach (var t in GetTasks(m_actionTask)) yield return t;
            }
        }
    }
}
