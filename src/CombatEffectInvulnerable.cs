/*
 * Raises the target Destroyable's Invulnerable count on Apply and lowers it on Revert, so several
 * effects stack as a counter and each Revert undoes one Apply; targets without a Destroyable are
 * ignored.
 */
using UnityEngine;


public class CombatEffectInvulnerable : CombatEffect
{
    protected override void Apply(ApplyContext a_context)
    {
        var target = a_context.Target.Targetable;
        if (target != null)
        {
            var destroyable = target.GetComponent<Destroyable>();
            if (destroyable != null)
            {
                ++destroyable.Invulnerable;
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        var target = a_context.Target.Targetable;
        if (target != null)
        {
            var destroyable = target.GetComponent<Destroyable>();
            if (destroyable != null)
            {
                --destroyable.Invulnerable;
            }
        }
    }

    public override string ToString()
    {
        return "Makes the target invulnerable";
    }
}
