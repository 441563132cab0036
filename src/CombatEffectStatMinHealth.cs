/// <summary>
/// Points the stat effect at the target Destroyable's MinHealth; a target without a Destroyable
/// yields null and is skipped.
/// </summary>
public class CombatEffectStatMinHealth : CombatEffectStat {

	protected override string Name {
		get {
			return "Minimum Health";
		}
	}

	protected override ModifiableFloat Get( Targetable a_target ) {
		Destroyable _destroyable = a_target.GetComponent<Destroyable>();
		if ( _destroyable != null ) {
			return _destroyable.MinHealth;
		}
		return null;
	}

}
