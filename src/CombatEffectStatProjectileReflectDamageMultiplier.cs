/// <summary>
/// Points the stat effect at ProjectileReflectDamageMultiplier on the target's PlayerController; a
/// target without a PlayerController yields null and is skipped.
/// </summary>
public class CombatEffectStatProjectileReflectDamageMultiplier : CombatEffectStat {

	protected override string Name {
		get {
			return "Projectile Reflect Damage Multiplier";
		}
	}

	protected override ModifiableFloat Get( Targetable a_target ) {
		PlayerController _controller = a_target.GetComponent<PlayerController>();
		if ( _controller != null ) {
			return _controller.ProjectileReflectDamageMultiplier;
		}
		return null;
	}

}
