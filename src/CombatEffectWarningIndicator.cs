/*
 * Adds a warning indicator to a player target on apply and removes the same indicator on revert.
 */
using UnityEngine;

public class CombatEffectWarningIndicator : CombatEffect
{
	[SerializeField] private PlayerController.WarningIndicator m_indicator;

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			// Targets without a PlayerController are ignored; Revert makes the same check, so
			// apply and revert stay symmetric.
			PlayerController playerController = a_context.Target.Targetable.GetComponent<PlayerController>();
			if (playerController != null)
			{
				playerController.AddWarningIndicator(m_indicator);
			}
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			// Same lookup as in Apply, so only the indicator that Apply could have added is
			// removed.
			PlayerController playerController = a_context.Target.Targetable.GetComponent<PlayerController>();
			if (playerController != null)
			{
				playerController.RemoveWarningIndicator(m_indicator);
			}
		}
	}

	public override string ToString()
	{
		return "Adds and removes warning indicator on player";
	}
}
