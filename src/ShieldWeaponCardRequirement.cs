/// <summary>
/// Passes whenever the player's inventory data allows a shield to be equipped, whatever card is
/// passed.
/// </summary>
public class ShieldWeaponCardRequirement : CardRequirement
{
	public override bool Check(Card a_card)
	{
		return Inventory.CanEquipShield(Player.Instance.InventoryData);
	}
}
