/*
 * Adjusts stun duration through ModifyStunDurationOut on the target's Controller, handing each
 * call to the inherited Modify without filters.
 */
using UnityEngine;

public class CombatEffectModifierStunDurationOut : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "Stun Duration Out";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyStunDurationOut += ModifyStunDuration;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyStunDurationOut -= ModifyStunDuration;
        }
    }

    /// <summary>
    /// Forwards the arguments as given. The duration is updated in place because it is passed by
    /// ref.
    /// </summary>
    private void ModifyStunDuration( ICombatEffectContainer a_container, Targetable a_target, ref float a_duration )
    {
        Modify( a_container, a_target, ref a_duration );
    }
}
