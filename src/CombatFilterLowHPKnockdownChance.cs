using UnityEngine;

/// <summary>
/// Filters will check if an AI has an additional chance to be knocked down
/// based on previous modifiers to the percentage.
/// </summary>
public class CombatFilterLowHPKnockdownChance : CombatFilter {
    [SerializeField]
    private float           m_chance    = 0.1f;
    
    protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
        if ( a_targetable == null ) {
            return false;
        }
        
        AIController controller = a_targetable.GetComponent<AIController>();
        if ( controller == null ) {
            return false;
        }
	
        float roll = controller.RandomRoll;
        float chance = m_chance;
        // The controller's hook may adjust the chance by ref before the roll check. Example: a
        // roll of 0.08 against the default 0.1 passes, and 0.15 fails.
        if ( controller.ModifyLowHPKnockdownChance != null ) {
            controller.ModifyLowHPKnockdownChance( a_container , a_targetable , ref chance );
        }
		
        return roll <= chance; 
    }
}
