/*
 * Collects targetables that enter this object's trigger collider and waits until at least one of
 * them is still alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapPhaseWaitForTrigger : TrapPhase
{
	private List<Targetable> m_targets = new List<Targetable>();

	/// <summary>
	/// Destroyed or null entries and dead targets are skipped, while a targetable with no
	/// Destroyable always counts.
	/// </summary>
	private int NumberOfTargets
	{
		get
		{
			int count = 0;
			for (int i = 0; i < m_targets.Count; i++)
			{
				Targetable targetable = m_targets[i];
				if ((bool)targetable && (!targetable.Destroyable || !targetable.Destroyable.IsDead))
				{
					count++;
				}
			}
			return count;
		}
	}

	private void OnTriggerEnter(Collider a_other)
	{
		Targetable targetable = TargetUtils.GetTargetable(a_other);
		if ((bool)targetable)
		{
			// A targetable that enters through two colliders is listed twice and stays counted
			// until both colliders have exited.
			m_targets.Add(targetable);
		}
	}

	private void OnTriggerExit(Collider a_other)
	{
		Targetable targetable = TargetUtils.GetTargetable(a_other);
		if ((bool)targetable)
		{
			m_targets.Remove(targetable);
		}
	}

	protected override IEnumerator Process()
	{
		while (NumberOfTargets == 0)
		{
			yield return null;
		}
	}
}
