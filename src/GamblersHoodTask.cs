/*
 * Marks every active die showing 2 or 5 for a reroll, using a temporary selectable in the dice
 * roller's group that also offers a cancel path. Confirming runs BeginReroll through the marking
 * update's callback; it rerolls and forwards the result to the running dice-roll task. Cancelling
 * clears all marks, sets the roller ready and ends the action. OnStop removes and destroys the
 * WaitingSelectable stored on the roller.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using static UnityEngine.Mathf;

[Name("Gambler's Hood"), Category("Bespoke")]
public class GamblersHoodTask : ActionTask
{
	[SerializeField, HideInInspector]
	public StringLink m_title = new StringLink();
	[SerializeField, HideInInspector]
	public StringLink m_cancel = new StringLink();
	private DiceRollTask DiceRollTask { get { return DiceRollTask.RunningTask; } }
	protected override void OnExecute()
	{
		GameObject selectableObj = new GameObject("Gambler's Hood Selectable");
		UISelectable selectable = selectableObj.AddComponent<UISelectable>();
		selectable.ContextStringLibrary = ((IStringLibraryOwner)ownerSystem).StringLibrary;
		selectable.TitleContextText = m_title;
		selectable.CancelContextText = m_cancel;
		selectable.InheritText = false;

		DiceRollTask diceRollTask = DiceRollTask;
		DiceRoller diceRoller = diceRollTask.Roller;
		diceRoller.SelectableGroup.Add(selectable);
		diceRoller.WaitingSelectable = selectable;

		diceRoller.SetWaiting();

		foreach (Die activeDie in diceRoller.ActiveDice)
		{
			int dieValue = activeDie.GetSideValue(Vector3.up);
			// Only faces 2 and 5 qualify: a roll of 2, 3, 5 marks the first and last dice.
			bool markAndUse = dieValue == 2 || dieValue == 5;
			activeDie.Marked = activeDie.Use = markAndUse;
		}
		
		selectable.CancelAction = OnCancelled;

		// BeginReroll is the callback, so the reroll waits for it to fire.
		diceRollTask.UpdateDiceRollerMarkings(diceRoller, BeginReroll);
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
	/// <summary>
	/// Unmarks every die and refreshes the markings so none stay flagged for reroll, then blocks
	/// selection before ending.
	/// </summary>
	private void OnCancelled(UISelectable a_selectable)
	{
		DiceRoller diceRoller = DiceRollTask.Roller;
		diceRoller.SetReady();

		foreach (Die activeDie in diceRoller.ActiveDice)
		{

			bool markAndUse = false;
			activeDie.Marked = activeDie.Use = markAndUse;
		}

		DiceRollTask.UpdateDiceRollerMarkings(diceRoller);

		UISelection.BlockSelection(diceRoller.SelectableGroup);

		EndAction();
	}
	private void BeginReroll()
	{
		DiceRollTask diceRollTask = DiceRollTask;
		DiceRoller diceRoller = diceRollTask.Roller;
		// The dice-select camera is removed before rolling so the roll runs without it.
		CardCamera.Instance.Remove(CardCamera.Instance.DiceSelectCamera);
		UISelection.BlockSelection(diceRoller.SelectableGroup);
		// The result goes to OnRollComplete, which passes EndAction on as the continuation.
		diceRollTask.Roll(null, OnRollComplete);
		diceRollTask.UpdateDiceRollerMarkings(diceRoller);
	}
	private void OnRollComplete(int a_result)
	{
		DiceRollTask.OnRollComplete(a_result, EndAction);
	}
}
