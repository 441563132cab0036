/*
 * Refreshes the cooldown of an ActionCompanionPlayerInteraction running on the target. It returns
 * silently when the target, its Destroyable, its Actor or the running action is missing; the
 * Destroyable is only checked for presence.
 */
using UnityEngine;

public class CombatEffectRefreshCompanionCooldown : CombatEffect
{
    protected override void Apply(ApplyContext a_context)
    {
        Targetable target = a_context.Target.Targetable;
        if (!(target != null))
        {
            return;
        }
        Destroyable destroyable = target.GetComponent<Destroyable>();
        if (!(destroyable != null))
        {
            return;
        }
        Actor actor = target.GetComponent<Actor>();
        if (!(actor != null))
        {
            return;
        }
        ActionCompanionPlayerInteraction runningAction = actor.GetRunningAction<ActionCompanionPlayerInteraction>();
        if (runningAction != null)
        {
            runningAction.RefreshCooldown();
        }
    }

    public override string ToString()
    {
        return "Refreshes companion cooldown";
    }
}
