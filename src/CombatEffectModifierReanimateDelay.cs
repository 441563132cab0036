/*
 * Adjusts the delay raised by ModifyReanimateDelay on the target's AIController. Subscribe and
 * Unsubscribe each perform their own component lookup.
 */
using UnityEngine;

public class CombatEffectModifierReanimateDelay : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "Reanimate Delay";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        AIController l_controller = a_target.GetComponent<AIController>();
        if( l_controller != null )
        {
            l_controller.ModifyReanimateDelay += ModifyReanimateDelay;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        AIController l_controller = a_target.GetComponent<AIController>();
        if( l_controller != null )
        {
            l_controller.ModifyReanimateDelay -= ModifyReanimateDelay;
        }
    }

    /// <summary>
    /// Passes the container, target and delay straight to Modify. The new delay is written back
    /// through the ref parameter.
    /// </summary>
    private void ModifyReanimateDelay( ICombatEffectContainer a_container, Targetable a_target, ref float a_delay )
    {
        Modify( a_container, a_target, ref a_delay );
    }
}
