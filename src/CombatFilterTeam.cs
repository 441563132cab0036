 /*
  * Passes when the target's Team shares any bit with m_teams; a null target fails.
  */
 using UnityEngine;

public class CombatFilterTeam : CombatFilter {
    [SerializeField]
    [HideInInspector]
    private TeamType        m_teams     = TeamType.NONE;
	
	public TeamType Teams {
		get { return m_teams; }
		set { m_teams = value; }
	}
	
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		if ( a_targetable == null ) {
			return false;
		}

        return ( a_targetable.Team & m_teams ) != 0;
    }
}
