/*
 * Offsets the result of the running dice roll by a blackboard amount if a roll is running, then
 * ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Modify Dice Result")]
[Category("Dice")]
public class ModifyDiceResultTask : ActionTask
{
	[SerializeField, HideInInspector]
	public BBParameter<int> m_amount = new BBParameter<int>();

	protected override void OnExecute()
	{
		DiceRollTask task = DiceRollTask.RunningTask;
		if (task != null)
			task.Result += m_amount;

		EndAction();
	}
}
