/*
 * Applies or reverts the manual combat applicant on its own target, as chosen by the Operation
 * setting, and finishes in the same frame.
 */
using System;
using System.Collections;
using UnityEngine;

public class TrapPhaseCombatApplicant : TrapPhase
{
	public enum Operation
	{
		Apply = 0,
		Revert = 1
	}

	[SerializeField]
	private CombatApplicantManual m_combatApplicant;

	[SerializeField]
	private Operation m_operation;

	protected override IEnumerator Process()
	{
		switch (m_operation)
		{
		case Operation.Apply:
			m_combatApplicant.Apply(m_combatApplicant.GetTarget());
			break;
		case Operation.Revert:
			m_combatApplicant.Revert(m_combatApplicant.GetTarget());
			break;
		default:
			// Only Apply and Revert are handled; any other value throws.
			throw new NotSupportedException();
		}
		yield break;
	}
}
