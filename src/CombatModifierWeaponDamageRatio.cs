/*
 * Returns the equipped weapon card's current damage divided by its default damage, clamped to
 * m_min..m_max. For example, 15 over 10 gives 1.5, which the default m_max clamps to 1.
 */
using UnityEngine;

public class CombatModifierWeaponDamageRatio : CombatModifier {

	[SerializeField] private float m_min = 0;
	[SerializeField] private float m_max = 1f;

	protected override float GetValue( Targetable a_targetable ) {
		EquipmentCard _card = Player.Instance.InventoryData.Weapon.Card;
		float _numerator = _card.WeaponDamage;
		float _denominator = _card.DefaultWeaponDamage;
		float _value = _numerator / _denominator;
		return Mathf.Clamp( _value, m_min, m_max );
	}

}
