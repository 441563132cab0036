/*
 * Lets the player confirm, during a running dice roll, an increase of the roll count. A waiting
 * selectable joins the roller's group and the roller waits; the F3 button confirms and the
 * selectable's cancel action declines. Confirming removes and destroys the selectable, runs the
 * optional confirm task and then adds one to DiceRollTask.RollCount before ending. Declining puts
 * the roller back to ready with every die unmarked and ends without touching the count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Dealer Dice")]
[Category("Bespoke")]
public class DealerDiceTask : ActionTask, ITaskHolder
{
    [SerializeField, HideInInspector]
    public ActionTask m_confirmTask = null;

    /// <summary>
    /// Looked up on each access; a dice roll must be in progress for any method here to work.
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
        GameObject waitingObject = new GameObject("Dealer Dice Selectable");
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
        this.DiceRollTask.UpdateDiceRollerMarkings(roller);
        
        // Selection is blocked first, then the group is unlocked and made active; the group and
        // hovered object are locked only if TrySetGroup succeeds.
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
        // The waiting selectable leaves the group before it is destroyed, and the roller's
        // reference is cleared afterwards.
        roller.SelectableGroup.Remove(roller.WaitingSelectable);

        ObjectUtils.Destroy(roller.WaitingSelectable);
        roller.WaitingSelectable = null;

        if (this.m_confirmTask != null)
        {
            this.m_confirmTask.ExecuteAction(this.agent, this.OnConfirmTaskCompleted);
        }
        else
        {
            // With no confirm task the count is raised straight away; the confirm task's success
            // value is ignored.
            this.OnConfirmTaskCompleted(true);
        }
    }

    private void OnCancelled(UISelectable a_selectable)
    {
        SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
        navBar.ClearF3Button();

        DiceRoller roller = this.DiceRollTask.Roller;
        roller.SetReady();

        // Both Marked and Use are cleared on every active die before the markings are refreshed.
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

    private void OnConfirmTaskCompleted(bool a_success)
    {
        // RollCount rises by exactly one per confirmation; no roll is started here.
        ++this.DiceRollTask.RollCount;

        this.EndAction();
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
