/*
 * Forwards heal values raised by ModifyHealIn on the target's Controller to the inherited Modify,
 * with no filtering.
 */
using UnityEngine;

public class CombatEffectModifierHealIn : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "Heal In";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyHealIn += ModifyHeal;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyHealIn -= ModifyHeal;
        }
    }

    /// <summary>
    /// The container, target and amount go through unchanged. Any change Modify makes is written
    /// into the caller's variable through ref.
    /// </summary>
    private void ModifyHeal( ICombatEffectContainer a_container, Targetable a_target, ref float a_heal )
    {
        Modify( a_container, a_target, ref a_heal );
    }
}
