/*
 * Returns m_value times the damage amount recorded by m_damagedEffect, bounded by m_min and m_max
 * when those are positive.
 */
using UnityEngine;

public class CombatModifierDamage : CombatModifier {

	[SerializeField] private CombatEffectTriggerDamaged m_damagedEffect = null;
	[SerializeField] private float m_value = 0;
	[SerializeField] private float m_min = 0;
	[SerializeField] private float m_max = 0;

	protected override float GetValue( Targetable a_targetable ) {
		if ( a_targetable != null ) {
			// The Controller is only checked for presence. The value itself comes from the damaged
			// effect, not from the target, and a target without a Controller gives 0.
			Controller _controller = a_targetable.GetComponent<Controller>();
			if ( _controller != null ) {
				float _value = m_damagedEffect.DamageAmount;
				if ( m_min > 0 )
					_value = Mathf.Max( m_min, _value );
				if ( m_max > 0 )
					_value = Mathf.Min( m_max, _value );
				return m_value * _value;
			}
		}
		return 0;
	}
}
