/*
 * Clamps the tracked effect's Amount into m_range, normalizes it to 0..1, shapes it with m_curve
 * and scales it by m_damageMax. For example, range (0,10) and Amount 5 give a ratio of 0.5.
 */
using UnityEngine;

public class CombatModifierBerserkersCreed : CombatModifier {

	[SerializeField] private CombatEffectTrack	m_effect = null;
	[SerializeField] private Vector2			m_range = Vector2.zero;
	[SerializeField] private AnimationCurve		m_curve = null;
	[SerializeField] private float				m_damageMax = .5f;


	protected override float GetValue( Targetable a_targetable ) {
		float _value = Mathf.Clamp( m_effect.Amount, m_range.x, m_range.y );
		float _ratio = Mathf.InverseLerp( m_range.x, m_range.y, _value );
		return m_curve.Evaluate( _ratio ) * m_damageMax;
	}

}
