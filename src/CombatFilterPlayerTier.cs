/*
 * Passes for a PlayerCombatAttack whose tier is the player's tier at index m_tier, so m_tier must
 * be a valid index into Tiers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatFilterPlayerTier : CombatFilter {
    [SerializeField]
    private int m_tier = 0;
	
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		PlayerCombatAttack attack = a_container as PlayerCombatAttack;
		if ( attack != null ) {
			List<PlayerCombatTier> tiers = PlayerController.Instance.Combat.Tiers;
			return tiers[m_tier] == attack.Tier;
		}
		return false;
	}
}
