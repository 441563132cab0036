/*
 * Fires this trigger when the Controller on the effect's target reports a kill. Apply subscribes
 * OnKilled and Revert removes it.
 */
using UnityEngine;

public class CombatEffectTriggerKilled : CombatEffectTrigger
{
    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller component = a_context.Target.Targetable.GetComponent<Controller>();

            if (component != null)
            {
                component.OnKilled += OnKilled;
            }
        }
    }

    protected override void Revert(CombatEffect.RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller component = a_context.Target.Targetable.GetComponent<Controller>();

            if (component != null)
            {
                component.OnKilled -= OnKilled;
            }
        }
    }

    private void OnKilled(ICombatEffectContainer a_container, Destroyable a_destroyable)
    {
        // The Trigger target is the Targetable found on the reported Destroyable rather than the
        // observed target, and it is null when that object has none.
        Targetable target = a_destroyable.GetComponent<Targetable>();
        Trigger(a_container, target, a_container.Source.transform);
    }
}
