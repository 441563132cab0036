/*
 * Marks every active die showing the lowest face value for a reroll, using a temporary selectable
 * added to the dice roller's group, then rerolls and passes the result back to the running
 * dice-roll task. OnExecute builds the selectable and sets the markings, BeginReroll runs from the
 * marking update's callback, and OnRollComplete forwards the roll to DiceRollTask.OnRollComplete
 * with EndAction as the continuation. OnStop removes and destroys the selectable kept in
 * WaitingSelectable.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using static UnityEngine.Mathf;

[Name("Divine Intervention"), Category("Bespoke")]
public class DivineInterventionTask : ActionTask
{
	private DiceRollTask DiceRollTask { get { return DiceRollTask.RunningTask; } }
	protected override void OnExecute()
	{
		GameObject selectableObj = new GameObject("Divine Intervention Selectable");
		UISelectable selectable = selectableObj.AddComponent<UISelectable>();
		selectable.InheritText = false;

		DiceRollTask diceRollTask = DiceRollTask;
		DiceRoller diceRoller = diceRollTask.Roller;

		diceRoller.SelectableGroup.Add(selectable);
		diceRoller.WaitingSelectable = selectable;

		// Starting at int.MaxValue lets the first die always replace it; with no active dice it
		// stays there and the next loop marks nothing.
		int lowestValue = int.MaxValue;

		foreach (Die activeDie in diceRoller.ActiveDice)
		{
			int dieValue = activeDie.GetSideValue(Vector3.up);

			if (dieValue < lowestValue)
			{
				lowestValue = dieValue;
			}
		}

		foreach (Die activeDie in diceRoller.ActiveDice)
		{
			// Ties all match: dice showing 1, 1 and 4 mark both ones.
			bool markAndUse = activeDie.GetSideValue(Vector3.up) == lowestValue;
			activeDie.Marked = activeDie.Use = markAndUse;
		}

		// BeginReroll is handed over as the callback, so the reroll starts only when that callback
		// fires.
		diceRollTask.UpdateDiceRollerMarkings(diceRoller, BeginReroll);

		diceRoller.SetWaiting();
		UISelection.UnlockGroup(diceRoller.SelectableGroup);
		if (UISelection.TrySetGroup(diceRoller.SelectableGroup))
		{
			UISelection.LockGroup(diceRoller.SelectableGroup);
			UISelection.LockHoveredObject(diceRoller.SelectableGroup);
		}
	}
	protected override void OnStop()
	{
		DiceRoller diceRoller = DiceRollTask.Roller;

		diceRoller.SelectableGroup.Remove(diceRoller.WaitingSelectable);
		diceRoller.WaitingSelectable.Destroy();
		diceRoller.WaitingSelectable = null;
	}
	private void BeginReroll()
	{
		DiceRollTask diceRollTask = DiceRollTask;
		DiceRoller diceRoller = diceRollTask.Roller;

		CardCamera.Instance.Remove(CardCamera.Instance.DiceSelectCamera);
		UISelection.BlockSelection(diceRoller.SelectableGroup);
		diceRollTask.Roll(null, OnRollComplete);
		diceRollTask.UpdateDiceRollerMarkings(diceRoller);
	}
	private void OnRollComplete(int a_result)
	{
		DiceRollTask.OnRollComplete(a_result, EndAction);
	}
}
