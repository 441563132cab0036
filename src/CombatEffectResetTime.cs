/*
 * Resets the time on the configured time modifier on every apply, regardless of the target.
 */
using UnityEngine;

public class CombatEffectResetTime : CombatEffect
{
	[SerializeField]
	private CombatModifierTime m_modifier;

	protected override void Apply(ApplyContext a_context)
	{
		m_modifier.ResetTime();
	}

	public override string ToString()
	{
		return "Resets the time on a time modifier";
	}
}
