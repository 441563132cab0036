/*
 * Passes only for a PlayerCombatAttack that the parent PlayerCombat's Prone component reports as a
 * finisher; any other container fails.
 */
using UnityEngine;

public class CombatFilterPlayerProneFinisher : CombatFilter {
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		PlayerCombatAttack attack = a_container as PlayerCombatAttack;
		if ( attack != null ) {
			PlayerCombat combat = attack.transform.parent.GetParent<PlayerCombat>();
			return combat != null && combat.Prone.IsAttackFinisher( attack );
		}
		return false;
	}
}
