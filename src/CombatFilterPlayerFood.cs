/*
 * Passes when the player's food is at least m_food, ignoring container and target.
 */
using UnityEngine;

public class CombatFilterPlayerFood : CombatFilter { 
    [SerializeField]
    private int m_food = 0;
	
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		return Player.Instance.Food.Get() >= m_food;
	}
}
