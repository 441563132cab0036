/*
 * Maps the player's gold through the m_value curve, which by default falls in a line from 2 at 0
 * gold to 0 at 50.
 */
using UnityEngine;

public class CombatModifierExtortion : CombatModifier {

	[SerializeField] private AnimationCurve m_value = AnimationCurve.Linear( 0, 2, 50, 0 );

	protected override float GetValue( Targetable a_targetable ) {
		float _value = Player.Instance.Gold.Get();
		return m_value.Evaluate( _value );
	}

}
