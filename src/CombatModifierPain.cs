/*
 * Returns the player's calculated attack damage scaled by combat tier: half at tier 0, equal at
 * tier 1, double at tier 2. Any other tier throws.
 */
using System;
using UnityEngine;

public class CombatModifierPain : CombatModifier {

	protected override float GetValue( Targetable a_targetable ) {
		float _ratio;
		switch ( PlayerController.Instance.Combat.CurrentTier ) {
			case 0:
				_ratio = 0.5f;
				break;
			case 1:
			_ratio = 1f;
			break;
		case 2:
			_ratio = 2f;
			break;
		default:
			throw new NotSupportedException();
		}

		return _ratio * PlayerController.Instance.CalculateAttackDamage();
	}

}
