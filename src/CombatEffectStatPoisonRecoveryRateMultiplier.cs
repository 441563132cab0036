/// <summary>
/// Points the stat effect at PoisonRecoveryRateMultiplier on the target's PlayerController; a
/// target without a PlayerController yields null and is skipped.
/// </summary>
public class CombatEffectStatPoisonRecoveryRateMultiplier : CombatEffectStat {

	protected override string Name {
		get {
			return "Poion Recovery Rate Multiplier";
		}
	}

	protected override ModifiableFloat Get( Targetable a_target ) {
		PlayerController _controller = a_target.GetComponent<PlayerController>();
		if ( _controller != null ) {
			return _controller.PoisonRecoveryRateMultiplier;
		}
		return null;
	}

}
