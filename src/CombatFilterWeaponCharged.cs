 /*
  * Passes when the target is a player whose equipped weapon's ability reports CanUse; a missing
  * target, PlayerController or weapon fails.
  */
 using UnityEngine;

public class CombatFilterWeaponCharged : CombatFilter {
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		if ( a_targetable == null ) {
			return false;
		}

		PlayerController player = a_targetable.GetComponent<PlayerController>();
		if ( player == null ) {
			return false;
		}
		
		Weapon weapon = player.Inventory.Weapon;
		if ( weapon == null ) {
			return false;
		}
		
        Ability ability = weapon.Ability;
        return ability.CanUse;
	}
}
