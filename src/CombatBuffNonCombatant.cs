using UnityEngine;

/// <summary>
/// A buff that lasts for its duration (without end if none is set) or until its target is involved in combat:
/// it hits, or is hit.
/// </summary>
public class CombatBuffNonCombatant : CombatBuff
{
    private float m_endTime;

    public CombatBuffNonCombatant(CombatEffectBuffNonCombatant a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    public override void Activate()
    {
        // The end time is measured from each activation.
        m_endTime = Time.time + ((CombatEffectBuffNonCombatant)Effect).Duration;
        base.Activate();
        Target.OnHit += OnHit;
        // Hitting and being hit share one handler, and both subscriptions are removed in
        // Deactivate.
        Target.OnHitBy += OnHit;
    }

    public override void Deactivate()
    {
        Target.OnHit -= OnHit;
        Target.OnHitBy -= OnHit;
        base.Deactivate();
    }

    public override void Update()
    {
        // With a duration of zero or less, only combat ends the buff.
        if (IsActive && ((CombatEffectBuffNonCombatant)Effect).Duration > 0.0f && Time.time >= m_endTime)
            Deactivate();
    }

    private void OnHit(Hit a_hit)
    {
        Deactivate();
    }
}
