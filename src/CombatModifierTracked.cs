/*
 * Multiplies or divides the tracked effect's Amount by m_ratio and can floor the result; the
 * target is ignored.
 */
using System;
using UnityEngine;

public class CombatModifierTracked : CombatModifier {

	public enum RatioMode {
		Multiply,
		Divide,
	}

	public enum Operation {
		None,
		Floor,
	}

	[SerializeField] private RatioMode m_ratioMode = RatioMode.Multiply;
	[SerializeField] private Operation m_operation = Operation.None;
	[SerializeField] private CombatEffectTrack m_effect = null;

	[SerializeField] private float m_ratio = 1f;

	protected override float GetValue( Targetable a_targetable ) {
		float _output;
		switch ( m_ratioMode ) {
			case RatioMode.Multiply:
				_output = m_effect.Amount * m_ratio;
				break;
			case RatioMode.Divide:
				_output = m_effect.Amount / m_ratio;
				break;
			default:
				throw new NotSupportedException();
		}

		// Operation.None leaves the output unchanged. For example, Amount 7 divided by a ratio of
		// 2 gives 3.5, which Floor turns into 3.
		switch ( m_operation ) {
			case Operation.Floor:
				_output = Mathf.Floor( _output );
				break;
		}

		return _output;
	}
}
