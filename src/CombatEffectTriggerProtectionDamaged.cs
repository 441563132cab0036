/*
 * Fires this trigger when the Protection on the effect's target takes damage, and records the
 * amount for DamageAmount. Apply adds OnDamaged and Revert removes it.
 */
using UnityEngine;

public class CombatEffectTriggerProtectionDamaged : CombatEffectTrigger
{
    /// <summary>
    /// Holds the last reported amount. It is not cleared after Trigger, so DamageAmount keeps the
    /// previous value until the next report.
    /// </summary>
    private int m_amount;

    /// <summary>
    /// Converts the stored int to float, so 7 reads as 7.0.
    /// </summary>
    public float DamageAmount { get { return m_amount; } }

    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Protection component = a_context.Target.Targetable.GetComponent<Protection>();

            if (component != null)
            {
                component.OnDamaged += OnDamaged;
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
                component.OnDamaged -= OnDamaged;
            }
        }
    }

    private void OnDamaged(ICombatEffectContainer a_container, Protection a_protection, int a_amount)
    {
        // Stored before Trigger so that code reached from Trigger reads the current amount.
        m_amount = a_amount;
        Trigger(a_container, a_protection.GetComponent<Targetable>(), a_protection.transform);
    }
}
