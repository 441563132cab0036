/*
 * Passes when the target's protection state matches m_isProtected: protected means a Protection
 * component with Health above zero, and a missing target or component means unprotected.
 */
using UnityEngine;

public class CombatFilterProtected : CombatFilter { 
	[SerializeField]
	private bool m_isProtected = true;
	
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		if ( a_targetable == null ) {
			return !m_isProtected;
		}

		Protection protection = a_targetable.GetComponent<Protection>();
		if ( protection == null ) {
			return !m_isProtected;
		}
		
		return ( protection.Health > 0 ) == m_isProtected;
	}
}
