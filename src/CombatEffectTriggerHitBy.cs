/*
 * Fires this trigger when the Controller on the effect's target reports being hit, filtered by
 * three inspector flags. Apply adds OnHitBy to that Controller and Revert removes it.
 */
using UnityEngine;

public class CombatEffectTriggerHitBy : CombatEffectTrigger
{
    [SerializeField]
    private bool m_triggerAlways;
    [SerializeField]
    private bool m_triggerWhenBlocked;
    [SerializeField]
    private bool m_triggerWhenBlockBreaker;

    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller component = a_context.Target.Targetable.GetComponent<Controller>();

            if (component != null)
            {
                component.OnHitBy += OnHitBy;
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
                component.OnHitBy -= OnHitBy;
            }
        }
    }

    private void OnHitBy(Hit a_hit)
    {
        // Unlike OnHit, the block-breaker test here compares only a_hit.BlockBreaker. With blocked
        // set to true and breaker set to false, a blocked hit whose BlockBreaker is true does not
        // fire. m_triggerAlways bypasses both tests.
        if (m_triggerAlways || (m_triggerWhenBlocked == a_hit.Blocked && m_triggerWhenBlockBreaker == a_hit.BlockBreaker))
        {
            Trigger(a_hit.Effect.Container, a_hit.Target, a_hit.Effect.Container.Source.transform);
        }
    }
}
