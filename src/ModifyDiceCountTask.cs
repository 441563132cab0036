/*
 * Adds dice to or removes dice from the running dice roll, one per step, by a blackboard amount;
 * with no roll running it only ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Modify Dice Count")]
[Category("Dice")]
public class ModifyDiceCountTask : ActionTask
{
	[SerializeField, HideInInspector]
	public BBParameter<int> m_amount = new BBParameter<int>();

	protected override void OnExecute()
	{
		DiceRollTask task = DiceRollTask.RunningTask;
		if(task != null) {
			int amount = m_amount;
			if(amount > 0) {
				for(int i = 0; i < amount; i++) {
					task.Roller.AddDieToGather();
				}
			}
			else {
				// Zero falls here and removes none; -2 removes two.
				for(int i = 0; i < Mathf.Abs(amount); i++) {
					task.Roller.RemoveDie();
				}
			}
		}

		EndAction();
	}
}
