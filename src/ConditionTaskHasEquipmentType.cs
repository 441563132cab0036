/*
 * Passes when the player has an item in each equipment slot type selected in m_equipmentType. When
 * m_checkArmourCategory is set, the equipped armour must also be of m_armourCategory. Slots are
 * checked in a fixed order, and the first empty selected slot returns false. Selecting Gloves
 * throws NotSupportedException once all earlier selected slots have passed.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name( "Has Equipment of Type" )]
public class ConditionTaskHasEquipmentType : ConditionTask
{
	#region Variables

	/// <summary>
	/// A filter on types/slots of equipment that need to be checked
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public Equipment.EquipmentType m_equipmentType;

	/// <summary>
	/// If the category of the armour should be checked
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public bool m_checkArmourCategory;

	/// <summary>
	/// Category of armour that should be used
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public ArmourCategory m_armourCategory;

	#endregion // Variables

	#region Properties

	protected override string info
	{
		get
		{
			// The text lists each selected type and adds the armour category in brackets after
			// Armour when that check is on.
			string description = " has the equipment of type: ";
			foreach ( Equipment.EquipmentType type in Enum.GetValues( typeof( Equipment.EquipmentType ) ) )
			{
				if ( ( type & m_equipmentType ) != 0 )
				{
					string tag = type.ToString();
					if ( type == Equipment.EquipmentType.Armour && m_checkArmourCategory )
					{
						tag += " (" + m_armourCategory + ")";
					}

					description += tag + ", ";
				}
			}

			// TrimEnd removes the final ", " separator; with no type selected, the text ends at
			// the colon.
			return description.TrimEnd( ',', ' ' );
		}
	}

	#endregion // Properties

	#region Methods

	protected override bool OnCheck()
	{
		// inventory information
		Inventory.Data inventoryData = Player.Instance.InventoryData;

		if ( ( m_equipmentType & Equipment.EquipmentType.Weapon ) != 0 && inventoryData.Weapon == null )
		{
			return false;
		}
		if ( ( m_equipmentType & Equipment.EquipmentType.Shield ) != 0 && inventoryData.Shield == null )
		{
			return false;
		}
		if ( ( m_equipmentType & Equipment.EquipmentType.Armour ) != 0 )
		{
			if ( inventoryData.Armour == null )
			{
				return false;
			}

			// The category is read from the equipped armour's Prefab and compared only when
			// m_checkArmourCategory is set.
			if ( m_checkArmourCategory && inventoryData.Armour.Prefab.Category != m_armourCategory )
			{
				return false;
			}
		}
		if ( ( m_equipmentType & Equipment.EquipmentType.Helm ) != 0 && inventoryData.Helm == null )
		{
			return false;
		}
		if ( ( m_equipmentType & Equipment.EquipmentType.Gloves ) != 0 )
		{
			throw new NotSupportedException();
		}
		if ( ( m_equipmentType & Equipment.EquipmentType.Artifact ) != 0 && inventoryData.Artifact == null )
		{
			return false;
		}

		// Rings pass as soon as the list has any entry; no property of the rings themselves is
		// checked.
		if ( ( m_equipmentType & Equipment.EquipmentType.Ring ) != 0 )
		{
			if ( inventoryData.Rings == null || inventoryData.Rings.Count == 0 )
			{
				return false;
			}
		}

		// Reached when no selected slot was empty, including when m_equipmentType selects nothing.
		return true;
	}

	#endregion // Methods
}
