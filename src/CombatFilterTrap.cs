 /*
  * Passes when the container's top-level container is a MonoBehaviour carrying a Trap, a BearTrap,
  * or a Fentera.Traps.Trap not flagged NotReallyATrap; otherwise it fails.
  */
 using UnityEngine;

public class CombatFilterTrap : CombatFilter {
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		MonoBehaviour behaviour = CombatUtils.GetTopContainer( a_container ) as MonoBehaviour;
		if ( behaviour != null ) {
			Trap trap = behaviour.GetComponent<Trap>();
            Fentera.Traps.Trap dTrap = behaviour.GetComponent<Fentera.Traps.Trap>();
            Fentera.Traps.BearTrap bearTrap = behaviour.GetComponent<Fentera.Traps.BearTrap>();
            return trap != null || ( dTrap != null && !dTrap.NotReallyATrap ) || bearTrap != null;
		}
		return false;
	}
}
