/*
 * Adjusts poison damage raised by ModifyPoisonDamage on the target's Controller. Nothing happens
 * for targets without a Controller.
 */
using UnityEngine;

public class CombatEffectModifierPoisonDamage : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "Poison Damage";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyPoisonDamage += ModifyPoisonDamage;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyPoisonDamage -= ModifyPoisonDamage;
        }
    }

    /// <summary>
    /// The controller's own Targetable and the inherited Source go to Modify, and the result lands
    /// in a_poisonDamage through ref.
    /// </summary>
    private void ModifyPoisonDamage( Controller a_controller, ref float a_poisonDamage )
    {
        Targetable l_targetable = a_controller.GetComponent<Targetable>();

        Modify( l_targetable, Source, ref a_poisonDamage );
    }
}
