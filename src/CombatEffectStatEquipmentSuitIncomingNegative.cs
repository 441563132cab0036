/// <summary>
/// Points the stat effect at EquipmentSuitIncomingNegative on the target's PlayerController; a
/// target without a PlayerController yields null and is skipped.
/// </summary>
public class CombatEffectStatEquipmentSuitIncomingNegative : CombatEffectStat {

	protected override string Name {
		get {
			return "Equipment Suit Incoming Negative";
		}
	}

	protected override ModifiableFloat Get( Targetable a_target ) {
		PlayerController _controller = a_target.GetComponent<PlayerController>();
		if ( _controller != null ) {
			return _controller.EquipmentSuitIncomingNegative;
		}
		return null;
	}

}
