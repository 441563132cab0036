/*
 * Looks up equipment stat data for the agent equipment card's id and the chosen stat type, then
 * stores the data's Count in a blackboard int.
 */
using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Equipment")]
[Name("Get Equipment Stat")]
public class GetEquipmentStatTask : ActionTaskCard
{
	#region Fields

	[SerializeField, HideInInspector]
	public EquipmentCard.EquipmentStatType m_equipmentStatType;

	[SerializeField, HideInInspector]
	public BBParameter<int> m_target = new BBParameter<int>();

	#endregion

	protected override void OnExecute()
	{
		var equipmentCard = Card as EquipmentCard;
		// Agents that are not equipment cards leave the target unchanged.
		if (equipmentCard != null)
		{
			var equipmentData = EquipmentStats.Instance.GetDataForCard(m_equipmentStatType, equipmentCard.CardData.Id);
			m_target.value = equipmentData.Count;
		}

		EndAction();
	}
}
