using UnityEngine;

/// <summary>
/// A buff that, while its target's count of the effect's key is above zero, applies its effects every interval.
/// The first tick comes an interval buffer after the count rises; the effect's reset event restarts the interval.
/// </summary>
public class CombatBuffCountAndTick : CombatBuff
{
    private float? m_nextTickTime;

    public CombatBuffCountAndTick(CombatEffectBuffCountAndTick a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    protected override bool ApplyOnActivate { get { return false; } }

    public override void Activate()
    {
        base.Activate();
        // The handler is listened to only while the buff is active, and Deactivate removes it.
        Target.OnCombatEvent += OnCombatEvent;
    }

    public override void Deactivate()
    {
        Target.OnCombatEvent -= OnCombatEvent;
        base.Deactivate();
    }

    public override void Update()
    {
        CombatEffectBuffCountAndTick effect = (CombatEffectBuffCountAndTick)Effect;
        if (Target.GetKeyCount(effect.KeyCount) <= 0)
        {
            // Clearing the schedule makes the next rise in the count wait a fresh interval buffer.
            m_nextTickTime = null;
            return;
        }

        if (!m_nextTickTime.HasValue)
            m_nextTickTime = Time.time + effect.IntervalBuffer;

        // Catches up on every interval missed since the last Update. Example: next tick at 10, now
        // 12.5, interval 1 gives three ticks, then the next at 13.
        while (Time.time >= m_nextTickTime.Value)
        {
            Reapply();
            m_nextTickTime += effect.Interval;
        }
    }

    private void OnCombatEvent(ICombatEffectContainer a_container, Controller a_controller, string a_event)
    {
        CombatEffectBuffCountAndTick effect = (CombatEffectBuffCountAndTick)Effect;
        // A reset counts only while a tick is scheduled. It puts the next tick a full Interval
        // away, not the buffer.
        if (m_nextTickTime.HasValue && a_event == effect.ResetIntervalEvent)
            m_nextTickTime = Time.time + effect.Interval;
    }
}
