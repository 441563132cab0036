 /// <summary>
 /// Passes only for an ActionMeleeInteractiveComboAI whose every attack was countered (AttackCount
 /// equals CounteredCount) and whose source has a Controller flagged CreatureType.Norse; anything
 /// else fails.
 /// </summary>
 public class CombatFilterKubaraksGaze : CombatFilter {
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		ActionMeleeInteractiveComboAI combo = a_container as ActionMeleeInteractiveComboAI;
		if ( combo != null ) {
			if ( combo.AttackCount != combo.CounteredCount ) {
				return false;
			}
			
			Targetable target = a_container.Source;
			if ( target == null ) {
				return false;
			}
			
			Controller controller = target.GetComponent<Controller>();
			if ( controller == null ) {
				return false;
			}
			
			return ( controller.CreatureType & CreatureType.Norse ) != 0;
		}
		return false;
	}
}
