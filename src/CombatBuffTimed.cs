using UnityEngine;

/// <summary>
/// A buff that lasts the duration of its CombatEffectBuffTimed, then posts the effect's elapse event.
/// </summary>
public class CombatBuffTimed : CombatBuff
{
    private float m_endTime;

    public CombatBuffTimed(CombatEffectBuffTimed a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    public override void Activate()
    {
        CombatEffectBuffTimed effect = (CombatEffectBuffTimed)Effect;
        // The duration can depend on the target.
        m_endTime = Time.time + effect.GetDuration(Target.Targetable);
        base.Activate();
    }

    public override void Update()
    {
        if (!IsActive || Time.time < m_endTime)
            return;

        // The buff is ended before the elapse event is posted, so handlers of the event find it
        // already over.
        Deactivate();

        CombatEffectBuffTimed effect = (CombatEffectBuffTimed)Effect;
        if (!string.IsNullOrEmpty(effect.ElapseEvent))
            Target.PostCombatEvent(effect, effect.ElapseEvent);
    }
}
