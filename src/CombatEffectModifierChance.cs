/*
 * While applied, hooks the assigned effect's ModifyChance event and passes each chance to Modify
 * with that effect's container; the target argument plays no part in subscribing.
 */
using UnityEngine;

public class CombatEffectModifierChance : CombatEffectModifier
{
	[SerializeField] private CombatEffect m_effect;

	protected override string Name
	{
		get { return "Chance"; }
	}

	protected override void Subscribe(Targetable a_target)
	{
		// m_effect must be assigned, since it is used here without a null check.
		m_effect.ModifyChance += ModifyChance;
	}

	protected override void Unsubscribe(Targetable a_target)
	{
		m_effect.ModifyChance -= ModifyChance;
	}

	private void ModifyChance(Targetable a_target, ref float a_chance)
	{
		Modify(m_effect.Container, a_target, ref a_chance);
	}
}
