/*
 * Fires this trigger when the Destroyable on the effect's target is destroyed. Apply subscribes
 * OnDestroyed and Revert removes it; a target with no Destroyable gets no listener.
 */
using UnityEngine;

public class CombatEffectTriggerDestroyed : CombatEffectTrigger
{
    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Destroyable component = a_context.Target.Targetable.GetComponent<Destroyable>();

            if (component != null)
            {
                component.OnDestroyed += OnDestroyed;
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
                component.OnDestroyed -= OnDestroyed;
            }
        }
    }

    private void OnDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        // A destruction reported without a container is ignored, because the container supplies
        // both the Trigger context and the source transform.
        if (a_container != null)
        {
            Targetable target = a_destroyable.GetComponent<Targetable>();
            Trigger(a_container, target, a_container.Source.transform);
        }
    }
}
