/*
 * Resets the named CombatManager timer on apply, on revert, or both, as the two flags choose; with
 * neither set the effect does nothing.
 */
using UnityEngine;

public class CombatEffectResetCombatTimer : CombatEffect
{
	[SerializeField]
	private string m_timerId;

	[SerializeField]
	private bool m_resetOnApply;

	[SerializeField]
	private bool m_resetOnRevert;

	protected override void Apply(ApplyContext a_context)
	{
		if (m_resetOnApply)
		{
			CombatManager.Instance.ResetTimer(m_timerId);
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (m_resetOnRevert)
		{
			CombatManager.Instance.ResetTimer(m_timerId);
		}
	}

	public override string ToString()
	{
		return "Reset a combat timer";
	}
}
