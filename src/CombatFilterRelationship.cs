 /*
  * Passes when the container source's relationship to the target shares a bit with
  * m_relationships; a null target fails, and a zero mask never passes.
  */
 using UnityEngine;

public class CombatFilterRelationship : CombatFilter {
    [SerializeField]
    [HideInInspector]
    private RelationshipType       m_relationships  = 0;
	
	public RelationshipType Relationships {
		get { return m_relationships; }
		set { m_relationships = value; }
	}
	
	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
		if ( a_targetable == null ) {
			return false;
		}

        RelationshipType relationship = a_container.Source.GetRelationship( a_targetable );
        return ( relationship & m_relationships ) != 0;
	}
}
