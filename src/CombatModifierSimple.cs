/*
 * Returns the constant m_value whatever the target.
 */
using UnityEngine;

public class CombatModifierSimple : CombatModifier {

	[SerializeField] private float m_value = 0;

	protected override float GetValue( Targetable a_targetable ) {
		return m_value;
	}

}
