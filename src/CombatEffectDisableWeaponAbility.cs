/*
 * Disables the weapon ability of a player target through a counter: Apply increments
 * DisableWeaponAbility and Revert decrements it, leaving it unchanged after each pair; non-player
 * targets are skipped.
 */
using UnityEngine;

public class CombatEffectDisableWeaponAbility : CombatEffect
{
	protected override void Apply(ApplyContext a_context)
	{
		if (!(a_context.Target.Targetable != null))
		{
			return;
		}
		PlayerController playerController = a_context.Target.Targetable.GetComponent<PlayerController>();
		if (playerController != null)
		{
			playerController.DisableWeaponAbility++;
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (!(a_context.Target.Targetable != null))
		{
			return;
		}
		PlayerController playerController = a_context.Target.Targetable.GetComponent<PlayerController>();
		if (playerController != null)
		{
			playerController.DisableWeaponAbility--;
		}
	}

	public override string ToString()
	{
		return "Disables the target's weapon ability";
	}
}
