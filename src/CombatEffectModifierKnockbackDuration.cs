/*
 * Adjusts knockback duration through the ModifyKnockbackDuration event on the target's Controller.
 * Subscribe and Unsubscribe must be given the same target.
 */
using UnityEngine;

public class CombatEffectModifierKnockbackDuration : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "Knockback Duration";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyKnockbackDuration += ModifyKnockbackDuration;
        }
    }

    /// <summary>
    /// The Controller is looked up again instead of being kept, so removal only happens if the
    /// target still has that component.
    /// </summary>
    protected override void Unsubscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyKnockbackDuration -= ModifyKnockbackDuration;
        }
    }

    /// <summary>
    /// Resolves the Targetable from the controller and passes it with Source, writing the duration
    /// back through ref.
    /// </summary>
    private void ModifyKnockbackDuration( Controller a_controller, ref float a_knockbackDuration )
    {
        Targetable l_targetable = a_controller.GetComponent<Targetable>();

        Modify( l_targetable, Source, ref a_knockbackDuration );
    }
}
