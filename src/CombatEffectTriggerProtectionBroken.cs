/*
 * Fires this trigger when the Protection on the effect's target is broken. Apply adds OnBroken and
 * Revert removes it; a target without a Protection is skipped.
 */
using UnityEngine;

public class CombatEffectTriggerProtectionBroken : CombatEffectTrigger
{
    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Protection component = a_context.Target.Targetable.GetComponent<Protection>();

            if (component != null)
            {
                component.OnBroken += OnBroken;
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
                component.OnBroken -= OnBroken;
            }
        }
    }

    private void OnBroken(ICombatEffectContainer a_container, Protection a_protection)
    {
        // Uses the Targetable and transform of the protection's object rather than those of the
        // container's source.
        Trigger(a_container, a_protection.GetComponent<Targetable>(), a_protection.transform);
    }
}
