/*
 * Fires this trigger when the Protection on the effect's target absorbs an effect. Apply
 * subscribes OnAbsorbed and Revert removes it.
 */
using UnityEngine;

public class CombatEffectTriggerProtectionAbsorbed : CombatEffectTrigger
{
    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Protection component = a_context.Target.Targetable.GetComponent<Protection>();

            if (component != null)
            {
                component.OnAbsorbed += OnAbsorbed;
            }
        }
    }

    protected override void Revert(CombatEffect.RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Protection component = a_context.Target.Targetable.GetComponent<Protection>();

            if (component != null)
            {
                component.OnAbsorbed -= OnAbsorbed;
            }
        }
    }

    private void OnAbsorbed(Protection a_protection, ICombatEffectContainer a_container)
    {
        // The target and the transform both come from the protection's object rather than from the
        // container's source.
        Trigger(a_container, a_protection.GetComponent<Targetable>(), a_protection.transform);
    }
}
