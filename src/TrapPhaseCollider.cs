/*
 * Sets every listed collider's enabled flag to the configured value and finishes in the same
 * frame.
 */
using System.Collections;
using UnityEngine;

public class TrapPhaseCollider : TrapPhase
{
	[SerializeField]
	private Collider[] m_colliders;

	[SerializeField]
	private bool m_enabled;

	protected override IEnumerator Process()
	{
		Collider[] colliders = m_colliders;
		foreach (Collider collider in colliders)
		{
			collider.enabled = m_enabled;
		}
		yield break;
	}
}
