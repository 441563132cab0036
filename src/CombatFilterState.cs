 /*
  * Passes when the target is in any state selected in m_states, read from its Destroyable for Dead
  * and its Controller for the rest; both components must exist or it fails.
  */
 using System;
using UnityEngine;

public class CombatFilterState : CombatFilter {
	[Flags]
	public enum State {
		Dead   = 1 << 0,
		Stunned  = 1 << 1,
		Prone  = 1 << 2,
		Frozen = 1 << 3,
	}
	
    [SerializeField]
    [HideInInspector]
    private State       m_states    = 0;
	
	public State States {
		get { return m_states; }
		set { m_states = value; }
	}
	
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		if ( a_targetable == null ) {
			return false;
		}
		
		Controller controller = a_targetable.GetComponent<Controller>();
		if ( controller == null ) {
			return false;
		}
		
		Destroyable destroyable = a_targetable.GetComponent<Destroyable>();
		if ( destroyable == null ) {
			return false;
		}
	
		// Bits are ORed, so with Stunned and Prone selected a prone, unstunned target passes; an
		// empty mask always leaves value false.
		bool value = false;
        if ( ( m_states & State.Dead ) != 0 ) {
			value |= destroyable.IsDead;
		}
        if ( ( m_states & State.Stunned ) != 0 ) {
			value |= controller.IsStunned( 0.0f );
		}
        if ( ( m_states & State.Prone ) != 0 ) {
			value |= controller.IsProne( 0.0f );
		}
        if ( ( m_states & State.Frozen ) != 0 ) {
			value |= controller.IsFrozen( 0.0f );
		}
		
		return value;
	}
}
