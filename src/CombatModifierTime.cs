/*
 * Scales m_value by the time elapsed since Awake or the last ResetTime, normalized within m_range.
 * Setting m_invert makes the value fall over time instead of rise.
 */
using UnityEngine;

public class CombatModifierTime : CombatModifier
{

	[SerializeField] private Vector2 m_range = Vector2.zero;
	[SerializeField] private float m_value = 0;
	[SerializeField] private bool m_invert = false;

	private float m_time;

	private void Awake()
	{
		m_time = Time.time;
	}

	public void ResetTime()
	{
		m_time = Time.time;
	}

	protected override float GetValue( Targetable a_targetable ) {
		// For example, range (2,6) with 4 seconds elapsed gives a ratio of 0.5; before 2 seconds
		// the ratio is 0.
		float _value = Mathf.Clamp( Time.time - m_time, m_range.x, m_range.y );
		float _ratio = Mathf.InverseLerp( m_range.x, m_range.y, _value );
		if ( m_invert ) {
			_ratio = 1f - _ratio;
		}
		return m_value * _ratio;
	}

}
