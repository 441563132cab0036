/*
 * Holds the sequence for the configured number of seconds, then completes.
 */
using System.Collections;
using UnityEngine;

public class TrapPhaseWaitForTime : TrapPhase
{
	[SerializeField]
	private float m_duration;

	protected override IEnumerator Process()
	{
		yield return new WaitForSeconds(m_duration);
	}
}
