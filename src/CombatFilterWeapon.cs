 /*
  * Passes when the target is a player holding a weapon whose category shares a bit with m_weapons;
  * a missing target, PlayerController or weapon fails.
  */
 using UnityEngine;

public class CombatFilterWeapon : CombatFilter {
    [SerializeField]
    [HideInInspector]
    private WeaponCategory      m_weapons   = 0;
	
	public WeaponCategory Weapons {
		get { return m_weapons; }
		set { m_weapons = value; }
	}
	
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
		
        // A zero m_weapons mask never passes.
        return ( weapon.Ref.Category & m_weapons ) != 0;
	}
}
