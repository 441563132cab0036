 /*
  * Passes when any child filter passes, checking them in order and stopping at the first success.
  */
 using UnityEngine;

public class CombatFilterOR : CombatFilterGroup {
	/// <summary>
	/// Static so callers can test any filter array; an empty array returns false.
	/// </summary>
	public static bool Check( ICombatEffectContainer a_container , Targetable a_targetable , CombatFilter[] a_filters ) {
		for ( int i_filter = 0; i_filter < a_filters.Length; ++i_filter ) {
			CombatFilter filter = a_filters[i_filter];
			if ( filter.DoCheck( a_container , a_targetable ) ) {
				return true;
			}
		}
		return false;
	}
	
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
	    return Check( a_container , a_targetable , Filters );
	}
}
