/*
 * Adds m_amount to the combat hit counter of a player target; non-player targets are ignored, and
 * there is no Revert, so the change stays.
 */
using UnityEngine;

public class CombatEffectAttackHitCounter : CombatEffect
{
	[SerializeField]
	private int m_amount;

	protected override void Apply(ApplyContext a_context)
	{
		if (!(a_context.Target.Targetable != null))
		{
			return;
		}
		PlayerController playerController = a_context.Target.Targetable.GetComponent<PlayerController>();
		if (playerController != null)
		{
			playerController.Combat.AttackHitCounter += m_amount;
		}
	}

	public override string ToString()
	{
		return "Adds to the player's attack hit counter";
	}
}
