/// <summary>
/// Points the stat effect at SnareStruggleStrengthMultiplier on the target's PlayerController; a
/// target without a PlayerController yields null and is skipped.
/// </summary>
public class CombatEffectStatSnareStruggleStrengthMultiplier : CombatEffectStat {

	protected override string Name {
		get {
			return "Snare Struggle Strength Multiplier";
		}
	}

	protected override ModifiableFloat Get( Targetable a_target ) {
		PlayerController _controller = a_target.GetComponent<PlayerController>();
		if ( _controller != null ) {
			return _controller.SnareStruggleStrengthMultiplier;
		}
		return null;
	}

}
