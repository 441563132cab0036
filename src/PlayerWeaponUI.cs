// The combat HUD's radial of the weapon's ability: full when it is ready, filling back up while it cools down.
public class PlayerWeaponUI : PlayerEquipmentCooldownUI
{
	public static PlayerWeaponUI Instance { get; private set; }

	private void Awake()
	{
		// The last instance to wake is kept; OnDestroy clears it only while it is still this one.
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	protected override EquipmentCard GetCard(Player a_player)
	{
		return a_player.InventoryData.Weapon != null ? a_player.InventoryData.Weapon.Card : null;
	}
}
