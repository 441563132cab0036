/*
 * Counts active instances in a static counter shared by all targets: Apply adds one and Revert
 * removes one.
 */
using UnityEngine;


public class CombatEffectKallasFight : CombatEffect
{
    public static int KallasFight;

    protected override void Apply(ApplyContext a_context)
    {
        ++KallasFight;
    }

    protected override void Revert(RevertContext a_context)
    {
        --KallasFight;
    }

    public override string ToString()
    {
        return "Sets combat to 'Kallas Fight' mode";
    }
}
