/*
 * Takes an equipment card out of the player's inventory, either by unreserving it or by
 * unequipping it depending on its current state. The task ends from the callback.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Unequip/Unreserve Equipment")]
public class UnequipEquipmentTask : ActionTaskCard
{
	public UnequipEquipmentTask()
	{
	}

	protected override string info
	{
		get
		{
			return "Unequip " + this.agentInfo + " (Equipment Card)";
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		EquipmentCard equipmentCard = base.Card as EquipmentCard;
		if (equipmentCard == null)
		{
			base.EndAction();
			return;
		}
		Inventory.Data inventoryData = Player.Instance.InventoryData;
		// Reserved is checked first, so a card that is reserved is unreserved rather than
		// unequipped. A card in neither state ends the task at once through the same OnUnequip.
		if (Inventory.IsReserved(inventoryData, equipmentCard))
		{
			PlayerEquipment.Unreserve(equipmentCard, new Action<Card, CardContainer>(this.OnUnequip));
		}
		else if (Inventory.IsEquipped(inventoryData, equipmentCard))
		{
			PlayerEquipment.Unequip(equipmentCard, true, new Action<Card, CardContainer>(this.OnUnequip), 0.5f);
		}
		else
		{
			this.OnUnequip(null, null);
		}
	}

	private void OnUnequip(Card a_card, CardContainer a_container)
	{
		base.EndAction();
	}
}
