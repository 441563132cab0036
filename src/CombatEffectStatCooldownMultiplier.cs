/// <summary>
/// Points the stat effect at the target Controller's CooldownMultiplier; a target without a
/// Controller yields null and is skipped.
/// </summary>
public class CombatEffectStatCooldownMultiplier : CombatEffectStat {

	protected override string Name {
		get {
			return "Cooldown Multiplier";
		}
	}

	protected override ModifiableFloat Get( Targetable a_target ) {
		Controller _controller = a_target.GetComponent<Controller>();
		if ( _controller != null ) {
			return _controller.CooldownMultiplier;
		}
		return null;
	}

}
