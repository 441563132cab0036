 /*
  * Passes only when no child filter passes; the first passing child stops the loop, and an empty
  * group passes.
  */
 using UnityEngine;

public class CombatFilterNOT : CombatFilterGroup {
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
        foreach ( CombatFilter filter in Filters ) {
            if ( filter.DoCheck( a_container , a_targetable ) ) {
                return false;
            }
        }
        return true;
	}
}
