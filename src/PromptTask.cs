/*
 * Shows a two-option prompt dialogue when the task runs and waits for the player to choose.
 * OnExecute builds the dialogue from the encounter prompt prefab, sets its text, and binds option
 * 0 to Confirm and option 1 to Cancel. Either handler closes the dialogue. It then runs its nested
 * action if one is set and ends this task when that action reports back; with no action set, it
 * ends the task at once. Tasks exposes both nested actions, and their own subtasks, to the
 * framework.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Prompt the Player to perform an action, prompting the player with a dialogue box asking for a confirmation / denial.</summary>
[Name("Prompt")]
[Category("Prompts")]
public class PromptTask : ActionTask, ITaskHolder
{
    #region Serialized

    [SerializeField, HideInInspector] public StringLink  m_confirmText;
    [SerializeField, HideInInspector] public ActionTask  m_confirmAction;
    [SerializeField, HideInInspector] public StringLink  m_cancelText;
    [SerializeField, HideInInspector] public ActionTask  m_cancelAction;

    [SerializeField, HideInInspector, IncludeParseVariables]
    public VariableString m_text = new VariableString();

    #endregion

    #region Private

    /// <summary>
    /// Set by OnExecute so the option handlers can close the same dialogue, so Confirm and Cancel
    /// rely on OnExecute having run first.
    /// </summary>
    private Dialogue m_dialogue;

    #endregion

    #region Properties

    public ActionTask ConfirmAction { get { return m_confirmAction; } }
    public ActionTask CancelAction  { get { return m_cancelAction;  } }

    /// <summary>
    /// Uses the owning system's string library when that system implements IStringLibraryOwner, and
    /// falls back to the global instance otherwise.
    /// </summary>
    private StringLibrary StringLibrary
    {
        get
        {
            var owner = ownerSystem as IStringLibraryOwner;
            return owner != null ? owner.StringLibrary : GlobalStringLibrary.Instance;
        }
    }

    #endregion

    protected override void OnExecute()
    {
        var dialogue = m_dialogue = Dialogue.Show(MenuManager.Instance.EncounterPromptDialoguePrefab);
        dialogue.SetText(m_text);
        dialogue.SetOptionAction(0, Confirm);
        dialogue.SetOptionLabel(0, m_confirmText);
        dialogue.SetOptionAction(1, Cancel);
        dialogue.SetOptionLabel(1, m_cancelText);
    }

    private void Confirm()
    {
        m_dialogue.Close();
        if (m_confirmAction != null)
            m_confirmAction.ExecuteAction( agent, blackboard, nestedBlackboards, OnActionComplete );
        else
            OnActionComplete(true);
    }

    private void Cancel()
    {
        m_dialogue.Close();
        
        if (m_cancelAction != null)
            m_cancelAction.ExecuteAction(agent, blackboard, nestedBlackboards, OnActionComplete);
        else
            OnActionComplete(true);
    }

    /// <summary>
    /// Completion callback for both nested actions; the success flag is not read, so the prompt
    /// ends the same way whatever result comes back.
    /// </summary>
    private void OnActionComplete(bool a_success)
    {
        EndAction();
    }

    #region ITaskHolder

    /// <summary>
    /// Yields the confirm action followed by its nested tasks, then the cancel action and its
    /// nested tasks; an unset action adds nothing.
    /// </summary>
    public IEnumerable<Task> Tasks
    {
        get
        {
            if (m_confirmAction != null)
            {
                yield return m_confirmAction;
                foreach (var task in Task.GetTasks(m_confirmAction))
                    yield return task;
            }

            if (m_cancelAction != null)
            {
                yield return m_cancelAction;
                foreach (var task in Task.GetTasks(m_cancelAction))
                    yield return task;
            }
        }
    }

    #endregion
}
