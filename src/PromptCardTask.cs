/*
 * Prompts the player about the agent card. OnExecute builds a temporary selectable group, makes it
 * the active selection, puts a cancel button on the nav bar and highlights the card. Confirming
 * through the group or cancelling through F3 both clear the button, block selection and pop the
 * highlight, then run the matching optional sub-task, whose result becomes this task's result.
 * OnStop destroys the temporary object, and Tasks lists both sub-tasks with their nested tasks.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

[Name("Prompt Card"), Category("Prompts")]
public class PromptCardTask : ActionTaskCard, ITaskHolder
{
    [SerializeField, HideInInspector] public ActionTask m_confirmTask;
    [SerializeField, HideInInspector] public ActionTask m_cancelTask;

    /// <summary>
    /// Selectable on the temporary object; its game object is destroyed in OnStop.
    /// </summary>
    private UISelectable m_selectable;

    [SerializeField, HideInInspector, IncludeParseVariables] public VariableString m_promptText = new VariableString();
    [SerializeField, HideInInspector, IncludeParseVariables] public VariableString m_confirmText = new VariableString();
    [SerializeField, HideInInspector, IncludeParseVariables] public VariableString m_cancelText = new VariableString();

    public ActionTask ConfirmAction
    {
        get { return m_confirmTask; }
    }

    public ActionTask CancelAction
    {
        get { return m_cancelTask; }
    }

    protected override void OnExecute()
    {
        var obj = new GameObject("Prompt Card Selectable");
        var group = obj.AddComponent<UISelectableGroup>();
        // Requires the owner to implement IStringLibraryOwner; otherwise the cast yields null and
        // reading StringLibrary throws.
        group.ContextStringLibrary = (ownerSystem as IStringLibraryOwner).StringLibrary;
        group.TitleContextText = m_promptText;
        // Confirmation is wired to the group's cancel input and labelled with the confirm text.
        group.CancelContextText = m_confirmText;
        group.CancelAction = OnCardConfirm;

        m_selectable = obj.AddComponent<UISelectable>();
        group.Add(m_selectable);
        group.DefaultSelectable = m_selectable;
        // Unlock first, then try to make the group current; it and its hovered object are locked
        // only if that succeeds.
        UISelection.UnlockHoveredObject(group);
        UISelection.UnlockGroup(group);
        if (UISelection.TrySetGroup(group, true))
        {
            UISelection.LockGroup(group, null);
            UISelection.LockHoveredObject(group);
        }

        var navBar = UI2D.Instance.PrimaryNavBar;
        // F3 is the cancel path, labelled with the cancel text from the same string library.
        navBar.SetF3Button(new NavBarButton.Data { Action = OnCardCancel, Text = m_cancelText, StringLibrary = group.ContextStringLibrary });
        Card.PushHighlight(global::Card.HighlightType.Focus);
    }

    protected override void OnStop()
    {
        base.OnStop();

        ObjectUtils.Destroy(m_selectable.gameObject);
        m_selectable = null;
    }

    private void OnCardConfirm(UISelectable a_selectable)
    {
        var navBar = UI2D.Instance.PrimaryNavBar;
        navBar.ClearF3Button();

        UISelection.BlockSelection(a_selectable);
        Card.PopHighlight(false);

        if (m_confirmTask != null)
        {
            m_confirmTask.ExecuteAction(agent, OnChoiceMade);
        }
        else
        {
            // With no sub-task configured, the prompt ends successfully.
            OnChoiceMade(true);
        }
    }

    private void OnCardCancel(UISelectable a_selectable)
    {
        var navBar = UI2D.Instance.PrimaryNavBar;
        navBar.ClearF3Button();

        UISelection.BlockSelection(a_selectable);
        Card.PopHighlight(false);

        if (m_cancelTask != null)
        {
            m_cancelTask.ExecuteAction(agent, OnChoiceMade);
        }
        else
        {
            OnChoiceMade(true);
        }
    }

    /// <summary>
    /// The sub-task's success or failure passes straight through as this task's result.
    /// </summary>
    private void OnChoiceMade(bool a_success)
    {
        EndAction(a_success);
    }

    /// <summary>
    /// Yields the confirm task and then the cancel task, each followed by its nested tasks.
    /// </summary>
    public IEnumerable<Task> Tasks
    {
        get
        {
            if (m_confirmTask != null)
            {
                yield return m_confirmTask;
                foreach (var task in GetTasks(m_confirmTask))
                {
                    yield return task;
                }
            }

            if (m_cancelTask != null)
            {
                yield return m_cancelTask;
                foreach (var task in GetTasks(m_cancelTask))
                {
                    yield return task;
                }
            }
        }
    }
}
