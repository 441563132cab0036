/*
 * Rolls from 0 to size minus one without replacement: the blackboard list holds the values not yet
 * rolled, is refilled when it is empty, and each roll removes its pick. With size 3, every value
 * appears once in each run of three rolls.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;

#pragma warning disable 0649

[Name("Roll D(n) Task (Exhaustive)")]
public class ExhaustiveRollDnTask : ActionTask
{
	[SerializeField]
	private BBParameter<int> m_size = new BBParameter<int>();

	[SerializeField]
	private BBParameter<List<int>> m_values = new BBParameter<List<int>>();

	[SerializeField]
	private BBParameter<int> m_output = new BBParameter<int>();

	protected override void OnExecute()
	{
		base.OnExecute();

		if (m_values.value.Count == 0)
		{
			List<int> list = new List<int>();
			for (int i = 0; i < m_size.value; i++)
			{
				list.Add(i);
			}

			// The refilled list replaces the blackboard value, so later executions keep drawing
			// from it.
			m_values.value = list;
		}

		int roll = Random.Range(0, m_values.value.Count);
		m_output.value = m_values.value[roll];
		m_values.value.RemoveAt(roll);

		EndAction();
	}
}
