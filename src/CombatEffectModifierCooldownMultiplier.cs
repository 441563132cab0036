/*
 * While applied, hooks the target Controller's cooldown-multiplier event and changes the
 * multiplier only for cooldowns from the configured ability source.
 */
using UnityEngine;

public class CombatEffectModifierCooldownMultiplier : CombatEffectModifier
{
	[SerializeField] private AbilitySource m_abilitySource;

	protected override string Name
	{
		get { return "Cooldown Multiplier"; }
	}

	protected override void Subscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		if (controller != null)
		{
			controller.ModifyCooldownMultiplier += ModifyCooldownMultiplier;
		}
	}

	protected override void Unsubscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		if (controller != null)
		{
			controller.ModifyCooldownMultiplier -= ModifyCooldownMultiplier;
		}
	}

	private void ModifyCooldownMultiplier(Controller a_controller, AbilitySource a_abilitySource, ref float a_cooldownMultiplier)
	{
		// Cooldowns from any other ability source pass through unchanged.
		if (a_abilitySource == m_abilitySource)
        {
			Targetable targetable = a_controller.GetComponent<Targetable>();
			Modify(targetable, Source, ref a_cooldownMultiplier);
		}
	}
}
