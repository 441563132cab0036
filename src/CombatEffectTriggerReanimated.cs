/*
 * Fires this trigger when the Destroyable on the effect's target is reanimated. Apply subscribes
 * OnReanimated and Revert removes it.
 */
using UnityEngine;

public class CombatEffectTriggerReanimated : CombatEffectTrigger
{
    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Destroyable component = a_context.Target.Targetable.GetComponent<Destroyable>();

            if (component != null)
            {
                component.OnReanimated += OnReanimated;
            }
        }
    }

    protected override void Revert(CombatEffect.RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Destroyable component = a_context.Target.Targetable.GetComponent<Destroyable>();

            if (component != null)
            {
                component.OnReanimated -= OnReanimated;
            }
        }
    }

    private void OnReanimated(Destroyable a_destroyable)
    {
        Targetable target = a_destroyable.GetComponent<Targetable>();
        // The reanimation event carries no container, so Trigger receives null together with the
        // reanimated object's Targetable and transform.
        Trigger(null, target, a_destroyable.transform);
    }
}
