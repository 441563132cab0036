/*
 * Passes when the container's Stage shares any bit with m_stages; a null container or zero mask
 * fails.
 */
using UnityEngine;

public class CombatFilterStage : CombatFilter {
    [SerializeField]
    [HideInInspector]
	private CombatStage     m_stages  = 0;
	
	public CombatStage Stages {
		get { return m_stages; }
		set { m_stages = value; }
	}
	
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
        return a_container != null && ( a_container.Stage & m_stages ) != 0;
    }
}
