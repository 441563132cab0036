/// <summary>
/// A buff that lasts until its target is first damaged.
/// </summary>
public class CombatBuffUnharmed : CombatBuff
{
    private Destroyable m_destroyable;

    public CombatBuffUnharmed(CombatEffectBuffUnharmed a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    public override void Activate()
    {
        base.Activate();
        // The Destroyable is looked up again on each activation. If the target has none, nothing
        // here ends the buff.
        m_destroyable = Target.GetComponent<Destroyable>();
        if (m_destroyable != null)
            m_destroyable.OnDamaged += OnDamaged;
    }

    public override void Deactivate()
    {
        // Unsubscribing before base.Deactivate also covers the case where OnDamaged itself calls
        // Deactivate.
        if (m_destroyable != null)
            m_destroyable.OnDamaged -= OnDamaged;
        base.Deactivate();
    }

    private void OnDamaged(Destroyable a_destroyable, Destroyable.Damage a_damage)
    {
        // A hit whose amount is zero or less leaves the buff standing.
        if (a_damage.Amount > 0.0f)
            Deactivate();
    }
}
