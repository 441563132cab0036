/*
 * Passes when the chosen entity has a PlayerController and PlayerUtils finds an ability for the
 * serialized source and category; null entities and entities without a PlayerController fail.
 */
using UnityEngine;

public class CombatFilterAbilityExists : CombatFilter
{
	[SerializeField]
	private AbilityCategory m_category;

	[SerializeField]
	private AbilitySource m_source;

	public CombatFilterAbilityExists()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return false;
		}
		PlayerController component = a_targetable.GetComponent<PlayerController>();
		if (component == null)
		{
			return false;
		}
		return PlayerUtils.GetPlayerAbility(component, m_source, m_category) != null;
	}
}
