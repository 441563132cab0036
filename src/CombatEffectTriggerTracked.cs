/*
 * Fires this trigger once for each whole step of the amount tracked by m_effect, with an optional
 * cap and an optional track reset. Apply registers OnTrackEvent under the target. Revert removes
 * that registration and clears the step counter, so a later Apply counts from zero.
 */
using UnityEngine;

public class CombatEffectTriggerTracked : CombatEffectTrigger
{
    [SerializeField]
    private CombatEffectTrack m_effect;
    [SerializeField]
    private float m_offset;
    [SerializeField]
    private float m_value = 1;
    [SerializeField]
    private int m_limit;
    [SerializeField]
    private bool m_resetTrack;
    /// <summary>
    /// Steps already fired since the last reset or revert.
    /// </summary>
    private int m_counter;
    [SerializeField]
    private bool m_triggerWhenInvolved = true;
    [SerializeField]
    private bool m_triggerWhenNotInvolved = true;

    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            m_effect.AddObserver(a_context.Target.Targetable, OnTrackEvent);
        }
    }

    protected override void Revert(CombatEffect.RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            m_effect.RemoveObserver(a_context.Target.Targetable, OnTrackEvent);
        }

        m_counter = 0;
    }

    private void OnTrackEvent(ICombatEffectContainer a_container, Targetable a_target, Targetable a_source)
    {
        if (a_container.Source == a_source || a_target == a_source)
        {
            if (!m_triggerWhenInvolved)
                return;
        }
        else
        {
            if (!m_triggerWhenNotInvolved)
                return;
        }

        // A zero m_value skips the step calculation, so nothing fires.
        if (m_value != 0)
        {
            // Steps = floor((Amount + offset) / value). With Amount 7, offset 1 and value 2, that
            // gives 4, so a counter at 1 fires three more times. With m_limit at 3, the loop stops
            // after two, because a limit of 0 means no cap.
            int result = Mathf.FloorToInt((m_effect.Amount + m_offset) / m_value);

            bool changed = m_counter != result;
            while (m_counter < result && (m_limit == 0 || m_counter < m_limit))
            {
                m_counter += 1;
                Trigger(a_container, a_target, Source.transform);
            }

            // The reset happens only when the step count changed, including a drop, and clears
            // both the track and the counter so the next event counts afresh.
            if (changed && m_resetTrack)
            {
                m_effect.Reset();
                m_counter = 0;
            }
        }
    }
}
