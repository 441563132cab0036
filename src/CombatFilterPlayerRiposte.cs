 /// <summary>
 /// Passes only when the container is the PlayerCombatAttack currently set as the player's riposte
 /// attack.
 /// </summary>
 public class CombatFilterPlayerRiposte : CombatFilter {
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		PlayerCombatAttack attack = a_container as PlayerCombatAttack;
		return attack != null && attack == PlayerController.Instance.RiposteAttack;
	}
}
