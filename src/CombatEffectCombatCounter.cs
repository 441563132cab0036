/*
 * Adds m_delta to the CombatManager counter named m_counterId on Apply and subtracts it on Revert,
 * independent of the target; each pair nets to zero.
 */
using UnityEngine;

public class CombatEffectCombatCounter : CombatEffect
{
	[SerializeField]
	private string m_counterId;

	[SerializeField]
	private int m_delta;

	protected override void Apply(ApplyContext a_context)
	{
		CombatManager.Instance.AddCounter(m_counterId, m_delta);
	}

	protected override void Revert(RevertContext a_context)
	{
		CombatManager.Instance.AddCounter(m_counterId, -m_delta);
	}

	public override string ToString()
	{
		return "Apply a delta to a combat counter";
	}
}
