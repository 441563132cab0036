/// <summary>
/// On Start, takes its tiered combat effects from the player's equipped armour's bash effects, and
/// leaves them unset if any link from player to armour is null.
/// </summary>
public class BashTieredCombatEffectsModifier : TieredCombatEffectsModifier {

	protected override void Start() {
		Player _player = Player.Instance;
		if ( _player != null && _player.PlayerController != null && _player.PlayerController.Inventory != null && _player.PlayerController.Inventory.Armour != null ) {
			m_tieredCombatEffects = _player.PlayerController.Inventory.Armour.TieredBashEffects;
		}
	}

}
