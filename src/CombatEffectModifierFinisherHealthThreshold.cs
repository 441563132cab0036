/*
 * Hooks ModifyFinisherHealthThreshold on the target's Controller so that the inherited Modify can
 * adjust the finisher health threshold. A target with no Controller is left unsubscribed.
 */
using UnityEngine;

public class CombatEffectModifierFinisherHealthThreshold : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "Finisher Health Threshold";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyFinisherHealthThreshold += ModifyFinisherHealthThreshold;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyFinisherHealthThreshold -= ModifyFinisherHealthThreshold;
        }
    }

    /// <summary>
    /// The event supplies only the controller, so the Targetable is fetched from the controller's
    /// GameObject and passed along with the inherited Source. The result is written back through
    /// the ref parameter.
    /// </summary>
    private void ModifyFinisherHealthThreshold( Controller a_controller, ref float a_finisherHealthThreshold )
    {
        Targetable l_targetable = a_controller.GetComponent<Targetable>();

        Modify( l_targetable, Source, ref a_finisherHealthThreshold );
    }
}
