/*
 * Forwards values from the ModifyProtectionDamageOut event on the target's Controller to the
 * inherited Modify, with no damage-type or blocked filters.
 */
using UnityEngine;

public class CombatEffectModifierProtectionDamageOut : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "Damage Out";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyProtectionDamageOut += ModifyDamage;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyProtectionDamageOut -= ModifyDamage;
        }
    }

    /// <summary>
    /// The container, target and damage are passed through untouched. The ref parameter carries the
    /// modified amount back to the event's caller.
    /// </summary>
    private void ModifyDamage( ICombatEffectContainer a_container, Targetable a_target, ref float a_damage )
    {
        Modify( a_container, a_target, ref a_damage );
    }
}
