/*
 * ActionProne that makes the actor targetable while prone and untargetable again once completion
 * starts.
 */
using UnityEngine;

public class ActionProneGnome : ActionProne
{
    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        Targetable.IgnoreTargeting = false;
        return true;
    }

    public override void Complete()
    {
        // OnCompleting already did this when completion went through the completing phase;
        // otherwise it is done here.
        if (!IsCompleting)
        {
            Targetable.IgnoreTargeting = true;
        }

        base.Complete();
    }

    protected override void OnCompleting()
    {
        base.OnCompleting();

        Targetable.IgnoreTargeting = true;
    }
}
