/*
 * Raises the player's Combat.Finisher count on Apply and lowers it on Revert, so several instances
 * stack and each Revert undoes one Apply; targets without a PlayerController are ignored.
 */
using UnityEngine;


public class CombatEffectPlayerFinisher : CombatEffect
{
    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var player = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (player != null)
            {
                ++player.Combat.Finisher;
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
                --player.Combat.Finisher;
            }
        }
    }

    public override string ToString()
    {
        return "Enables the player's ability to attack prone targets";
    }
}
