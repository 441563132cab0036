/*
 * Adjusts movement speed through the ModifyMoveSpeed event on the target's Controller. Each call
 * is forwarded to the inherited Modify.
 */
using UnityEngine;

public class CombatEffectModifierMoveSpeed : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "Move Speed";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyMoveSpeed += ModifyMoveSpeed;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyMoveSpeed -= ModifyMoveSpeed;
        }
    }

    /// <summary>
    /// The Targetable on the controller's GameObject is paired with Source, and the speed is
    /// updated in place through ref.
    /// </summary>
    private void ModifyMoveSpeed( Controller a_controller, ref float a_moveSpeed )
    {
        Targetable l_targetable = a_controller.GetComponent<Targetable>();

        Modify( l_targetable, Source, ref a_moveSpeed );
    }
}
