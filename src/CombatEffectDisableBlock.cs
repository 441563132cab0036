/*
 * Counts DisableBlock on the target's Controller up on Apply and down on Revert, so several
 * overlapping effects each add one and every Revert removes only its own.
 */
using UnityEngine;

public class CombatEffectDisableBlock : CombatEffect
{
	protected override void Apply(ApplyContext a_context)
	{
		if (!(a_context.Target.Targetable != null))
		{
			return;
		}
		Controller component = a_context.Target.Targetable.GetComponent<Controller>();
		if (component != null)
		{
			component.DisableBlock++;
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (!(a_context.Target.Targetable != null))
		{
			return;
		}
		Controller component = a_context.Target.Targetable.GetComponent<Controller>();
		if (component != null)
		{
			component.DisableBlock--;
		}
	}

	public override string ToString()
	{
		return "Disables the target's ability to block";
	}
}
