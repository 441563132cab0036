/// <summary>
/// Points the stat effect at PoisonRecoverDelayMultiplier on the target's PlayerController; a
/// target without a PlayerController yields null and is skipped.
/// </summary>
public class CombatEffectStatPoisonRecoverDelayMultiplier : CombatEffectStat {

	protected override string Name {
		get {
			return "Poison Recover Delay Multiplier";
		}
	}

	protected override ModifiableFloat Get( Targetable a_target ) {
		PlayerController _controller = a_target.GetComponent<PlayerController>();
		if ( _controller != null ) {
			return _controller.PoisonRecoverDelayMultiplier;
		}
		return null;
	}

}
