/*
 * Passes only for a PlayerCombatAttack that the PlayerCombat above its parent reports as a stun
 * attack; other containers fail.
 */
using UnityEngine;

public class CombatFilterPlayerStun : CombatFilter {
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		PlayerCombatAttack attack = a_container as PlayerCombatAttack;
		if ( attack != null ) {
			PlayerCombat comat = attack.transform.parent.GetParent<PlayerCombat>();
			return comat != null && comat.IsStunAttack( attack ) ;
		}
		return false;
	}
}
