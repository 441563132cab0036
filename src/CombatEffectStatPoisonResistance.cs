/// <summary>
/// Points the stat effect at PoisonResistance on the target's PlayerController; a target without a
/// PlayerController yields null and is skipped.
/// </summary>
public class CombatEffectStatPoisonResistance : CombatEffectStat {

	protected override string Name {
		get {
			return "Poson Resistance";
		}
	}

	protected override ModifiableFloat Get( Targetable a_target ) {
		PlayerController _controller = a_target.GetComponent<PlayerController>();
		if ( _controller != null ) {
			return _controller.PoisonResistance;
		}
		return null;
	}

}
