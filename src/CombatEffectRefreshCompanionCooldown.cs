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
        Destroyable component = target.GetComponent<Destroyable>();
        if (!(component != null))
        {
            return;
        }
        Actor component2 = target.GetComponent<Actor>();
        if (!(component2 != null))
        {
            return;
        }
        ActionCompanionPlayerInteraction runningAction = component2.GetRunningAction<ActionCompanionPlayerInteraction>();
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
