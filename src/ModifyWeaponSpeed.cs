/*
 * Adds a blackboard integer to the weapon speed of the current card if it is weapon equipment,
 * otherwise does nothing, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Card")]
public class ModifyWeaponSpeed : ActionTaskCard
{
	[SerializeField, HideInInspector]
	public BBParameter<int> m_value = new BBParameter<int>();

	protected override void OnExecute()
	{
		EquipmentCard card = Card as EquipmentCard;
		if(card != null && card.EquipmentCategory == Equipment.EquipmentType.Weapon) {
			int value = m_value == null ? 0 : m_value.value;
			card.WeaponSpeed += value;
		}

		EndAction();
	}
}
