/*
 * Removes every instance of the buff set in m_buffEffect from the target's Controller; targets
 * without a Controller are skipped and there is no Revert.
 */
using UnityEngine;

public class CombatEffectClearBuff : CombatEffect
{
	[SerializeField]
	private CombatEffectBuff m_buffEffect;

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Controller component = a_context.Target.Targetable.GetComponent<Controller>();
			if (component != null)
			{
				component.ClearBuff(m_buffEffect);
			}
		}
	}

	public override string ToString()
	{
		return "Clears all instances of a buff from the target";
	}
}
