/*
 * Adds a blackboard amount, which may be negative, to the roll count of the running dice roll if
 * one exists, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Modify Dice Reroll Count")]
[Category("Dice")]
public class ModifyDiceRerollCountTask : ActionTask
{
	[SerializeField, HideInInspector]
	public BBParameter<int> m_amount = new BBParameter<int>();

	protected override void OnExecute()
	{
		DiceRollTask task = DiceRollTask.RunningTask;
		if (task != null)
			task.RollCount += m_amount;

		EndAction();
	}
}
