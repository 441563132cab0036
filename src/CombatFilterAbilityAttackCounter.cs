/*
 * Finds one player ability by source and category. Passes when the attack hit counter has advanced
 * by exactly m_countSinceLastUse since that ability was last used.
 */
using UnityEngine;

public class CombatFilterAbilityAttackCounter : CombatFilter
{
	[SerializeField]
	private AbilityCategory m_category;

	[SerializeField]
	private AbilitySource m_source;

	[SerializeField]
	private int m_countSinceLastUse;

	public CombatFilterAbilityAttackCounter()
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
		Ability playerAbility = PlayerUtils.GetPlayerAbility(component, m_source, m_category);
		if (playerAbility == null)
		{
			return false;
		}
		// For example, a current counter of 7 and 4 on last use gives 3, which passes only if
		// m_countSinceLastUse is 3.
		return playerAbility.CurrentAttackHitCounter - playerAbility.AttackHitCounterOnLastUse == m_countSinceLastUse;
	}
}
