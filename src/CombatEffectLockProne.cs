/*
 * Marks the target Controller's current prone state as locked while keeping its time and duration;
 * a target that is not prone is left alone, because Prone is null then.
 */
using UnityEngine;


public class CombatEffectLockProne : CombatEffect
{
    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null)
            {
                if (controller.Prone!=null)
                    controller.Prone = new Disabled { Time = controller.Prone.Value.Time, Duration = controller.Prone.Value.Duration, Locked=true }; 
            }
        }
    }
    public override string ToString()
    {
        return "Locks the target into prone state";
    }
}
