/*
 * Returns m_value times the target's health ratio, or times one minus that ratio when m_invert is
 * set so the value grows as health drops. A target without a Destroyable gives 0.
 */
using UnityEngine;

public class CombatModifierHealth : CombatModifier {

	[SerializeField]
	private float m_value = 0;
	[SerializeField] private bool m_invert = false;

	protected override float GetValue( Targetable a_targetable ) {
		if ( a_targetable != null ) {
			Destroyable _destroyable = a_targetable.GetComponent<Destroyable>();
			if ( _destroyable != null ) {
				float _value = _destroyable.HealthRatio;
				if ( m_invert )
					_value = 1f - _value;
				return m_value * _value;
			}
		}
		return 0;
	}

}
