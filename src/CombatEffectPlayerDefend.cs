/*
 * Raises the player's Combat.Defend count on Apply and lowers it on Revert, so several instances
 * stack and each Revert undoes one Apply; targets without a PlayerController are ignored.
 */
using UnityEngine;


public class CombatEffectPlayerDefend : CombatEffect
{
    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var player = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (player != null)
            {
                ++player.Combat.Defend;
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
                --player.Combat.Defend;
            }
        }
    }

    public override string ToString()
    {
        return "Enables the player's ability to defend";
    }
}
