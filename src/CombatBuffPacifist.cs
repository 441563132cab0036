using UnityEngine;

/// <summary>
/// A buff that lasts for its duration (without end if none is set) or until its target next attacks, hit or miss.
/// </summary>
public class CombatBuffPacifist : CombatBuff
{
    private float m_duration;
    private float m_endTime;

    public CombatBuffPacifist(CombatEffectBuffPacifist a_effect, Controller a_target) : this(a_effect, a_target, a_effect.Duration)
    {
    }

    /// <summary>
    /// For subclasses whose effect type is not a pacifist effect. They pass its duration here, as
    /// Ethereal does.
    /// </summary>
    protected CombatBuffPacifist(CombatEffectBuff a_effect, Controller a_target, float a_duration) : base(a_effect, a_target)
    {
        m_duration = a_duration;
    }

    public override void Activate()
    {
        // The end time is measured from each activation.
        m_endTime = Time.time + m_duration;
        base.Activate();
        Target.OnHit += OnHit;
        // Hits and misses both end the buff, so any attack counts.
        Target.OnMiss += OnMiss;
    }

    public override void Deactivate()
    {
        Target.OnHit -= OnHit;
        Target.OnMiss -= OnMiss;
        base.Deactivate();
    }

    public override void Update()
    {
        // With a duration of zero or less, the buff lasts until the target next attacks.
        if (IsActive && m_duration > 0.0f && Time.time >= m_endTime)
            Deactivate();
    }

    private void OnHit(Hit a_hit)
    {
        Deactivate();
    }

    private void OnMiss(Miss a_miss)
    {
        Deactivate();
    }
}
