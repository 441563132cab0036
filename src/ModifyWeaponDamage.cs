/*
 * Adds a blackboard integer to the weapon damage of the current card, only when it is weapon
 * equipment; the info line shows the agent and amount.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Card")]
[Name("Modify Weapon Damage (Int)")]
public class ModifyWeaponDamage : ActionTaskCard
{
	[SerializeField, HideInInspector]
	public BBParameter<int> m_value = new BBParameter<int>();

	protected override string info
	{
		get
		{
			return string.Format("Modify {0} Weapon Damage += {1}", agentInfo, m_value);
		}
	}

	protected override void OnExecute()
	{
		EquipmentCard card = Card as EquipmentCard;
		if(card != null && card.EquipmentCategory == Equipment.EquipmentType.Weapon) {
			// A null parameter adds zero.
			int value = m_value == null ? 0 : m_value.value;
			card.WeaponDamage += value;
		}

		EndAction();
	}
}
