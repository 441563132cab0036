/*
 * Reports how many equipment cards of a blackboard-selected type the current player holds. The
 * type parameter can be restored from a JSON string after Unity deserialization.
 */
using static Equipment;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using UnityEngine;

public class TrialContextEquipmentCount : TrialContext, ISerializationCallbackReceiver
{
	[SerializeField] [HideInInspector] private string m_equipmentTypeString;

	[SerializeField] private BBParameter<EquipmentType> m_equipmentType = new BBParameter<EquipmentType>();

	public BBParameter<EquipmentType> EquipmentType
	{
		get { return m_equipmentType; }
		set { m_equipmentType = value; }
	}

	public int Count
	{
		get
		{
			int amount = 0;

			Player player = Player.Instance;

			// Without a player instance the count is zero.
			if (player != null)
			{
				foreach (EquipmentCard card in player.InventoryData.GetAllCardsOfType(m_equipmentType.value, false))
				{
					amount++;
				}
			}

			return amount;
		}
	}

	public void OnBeforeSerialize() { }

	public void OnAfterDeserialize()
	{
		// Skipped under runtime optimisations for positive instance IDs; otherwise a non-empty
		// string replaces the type parameter.
		if (JSONSerializer.RuntimeOptimisations && GetInstanceID() > 0)
		{
			return;
		}

		if (!string.IsNullOrEmpty(m_equipmentTypeString))
		{
			m_equipmentType = JSONSerializer.Deserialize<BBParameter<EquipmentType>>(m_equipmentTypeString);
		}
	}
}
