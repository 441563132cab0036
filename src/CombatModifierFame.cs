/*
 * Returns m_value times the player's fame. Fame is raised to m_min and capped at m_max only when
 * each bound is positive; zero turns that bound off.
 */
using UnityEngine;

public class CombatModifierFame : CombatModifier {

	[SerializeField] private float m_value = 0;
	[SerializeField] private int m_min = 0;
	[SerializeField] private int m_max = 0;

	protected override float GetValue( Targetable a_targetable ) {
		int _value = Player.Instance.Fame.Get();
		if (m_min > 0)
			_value = Mathf.Max(m_min, _value);
		if (m_max > 0)
			_value = Mathf.Min(m_max, _value);
		return m_value * _value;
	}

}
