/*
 * Returns m_value times the number of m_buffEffect stacks on the target's Controller, with m_min
 * and m_max bounds that apply only when positive. A null target or a missing Controller gives 0.
 */
using UnityEngine;

public class CombatModifierBuff : CombatModifier {

	[SerializeField] private CombatEffectBuff	m_buffEffect = null;
	[SerializeField] private float				m_value = 0;
	[SerializeField] private int				m_min = 0;
	[SerializeField] private int				m_max = 0;

	protected override float GetValue( Targetable a_targetable ) {
		if ( a_targetable != null ) {
			Controller _controller = a_targetable.GetComponent<Controller>();
			if ( _controller != null ) {
				int _value = _controller.GetBuffCount( m_buffEffect );
				// For example, min 0, max 3 and value 0.1 with 5 stacks give 0.3.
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
