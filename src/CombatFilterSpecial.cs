 /// <summary>
 /// Passes only for a target with an AI whose spawner exists and has a SpecialRef set.
 /// </summary>
 public class CombatFilterSpecial : CombatFilter {
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		if ( a_targetable == null ) {
			return false;
		}

		AI ai = a_targetable.GetComponent<AI>();
		if ( ai == null ) {
			return false;
		}
		
		return ai.Spawner != null && ai.Spawner.SpecialRef != null;
	}
}
