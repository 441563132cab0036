/*
 * Passes for a PlayerCombatCounter container, or for a PlayerCombatAttack whose parent transform
 * carries a PlayerCombatCounter; other containers fail.
 */
using UnityEngine;

public class CombatFilterPlayerCounter : CombatFilter {
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		PlayerCombatAttack attack = a_container as PlayerCombatAttack;
		if ( attack != null ) {
			return attack.transform.parent.GetComponent<PlayerCombatCounter>() != null;
		}
		
		PlayerCombatCounter counter = a_container as PlayerCombatCounter;
		return counter != null;
	}
}
