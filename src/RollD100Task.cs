/*
 * Stores a roll from 1 to 100 on the blackboard and ends; the int form of Random.Range excludes
 * its upper bound, 101.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Roll D100")]
[Category("Dice")]
public class RollD100Task : ActionTask
{
	[SerializeField, HideInInspector]
	public BBParameter<int> m_result = new BBParameter<int>();

	protected override void OnExecute()
	{
		m_result.value = Random.Range(1, 101);

		EndAction();
	}
}
