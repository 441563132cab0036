/*
 * Returns a random float between m_range.x and m_range.y on each call.
 */
using UnityEngine;

public class CombatModifierRandom : CombatModifier {

	[SerializeField] private Vector2 m_range = Vector2.zero;

	protected override float GetValue( Targetable a_targetable ) {
		return Random.Range( m_range.x, m_range.y );
	}

}
