/*
 * Adds a blackboard integer to the defence value of the current card when it is armour, helm,
 * shield or ring equipment; any other card is left alone.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Card")]
public class ModifyDefenceValue : ActionTaskCard
{
	[SerializeField, HideInInspector]
	public BBParameter<int> m_value = new BBParameter<int>();

	protected override void OnExecute()
	{
		EquipmentCard card = Card as EquipmentCard;
		if(card != null) {
			if(card.EquipmentCategory == Equipment.EquipmentType.Armour ||
			   card.EquipmentCategory == Equipment.EquipmentType.Helm ||
			   card.EquipmentCategory == Equipment.EquipmentType.Shield ||
			   card.EquipmentCategory == Equipment.EquipmentType.Ring) {
				// A null parameter adds zero.
				int value = m_value == null ? 0 : m_value.value;
				card.DefenceValue += value;
			}
		}

		EndAction();
	}
}
