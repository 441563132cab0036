/*
 * Adds a blackboard float to the weapon damage of the current card when it is weapon equipment;
 * other cards are left unchanged.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Card")]
[Name("Modify Weapon Damage (Float)")]
public class ModifyWeaponDamageFloatTask : ActionTaskCard
{
	[SerializeField, HideInInspector]
	public BBParameter<float> m_value = new BBParameter<float>();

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
			// A null parameter counts as 0, so the damage stays as it was.
			float value = m_value == null ? 0f : m_value.value;
			card.WeaponDamage += value;
		}

		EndAction();
	}
}
