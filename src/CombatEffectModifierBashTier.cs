/*
 * Sets a player's bash tier index from the armour's current determinant, compared against tier
 * thresholds. The index is computed here directly; Modify and its filters are not used.
 */
using UnityEngine;

public class CombatEffectModifierBashTier : CombatEffectModifier
{
	protected override string Name
	{
		get { return "Bash Tier"; }
	}

	protected override void Subscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		if (controller != null)
		{
			controller.ModifyBashTier += ModifyBashTier;
		}
	}

	protected override void Unsubscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		if (controller != null)
		{
			controller.ModifyBashTier -= ModifyBashTier;
		}
	}

	private void ModifyBashTier(Controller a_controller, ref int a_tierIndex)
	{
		// player
		PlayerController player = a_controller as PlayerController;
		// Non-player controllers, and players without armour or tiered bash effects, keep the
		// incoming index.
		if (player == null || player.Inventory.Armour == null || player.Inventory.Armour.TieredBashEffects == null)
		{
			return;
		}

		TieredCombatEffects effects = player.Inventory.Armour.TieredBashEffects;

		// get max determinant
		float maxDeterminant = a_controller.CalculateBashMaxDeterminant(effects.MaxDeterminant);
		// The current determinant is capped at the max determinant that the controller computes.
		float currentDeterminant = Mathf.Min(effects.Determinant, maxDeterminant);

		// get tier index
		if (currentDeterminant >= maxDeterminant)
		{
			a_tierIndex = effects.Tiers.Count - 1;
		}
		else
		{
			// Below the max, the search runs down from the second-to-last tier and takes the first
			// tier whose threshold times MaxDeterminant is met. If none is met, the incoming index
			// stays. For example, thresholds 0.25, 0.5 and 1.0 with MaxDeterminant 100 and
			// determinant 60 give index 1.
			for (int i = effects.Tiers.Count - 2; i >= 0; --i)
			{
				TieredCombatEffects.Tier tier = effects.Tiers[i];
				if (currentDeterminant >= (tier.m_normalisedThreshold * effects.MaxDeterminant))
				{
					a_tierIndex = i;
					break;
				}
			}
		}
	}
}
