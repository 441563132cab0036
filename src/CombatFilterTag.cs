/*
 * Passes unless the target's controller has tag m_name set within the last m_time seconds; a
 * missing target or controller passes.
 */
using UnityEngine;

public class CombatFilterTag : CombatFilter { 
    [SerializeField]
	private string          m_name = null;
    [SerializeField]
    private float           m_time = 1.0f;
    
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		if ( a_targetable != null ) {
			Controller controller = a_targetable.GetComponent<Controller>();
			if ( controller != null ) {
                float? tag = controller.GetTagTime( m_name );
                // A tag at 10.0 with m_time 1.0 fails until Time.time passes 11.0.
                return !tag.HasValue || Time.time - tag.Value > m_time;
			}
		}

		return true;
	}
}
