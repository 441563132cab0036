/*
 * Passes only for a PlayerCombatAttack that is either flurry finisher of the PlayerCombat found
 * above its parent; other containers fail.
 */
using UnityEngine;

public class CombatFilterPlayerFlurryFinisher : CombatFilter {
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		PlayerCombatAttack attack = a_container as PlayerCombatAttack;
		if ( attack != null ) {
			PlayerCombat combat = attack.transform.parent.GetParent<PlayerCombat>();
			return combat != null && ( combat.Flurry.FinisherAttack == attack || combat.Flurry.FinisherAttackAlt == attack );
		}
		return false;
	}
}
