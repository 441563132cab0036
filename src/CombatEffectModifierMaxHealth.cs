/*
 * Adjusts maximum health by hooking ModifyMaxHealth on the target's Destroyable rather than on a
 * Controller. Targets without a Destroyable are skipped.
 */
using UnityEngine;

public class CombatEffectModifierMaxHealth : CombatEffectModifier
{
    protected override string Name
    {
        get
        {
            return "Max Health";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        Destroyable l_destroyable = a_target.GetComponent<Destroyable>();
        if( l_destroyable != null )
        {
            l_destroyable.ModifyMaxHealth += ModifyMaxHealth;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        Destroyable l_destroyable = a_target.GetComponent<Destroyable>();
        if( l_destroyable != null )
        {
            l_destroyable.ModifyMaxHealth -= ModifyMaxHealth;
        }
    }

    /// <summary>
    /// The event passes the Destroyable, so its own Targetable is looked up and sent to Modify with
    /// the inherited Source.
    /// </summary>
    private void ModifyMaxHealth( Destroyable a_destroyable, ref float a_maxHealth )
    {
        Targetable l_targetable = a_destroyable.GetComponent<Targetable>();

        Modify( l_targetable, Source, ref a_maxHealth );
    }
}
