using UnityEngine;

/// <summary>
/// A buff that applies its effects every interval, except within the delay after its target was last hit.
/// </summary>
public class CombatBuffMage : CombatBuff
{
    private float m_nextTickTime;

    public CombatBuffMage(CombatEffectBuffMage a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    protected override bool ApplyOnActivate { get { return false; } }

    public override void Activate()
    {
        base.Activate();
        // The first tick waits a full interval from activation.
        m_nextTickTime = Time.time + ((CombatEffectBuffMage)Effect).Interval;
    }

    public override void Update()
    {
        CombatEffectBuffMage effect = (CombatEffectBuffMage)Effect;
        float afterHit = Target.LastHitByTime + effect.DelayAfterHit;
        // A hit only ever pushes the next tick later, to the end of the delay. Example: hit at 5,
        // delay 3, a tick due at 7 moves to 8.
        if (afterHit > m_nextTickTime)
            m_nextTickTime = afterHit;

        if (Time.time < m_nextTickTime)
            return;

        Reapply();
        // Counted from now, so ticks that fall behind are not caught up.
        m_nextTickTime = Time.time + effect.Interval;
    }
}
