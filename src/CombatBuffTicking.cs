using UnityEngine;

/// <summary>
/// A buff that applies its effects after the initial delay and then once every interval, for its number of
/// ticks (without end if none is set).
/// </summary>
public class CombatBuffTicking : CombatBuff
{
    private float m_nextTickTime;
    private int m_ticksDone;

    public CombatBuffTicking(CombatEffectBuffTicking a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    protected override bool ApplyOnActivate { get { return false; } }

    public override void Activate()
    {
        CombatEffectBuffTicking effect = (CombatEffectBuffTicking)Effect;
        base.Activate();
        m_ticksDone = 0;
        // Ticks count from zero on each activation. The first tick comes after the initial delay.
        m_nextTickTime = Time.time + effect.InitalDelay;
    }

    public override void Update()
    {
        CombatEffectBuffTicking effect = (CombatEffectBuffTicking)Effect;
        // Catches up on missed intervals. IsActive stops the loop once the tick limit deactivates
        // the buff.
        while (IsActive && Time.time >= m_nextTickTime)
        {
            Reapply();
            ++m_ticksDone;
            m_nextTickTime += effect.Interval;

            // Ticks of zero or less set no limit.
            if (effect.Ticks > 0 && m_ticksDone >= effect.Ticks)
                Deactivate();
        }
    }
}
