/*
 * Compares the target Controller's RandomRoll against m_ratio with the operator chosen in
 * m_checkType; with no target or Controller it fails.
 */
using System;
using UnityEngine;

public class CombatFilterRandom : CombatFilter { 
	public enum CheckType {
		Equal,
		LessThan,
		LessThanEqual,
		GreaterThan,
		GreaterThanEqual,
	}
	
    [SerializeField]
    private CheckType       m_checkType = CheckType.Equal;
    [SerializeField]
    private float           m_ratio     = 0.0f;
	
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		if ( a_targetable == null ) {
			return false;
		}
		
		Controller controller = a_targetable.GetComponent<Controller>();
		if ( controller == null ) {
			return false;
		}
		
		float roll = controller.RandomRoll;

		switch ( m_checkType ) {
		case CheckType.Equal:
			// Exact float equality, so only a roll of exactly m_ratio passes.
			return roll == m_ratio;
		case CheckType.LessThan:
            // For example, roll 0.3 with ratio 0.5 passes here and fails GreaterThan.
            return roll < m_ratio;
		case CheckType.LessThanEqual:
            return roll <= m_ratio;
		case CheckType.GreaterThan:
            return roll > m_ratio;
		case CheckType.GreaterThanEqual:
            return roll >= m_ratio;
        // Only reached for values outside the enum.
        default:
            throw new NotImplementedException();
		}
	}
}
