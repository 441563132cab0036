/*
 * Adjusts the threshold raised by ModifyUnArmoredFlurryThreshold on the target's Controller. It
 * hooks a separate event from the plain flurry-threshold modifier.
 */
using UnityEngine;

public class CombatEffectModifierUnArmoredFlurryThreshold : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "UnArmored Flurry Threshold";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyUnArmoredFlurryThreshold += ModifyFlurryThreshold;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyUnArmoredFlurryThreshold -= ModifyFlurryThreshold;
        }
    }

    /// <summary>
    /// The Targetable on the controller's GameObject is sent with the inherited Source. The
    /// threshold is changed in place through ref.
    /// </summary>
    private void ModifyFlurryThreshold( Controller a_controller, Targetable a_target, ref float a_threshold )
    {
        Targetable l_targetable = a_controller.GetComponent<Targetable>();

        Modify( l_targetable, Source, ref a_threshold );
    }
}
