/*
 * Lets the player confirm an extra roll during a running dice roll. A waiting selectable joins the
 * roller's group and the roller waits; the F3 button confirms and the selectable's cancel action
 * declines. Confirming removes the selectable and runs the optional confirm task. It then clears
 * every active die's marks, adds a die to the gather and rolls again, ending once the running
 * DiceRollTask has processed the result. Declining returns the roller to ready with all dice
 * unmarked and ends the action.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Colbjorn")]
[Category("Bespoke")]
public class ColbjornTask : ActionTask, ITaskHolder
{
    [SerializeField, HideInInspector]
    public ActionTask m_confirmTask = null;

    /// <summary>
    /// Read from the static running task on each access; every method here dereferences it, so a
    /// dice roll must be in progress.
    /// </summary>
    private DiceRollTask DiceRollTask
    {
        get
        {
            return DiceRollTask.RunningTask;
        }
    }

    [SerializeField, HideInInspector]
    public StringLink m_title = new StringLink();

    [SerializeField, HideInInspector]
    public StringLink m_select = new StringLink();

    [SerializeField, HideInInspector]
    public StringLink m_cancel = new StringLink();

    protected override void OnExecute()
    {
        GameObject waitingObject = new GameObject("Colbjorn Selectable");
        UISelectable waitingSelectable = waitingObject.AddComponent<UISelectable>();
        waitingSelectable.ContextStringLibrary = (ownerSystem as IStringLibraryOwner).StringLibrary;
        waitingSelectable.TitleContextText = this.m_title;
        waitingSelectable.CancelContextText = this.m_cancel;
        waitingSelectable.InheritText = false;

        DiceRoller roller = this.DiceRollTask.Roller;
        roller.SelectableGroup.Add(waitingSelectable);
        roller.WaitingSelectable = waitingSelectable;
        roller.SetWaiting();

        waitingSelectable.CancelAction = this.OnCancelled;
        this.DiceRollTask.UpdateDiceRollerMarkings(roller, this.BeginRoll);

        UISelection.BlockSelection(roller.SelectableGroup);

        UISelectableGroup group = roller.SelectableGroup;
        UISelection.UnlockGroup(group);

        if (UISelection.TrySetGroup(group, true))
        {
            UISelection.LockGroup(group);
            UISelection.LockHoveredObject(group);
        }

        SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;

        NavBarButton.Data selectData = new NavBarButton.Data
        {
            Action = this.OnConfirmed,
            Text = this.m_select,
            StringLibrary = waitingSelectable.ContextStringLibrary
        };

        navBar.SetF3Button(selectData);
    }

    private void OnConfirmed(UISelectable a_selectable)
    {
        SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
        navBar.ClearF3Button();

        DiceRoller roller = this.DiceRollTask.Roller;

        UISelection.BlockSelection(roller.SelectableGroup);
        // The waiting selectable is taken out of the group before it is destroyed, and the
        // roller's reference is cleared so it no longer refers to the destroyed object.
        roller.SelectableGroup.Remove(roller.WaitingSelectable);

        ObjectUtils.Destroy(roller.WaitingSelectable);
        roller.WaitingSelectable = null;

        if (this.m_confirmTask != null)
        {
            this.m_confirmTask.ExecuteAction(this.agent, this.OnConfirmTaskCompleted);
        }
        else
        {
            // Without a confirm task the follow-up runs at once as if the task had succeeded; the
            // success value is not checked either way.
            this.OnConfirmTaskCompleted(true);
        }
    }

    private void OnCancelled(UISelectable a_selectable)
    {
        SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
        navBar.ClearF3Button();

        DiceRoller roller = this.DiceRollTask.Roller;
        roller.SetReady();

        // Marked and Use are both reset on every active die so no earlier marking carries over.
        foreach (Die die in roller.ActiveDice)
        {
            die.Marked = die.Use = false;
        }

        this.DiceRollTask.UpdateDiceRollerMarkings(roller);

        UISelection.BlockSelection(roller.SelectableGroup);
        roller.SelectableGroup.Remove(roller.WaitingSelectable);

        ObjectUtils.Destroy(roller.WaitingSelectable);
        roller.WaitingSelectable = null;

        this.EndAction();
    }

    /// <summary>
    /// Clears all dice marks, adds a die via AddDieToGather and switches the roller to gather
    /// before BeginRoll starts the next roll.
    /// </summary>
    private void OnConfirmTaskCompleted(bool a_success)
    {
        DiceRoller roller = this.DiceRollTask.Roller;

        foreach (Die die in roller.ActiveDice)
        {
            die.Marked = die.Use = false;
        }

        roller.AddDieToGather();
        roller.SetGather();

        this.BeginRoll();
    }

    private void BeginRoll()
    {
        DiceRollTask diceRollTask = this.DiceRollTask;
        DiceRoller roller = diceRollTask.Roller;

        // Removes the dice-select camera and blocks input on the roller before rolling; the roll's
        // result reaches OnRollComplete.
        CardCamera.Instance.Remove(CardCamera.Instance.DiceSelectCamera);
        UISelection.BlockSelection(roller.SelectableGroup);

        diceRollTask.Roll(null, this.OnRollComplete);
        diceRollTask.UpdateDiceRollerMarkings(roller);
    }

    private void OnRollComplete(int a_result)
    {
        // The running DiceRollTask handles the result and calls EndAction when it is done.
        this.DiceRollTask.OnRollComplete(a_result, this.EndAction);
    }

    public IEnumerable<Task> Tasks
    {
        get
        {
            if (this.m_confirmTask != null)
            {
                yield return this.m_confirmTask;

                foreach (Task task in Task.GetTasks(this.m_confirmTask))
                {
                    yield return task;
                }
            }
        }
    }
}
