/*
 * Fires this trigger when the Controller on the effect's target reports a miss. Apply subscribes
 * OnMiss and Revert removes it.
 */
using UnityEngine;

public class CombatEffectTriggerMiss : CombatEffectTrigger
{
    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller component = a_context.Target.Targetable.GetComponent<Controller>();

            if (component != null)
            {
                component.OnMiss += OnMiss;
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
                component.OnMiss -= OnMiss;
            }
        }
    }

    private void OnMiss(Miss a_miss)
    {
        // No struck target is passed here. The container's Source serves as the Trigger target,
        // and its transform is the third argument.
        Trigger(a_miss.Effect.Container, a_miss.Effect.Container.Source, a_miss.Effect.Container.Source.transform);
    }
}
