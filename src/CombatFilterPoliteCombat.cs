/*
 * Passes when the target AI's PoliteCombat flag equals m_isPolite; a missing target or
 * AIController counts as not polite.
 */
using UnityEngine;

 public class CombatFilterPoliteCombat : CombatFilter {
	[SerializeField]
	private bool m_isPolite = true;

	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		AIController controller = a_targetable != null ? a_targetable.GetComponent<AIController>() : null;
		if ( controller == null ) {
			return !m_isPolite;
		}

		return controller.PoliteCombat == m_isPolite;
	}
}
