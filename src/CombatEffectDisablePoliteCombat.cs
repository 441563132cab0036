/*
 * Adds one to the AIController target's DisablePoliteCombat count on Apply and subtracts one on
 * Revert; non-AI targets are skipped. Paired calls leave the count where it began.
 */
using UnityEngine;

public class CombatEffectDisablePoliteCombat : CombatEffect
{
	protected override void Apply(ApplyContext a_context)
	{
		if (!(a_context.Target.Targetable != null))
		{
			return;
		}
		AIController component = a_context.Target.Targetable.GetComponent<AIController>();
		if (component != null)
		{
			component.DisablePoliteCombat += 1;
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (!(a_context.Target.Targetable != null))
		{
			return;
		}
		AIController component = a_context.Target.Targetable.GetComponent<AIController>();
		if (component != null)
		{
			component.DisablePoliteCombat -= 1;
		}
	}

	public override string ToString()
	{
		return "Disables the target's desire to wait its turn in combat";
	}
}
