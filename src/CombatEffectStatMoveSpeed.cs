/// <summary>
/// Points the stat effect at the target Controller's MoveSpeed; a target without a Controller
/// yields null and is skipped.
/// </summary>
public class CombatEffectStatMoveSpeed : CombatEffectStat {

	protected override string Name {
		get {
			return "Move Speed";
		}
	}

	protected override ModifiableFloat Get( Targetable a_target ) {
		Controller _controller = a_target.GetComponent<Controller>();
		if ( _controller != null ) {
			return _controller.MoveSpeed;
		}
		return null;
	}

}
