/*
 * Waits frame by frame until the breakable's Destroyable is dead, then records that the phase has
 * triggered.
 */
using System.Collections;
using UnityEngine;

public class TrapPhaseWaitForBreakable : TrapPhase
{
	[SerializeField]
	private Breakable m_breakable;

	private Destroyable m_destroyable;

	private bool m_triggered;

	protected override void Awake()
	{
		base.Awake();
		// The Destroyable is looked up once here, and Process reads only this cached value.
		m_destroyable = m_breakable.Destroyable;
	}

	protected override IEnumerator Process()
	{
		while (!m_destroyable.IsDead || m_triggered)
		{
			yield return null;
		}
		m_triggered = true;
	}
}
