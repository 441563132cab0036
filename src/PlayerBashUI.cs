// The combat HUD's radial of the shield's bash: full when it is ready, filling back up while it cools down.
public class PlayerBashUI : PlayerEquipmentCooldownUI
{
	public static PlayerBashUI Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		// Clear only if the instance still points here, so a newer instance is kept.
		if (Instance == this)
		{
			Instance = null;
		}
	}

	protected override EquipmentCard GetCard(Player a_player)
	{
		return a_player.InventoryData.Shield != null ? a_player.InventoryData.Shield.Card : null;
	}
}
