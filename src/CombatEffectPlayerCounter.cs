/*
 * When the target is non-null, Apply and Revert each look up the target's PlayerController.
 * Neither method then changes any state, on the player or on this object.
 */
using UnityEngine;


public class CombatEffectPlayerCounter : CombatEffect
{
    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var player = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (player != null)
            {
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var player = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (player != null)
            {
            }
        }
    }

    public override string ToString()
    {
        return "Enables the player's ability to counter {NOT USED}";
    }
}
