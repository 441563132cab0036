/*
 * Adjusts the value raised by ModifyHitByCountHitValue. Only a PlayerController is looked up, so
 * targets without one are never subscribed and keep their value.
 */
using UnityEngine;

public class CombatEffectModifierHitByCountHitValue : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "Hit By Count Hit value";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        PlayerController l_controller = a_target.GetComponent<PlayerController>();
        if( l_controller != null )
        {
            l_controller.ModifyHitByCountHitValue += ModifyHitByCountHitValue;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        PlayerController l_controller = a_target.GetComponent<PlayerController>();
        if( l_controller != null )
        {
            l_controller.ModifyHitByCountHitValue -= ModifyHitByCountHitValue;
        }
    }

    /// <summary>
    /// The Targetable is read from the controller's GameObject and handed to Modify together with
    /// the inherited Source. The hit value is updated in place through ref.
    /// </summary>
    private void ModifyHitByCountHitValue( Controller a_controller, Handedness a_handedness, ref float a_hitValue )
    {
        Targetable l_targetable = a_controller.GetComponent<Targetable>();

        Modify( l_targetable, Source, ref a_hitValue );
    }
}
