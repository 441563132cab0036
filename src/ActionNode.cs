/*
 * Runs a single action task, or an action list, as a graph node and reports its outcome through
 * the node status. OnEnter marks the node Running and hands the task a completion callback.
 * OnComplete then sets Success or Failure and calls the base junction entry, so that entry runs
 * only after the action finishes. The static helpers look one level into an action list to find
 * tasks by type. The icon properties build fresh lists of textures from task icon names and
 * keyword data.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Action")]
[Icon("Action")]
public class ActionNode : JunctionNode, ITaskAssignable<ActionTask>
{
    #region Fields

    [SerializeField]
    [HideInInspector]
    public ActionTask m_action;

    private List<KeyValuePair<Texture2D, Color>> m_keywordIcons = new List<KeyValuePair<Texture2D, Color>>();

    #endregion Fields

    #region Properties

    /// <summary>
    /// The cast in the setter throws InvalidCastException for a Task that is not an ActionTask;
    /// null passes through.
    /// </summary>
    public Task task { get { return this.Action; } set { this.Action = (ActionTask)value; } }

    public ActionTask Action
    {
        get { return m_action; }
        set { m_action = value; }
    }

    private List<KeyValuePair<Texture2D, Color>> KeywordIcons
    {
        get
        {
            // A new list is made on every read, so repeated reads never pile up duplicate icons.
            m_keywordIcons = new List<KeyValuePair<Texture2D, Color>>();

            if (m_action != null)
            {
                ActionList actionList = m_action as ActionList;

                if (actionList != null)
                {
                    // For a list, each child adds its own keyword icons in order; the list itself
                    // is not checked for keywords.
                    foreach (var task in actionList.actions)
                    {
                        this.LoadKeywordIcons(task, m_keywordIcons);
                    }
                }
                else
                {
                    this.LoadKeywordIcons(m_action, m_keywordIcons);
                }
            }

            return m_keywordIcons;
        }
    }

    private List<KeyValuePair<Texture2D, Color>> TaskIcons
    {
        get
        {
            // Stays null rather than empty when no action is assigned, so callers must handle
            // null.
            List<KeyValuePair<Texture2D, Color>> icons = null;

            if (this.Action != null)
            {
                icons = LoadTaskIcons(this.Action);
            }

            return icons;
        }
    }

    #endregion Properties

    #region Methods

    protected override void OnEnter(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
    {
        if (this.Action == null)
        {
            // With no action the node fails at once; OnComplete is never called, so the base
            // junction entry does not run.
            this.status = Status.Failure;
            return;
        }

        this.status = Status.Running;
        // The callback may fire later, and status stays Running until it does. The captured agent
        // and blackboards are forwarded so OnComplete can pass them to the base entry.
        this.Action.ExecuteAction(a_agent, a_blackboard, a_nestedBlackboards, (c) => { this.OnComplete(c, a_agent, a_blackboard, a_nestedBlackboards); });
    }

    public static IEnumerable<T> GetActionsOfType<T>(ActionNode a_actionNode) where T : ActionTask
    {
        if (a_actionNode.Action != null)
        {
            ActionList actionList = a_actionNode.Action as ActionList;

            if (actionList != null)
            {
                foreach (var task in actionList.actions)
                {
                    // Only direct children of the list are searched; nested lists are not
                    // expanded.
                    if (task is T)
                    {
                        yield return task as T;
                    }
                }
            }

            // Checked after the children, so an ActionList that is itself a T is yielded last.
            if (a_actionNode.Action is T)
            {
                yield return a_actionNode.Action as T;
            }
        }
    }

    public T GetRunningTask<T>() where T : ActionTask
    {
        // The node's own action is tried first. Only if it is not a running T are the list's
        // children scanned, and the first running match is returned; otherwise the result is null.
        var singleAction = this.Action as T;

        if (singleAction != null && singleAction.isRunning)
        {
            return singleAction;
        }

        ActionList actionList = this.Action as ActionList;

        if (actionList != null)
        {
            foreach (var task in actionList.actions)
            {
                singleAction = task as T;

                if (singleAction != null && singleAction.isRunning)
                {
                    return singleAction;
                }
            }
        }

        return default(T);
    }

    private void OnComplete(bool a_success, Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
    {
        // Status is set before the base entry runs, so that code sees the final result.
        this.status = a_success ? Status.Success : Status.Failure;

        base.OnEnter(a_agent, a_blackboard, a_nestedBlackboards);
    }

    override protected void OnPause()
    {
        if (this.Action != null)
        {
            this.Action.PauseAction();
        }
    }

    public static List<KeyValuePair<Texture2D, Color>> LoadTaskIcons(ActionTask a_actionTask)
    {
        List<KeyValuePair<Texture2D, Color>> icons = new List<KeyValuePair<Texture2D, Color>>();

        if (a_actionTask != null)
        {
            foreach (var iconName in a_actionTask.IconNames)
            {
                var icon = Resources.Load<Texture2D>(iconName);
                // Every icon gets a white tint. A name with no matching resource still adds an
                // entry, with a null texture.
                icons.Add(new KeyValuePair<Texture2D, Color>(icon, Color.white));
            }
        }

        return icons;
    }

    private void LoadKeywordIcons(ActionTask a_actionTask, List<KeyValuePair<Texture2D, Color>> a_icons)
    {
        var keywordOwner = a_actionTask as IKeywordOwner;

        if (keywordOwner != null)
        {
            // Each distinct keyword is looked up, and keywords without data add no icon.
            var keywords = Keywords.GetDistinctKeywords(keywordOwner);

            foreach (var keyword in keywords)
            {
                var data = Keywords.GetData(keyword);

                if (data != null)
                {
                    var icon = Resources.Load<Texture2D>(data.EditorIcon);
                    a_icons.Add(new KeyValuePair<Texture2D, Color>(icon, data.EditorIconColour));
                }
            }
        }
    }

    #endregion Methods

    public override string DebugValidate(Encounter a_encounterPrefab)
    {
        var message = base.DebugValidate(a_encounterPrefab);
        if (m_action != null)
        {
            var result = m_action.StringBBValidate(a_encounterPrefab);
            if (!String.IsNullOrEmpty(result))
            {
                // Appends this node's text and ID to the base message. The result starts with a
                // space when the base message was empty.
                message += " " + this + " ID: " + ID + " " + result;
            }
        }
        return message;
    }
}
