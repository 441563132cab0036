/*
 * Fires this trigger when the PlayerController on the effect's target reports a reflection. Apply
 * adds OnReflected and Revert removes it, so non-player targets never fire it.
 */
using UnityEngine;

public class CombatEffectTriggerReflected : CombatEffectTrigger
{
    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            PlayerController component = a_context.Target.Targetable.GetComponent<PlayerController>();

            if (component != null)
            {
                component.OnReflected += OnReflected;
            }
        }
    }

    protected override void Revert(CombatEffect.RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            PlayerController component = a_context.Target.Targetable.GetComponent<PlayerController>();

            if (component != null)
            {
                component.OnReflected -= OnReflected;
            }
        }
    }

    private void OnReflected(ICombatEffectContainer a_container, Targetable a_target)
    {
        // Passes the reported container and target through, with the container's source transform
        // as the third argument.
        Trigger(a_container, a_target, a_container.Source.transform);
    }
}
