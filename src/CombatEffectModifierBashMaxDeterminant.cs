/*
 * Changes a player's bash max determinant through Modify, then keeps the result no lower than a
 * threshold taken from the armour's tiered bash effects.
 */
using UnityEngine;

public class CombatEffectModifierBashMaxDeterminant : CombatEffectModifier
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
			controller.ModifyBashMaxDeterminant += ModifyBashMaxDeterminant;
		}
	}

	protected override void Unsubscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		if (controller != null)
		{
			controller.ModifyBashMaxDeterminant -= ModifyBashMaxDeterminant;
		}
	}

	private void ModifyBashMaxDeterminant(Controller a_controller, ref float a_maxDeterminant)
	{
		// player
		PlayerController player = a_controller as PlayerController;
		// Only a player controller with a shield, armour and tiered bash effects is affected; any
		// other controller keeps the value unchanged.
		if(player == null || player.Inventory.Shield == null || player.Inventory.Armour == null || player.Inventory.Armour.TieredBashEffects == null)
        {
			return;
        }

		TieredCombatEffects effects = player.Inventory.Armour.TieredBashEffects;
		// With no tiers, both the modifier and the threshold clamp are skipped.
		if (effects.Tiers.Count > 0)
		{
			Targetable targetable = a_controller.GetComponent<Targetable>();
			Modify(targetable, Source, ref a_maxDeterminant);

			// The threshold is the second-to-last tier's normalised threshold when there are two
			// or more tiers, otherwise the only tier's, scaled by MaxDeterminant. For example,
			// tiers 0.5 and 1.0 with MaxDeterminant 200 give 100, so a modified value of 80
			// becomes 100. The clamp applies even when the filters block the modifier.
			float thresholdMaxDeterminant = effects.Tiers[effects.Tiers.Count - 1].m_normalisedThreshold;
			if (effects.Tiers.Count > 1)
			{
				thresholdMaxDeterminant = effects.Tiers[effects.Tiers.Count - 2].m_normalisedThreshold;
			}
			thresholdMaxDeterminant *= effects.MaxDeterminant;

			a_maxDeterminant = Mathf.Max(a_maxDeterminant, thresholdMaxDeterminant);
		}
	}
}
