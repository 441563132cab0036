/*
 * Fires this trigger when the configured modifier notifies its observers, filtered by whether the
 * observer was involved. Apply registers OnModifyEvent with m_effect under the target, and Revert
 * removes that registration.
 */
using UnityEngine;

public class CombatEffectTriggerModified : CombatEffectTrigger
{
    [SerializeField]
    private CombatEffectModifier m_effect;
    [SerializeField]
    private bool m_triggerWhenInvolved = true;
    [SerializeField]
    private bool m_triggerWhenNotInvolved = true;

    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            m_effect.AddObserver(a_context.Target.Targetable, OnModifyEvent);
        }
    }

    protected override void Revert(CombatEffect.RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            m_effect.RemoveObserver(a_context.Target.Targetable, OnModifyEvent);
        }
    }

    private void OnModifyEvent(ICombatEffectContainer a_container, Targetable a_target, Targetable a_observer)
    {
        // The observer counts as involved when it is the container's source or the modified
        // target. Each case can be muted on its own, and with both flags true every notification
        // fires.
        if (a_container.Source == a_observer || a_target == a_observer)
        {
            if (!m_triggerWhenInvolved)
                return;
        }
        else
        {
            if (!m_triggerWhenNotInvolved)
                return;
        }

        // Uses this trigger's own Source transform, not the container's.
        Trigger(a_container, a_target, Source.transform);
    }
}
