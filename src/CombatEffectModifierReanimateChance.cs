/*
 * Adjusts the chance raised by ModifyReanimateChance on the target's AIController. Targets without
 * an AIController are never subscribed.
 */
using UnityEngine;

public class CombatEffectModifierReanimateChance : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "Reanimate Chance";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        AIController l_controller = a_target.GetComponent<AIController>();
        if( l_controller != null )
        {
            l_controller.ModifyReanimateChance += ModifyReanimateChance;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        AIController l_controller = a_target.GetComponent<AIController>();
        if( l_controller != null )
        {
            l_controller.ModifyReanimateChance -= ModifyReanimateChance;
        }
    }

    /// <summary>
    /// Forwards the container, target and chance to the inherited Modify. The updated chance
    /// returns to the caller through ref.
    /// </summary>
    private void ModifyReanimateChance( ICombatEffectContainer a_container, Targetable a_target, ref float a_chance )
    {
        Modify( a_container, a_target, ref a_chance );
    }
}
