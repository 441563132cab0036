/*
 * Adjusts projectile speed through the ModifyProjectileSpeed event on the target's Controller.
 * Subscription is skipped when no Controller is present.
 */
using UnityEngine;

public class CombatEffectModifierProjectileSpeed : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "Projectile Speed";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyProjectileSpeed += ModifyProjectileSpeed;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyProjectileSpeed -= ModifyProjectileSpeed;
        }
    }

    /// <summary>
    /// Looks up the Targetable beside the controller and passes it with Source. The speed changes
    /// in place because the parameter is passed by ref.
    /// </summary>
    private void ModifyProjectileSpeed( Controller a_controller, ref float a_projectileSpeed )
    {
        Targetable l_targetable = a_controller.GetComponent<Targetable>();

        Modify( l_targetable, Source, ref a_projectileSpeed );
    }
}
