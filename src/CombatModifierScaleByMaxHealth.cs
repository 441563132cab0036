/*
 * Returns up to m_maxValue, scaled by m_curve according to where the target's max health sits
 * between m_minMaxHealth and m_maxMaxHealth. A target without a Destroyable gives 0.
 */
using UnityEngine;

public class CombatModifierScaleByMaxHealth : CombatModifier {

	[SerializeField] private float m_maxValue = 0;
	[SerializeField] private float m_minMaxHealth = 0;
	[SerializeField] private float m_maxMaxHealth = 0;
	[SerializeField] private AnimationCurve m_curve = null;

	protected override float GetValue( Targetable a_targetable ) {
		Destroyable _destroyable = a_targetable.GetComponent<Destroyable>();
		if ( _destroyable == null )
			return 0f;

		// Clamping keeps the ratio in 0..1, so max health outside the range reads as the curve's
		// end value.
		float _value = Mathf.Clamp( _destroyable.MaxHealth, m_minMaxHealth, m_maxMaxHealth );
		float _ratio = Mathf.InverseLerp( m_minMaxHealth, m_maxMaxHealth, _value );
		float _curved = m_curve.Evaluate( _ratio );

		return m_maxValue * _curved;

	}

}
