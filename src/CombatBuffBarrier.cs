using UnityEngine;

/// <summary>
/// A buff that absorbs up to its amount of the damage its target takes, for its duration (without end if none is
/// set); it ends when the amount is spent.
/// </summary>
public class CombatBuffBarrier : CombatBuff
{
    private Destroyable m_destroyable;
    private float m_remaining;
    private float m_endTime;

    public CombatBuffBarrier(CombatEffectBuffBarrier a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    public override void Activate()
    {
        CombatEffectBuffBarrier effect = (CombatEffectBuffBarrier)Effect;
        // The remaining amount and end time are reset on each activation, so a barrier that is
        // activated again starts full.
        m_remaining = effect.Amount;
        m_endTime = Time.time + effect.Duration;
        base.Activate();

        m_destroyable = Target.GetComponent<Destroyable>();
        if (m_destroyable != null)
            m_destroyable.ModifyDamage += Absorb;
    }

    public override void Deactivate()
    {
        if (m_destroyable != null)
            m_destroyable.ModifyDamage -= Absorb;
        base.Deactivate();
    }

    public override void Update()
    {
        // A Duration of zero or less sets no time limit. The barrier still ends once its amount is
        // spent.
        if (IsActive && (m_remaining <= 0.0f || (((CombatEffectBuffBarrier)Effect).Duration > 0.0f && Time.time >= m_endTime)))
            Deactivate();
    }

    private void Absorb(ref float a_damage)
    {
        // Negative damage passes through untouched. Example: with 30 left, 50 damage absorbs 30,
        // lets 20 through and leaves 0.
        float absorbed = Mathf.Min(m_remaining, Mathf.Max(0.0f, a_damage));
        m_remaining -= absorbed;
        a_damage -= absorbed;
    }
}
