/// <summary>
/// Points the stat effect at the target Controller's AttackDamage; a target without a Controller
/// yields null and is skipped.
/// </summary>
public class CombatEffectStatAttackDamage : CombatEffectStat {

	protected override string Name {
		get {
			return "Attack Damage";
		}
	}

	protected override ModifiableFloat Get( Targetable a_target ) {
		Controller _controller = a_target.GetComponent<Controller>();
		if ( _controller != null ) {
			return _controller.AttackDamage;
		}
		return null;
	}

}
