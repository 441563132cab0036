/// <summary>
/// Points the stat effect at the target Controller's StunMultiplier; a target without a Controller
/// yields null and is skipped.
/// </summary>
public class CombatEffectStatStunMultiplier : CombatEffectStat {

	protected override string Name {
		get {
			return "Stun Multiplier";
		}
	}

	protected override ModifiableFloat Get( Targetable a_target ) {
		Controller _controller = a_target.GetComponent<Controller>();
		if ( _controller != null ) {
			return _controller.StunMultiplier;
		}
		return null;
	}
}
