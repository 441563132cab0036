using UnityEngine;

/// <summary>
/// A buff that holds for its duration while its target stays within range of the buff's source; when it runs
/// out, the effect's elapse event is posted.
/// </summary>
public class CombatBuffScarabGrasp : CombatBuff
{
    private float m_endTime;

    public CombatBuffScarabGrasp(CombatEffectBuffScarabGrasp a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    public override void Activate()
    {
        m_endTime = Time.time + ((CombatEffectBuffScarabGrasp)Effect).Duration;
        base.Activate();
    }

    public override void Update()
    {
        if (!IsActive)
            return;

        CombatEffectBuffScarabGrasp effect = (CombatEffectBuffScarabGrasp)Effect;
        // Without a container no source is read, so range cannot end the buff.
        Targetable source = effect.Container != null ? effect.Source : null;
        Targetable target = Target.Targetable;
        // A range of zero or less, or a missing source or target, turns the range check off.
        bool outOfRange = effect.Range > 0.0f && source != null && target != null && source.Distance(target) > effect.Range;

        // Leaving range ends the buff without posting the elapse event. Only running out posts it.
        if (outOfRange)
        {
            Deactivate();
        }
        else if (Time.time >= m_endTime)
        {
            // The buff is ended before the event is posted.
            Deactivate();
            if (!string.IsNullOrEmpty(effect.ElapseEvent))
                Target.PostCombatEvent(effect, effect.ElapseEvent);
        }
    }
}
