/*
 * Raises the target Controller's IgnoreHits count on Apply and lowers it on Revert, so overlapping
 * effects stack as a counter; a target without a Controller is left unchanged either way.
 */
using UnityEngine;


public class CombatEffectIgnoreHits : CombatEffect
{
    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null)
            {
                ++controller.IgnoreHits;
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null) {
                --controller.IgnoreHits;
            }
        }
    }

    public override string ToString()
    {
        return "The target ignores hits";
    }
}
