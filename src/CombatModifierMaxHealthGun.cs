/*
 * Interpolates a damage value from the health/damage sample table at the target's current health,
 * then divides it by the last sample's Damage, so the result is relative to that last entry. A
 * target without a Destroyable gives 1.
 */
using System;
using System.Linq;
using UnityEngine;

public class CombatModifierMaxHealthGun : CombatModifier {

	[Serializable]
	public class Sample {
		public float Health;
		public float Damage;
	}

	[SerializeField] private Sample[] m_healthDamageSamples = null;

	protected override float GetValue( Targetable a_targetable ) {
		Destroyable _destroyable = a_targetable.GetComponent<Destroyable>();
		if ( _destroyable == null )
			return 1f;
		
		float _current = _destroyable.CurrentHealth;
		int _index = 0;
		// Stops at the first sample whose Health is at or above the current health, so the samples
		// are read as ascending by Health.
		for ( ; _index < m_healthDamageSamples.Length; ++_index ) {
			Sample _test = m_healthDamageSamples[_index];
			if ( _current <= _test.Health )
				break;
		}
		// Below the first sample both indices are 0, and past the last both are the final index,
		// so the value flattens at each end. For example, with samples (50,2) and (100,4), health
		// 75 gives damage 3 and a result of 0.75.
		int _minIndex = Mathf.Clamp( _index - 1, 0, m_healthDamageSamples.Length - 1 );
		int _maxIndex = Mathf.Clamp( _index, 0, m_healthDamageSamples.Length - 1 );
		Sample _lower = m_healthDamageSamples[_minIndex];
		Sample _upper = m_healthDamageSamples[_maxIndex];

		float _lerp = Mathf.InverseLerp( _lower.Health, _upper.Health, _current );
		float _value = Mathf.Lerp( _lower.Damage, _upper.Damage, _lerp );

		return _value / m_healthDamageSamples.Last().Damage;
	}



}
