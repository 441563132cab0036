/// <summary>
/// A buff that a CombatEffectBuff put on a controller. While it is active the controller keeps it and updates it;
/// while it is applied, the effect's child combat effects stand applied to the controller. The base buff is
/// applied for as long as it is active; subclasses decide when it ends (Update, Deactivate) and when its effects
/// apply (SetApplied, Reapply).
/// </summary>
public class CombatBuff
{
    private CombatEffectBuff m_effect;
    private Controller m_target;
    private bool m_isActive;
    private bool m_applied;
    private int m_effectMask;

    public CombatBuff(CombatEffectBuff a_effect, Controller a_target)
    {
        m_effect = a_effect;
        m_target = a_target;
    }

    public CombatEffectBuff Effect { get { return m_effect; } }
    public Controller Target { get { return m_target; } }
    public bool IsActive { get { return m_isActive; } }

    /// <summary>
    /// Whether the effects apply as soon as the buff is activated; buffs that apply on a condition or on a tick
    /// say no.
    /// </summary>
    protected virtual bool ApplyOnActivate { get { return true; } }

    public virtual void Activate()
    {
        m_isActive = true;
        if (ApplyOnActivate)
            SetApplied(true);
    }

    public virtual void Deactivate()
    {
        // Reverts before clearing the active flag.
        SetApplied(false);
        m_isActive = false;
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Applies the buff's combat effects to the target, or reverts those applied.
    /// </summary>
    protected void SetApplied(bool a_applied)
    {
        // Applying twice or reverting twice does nothing extra, so subclasses can call this every
        // frame.
        if (a_applied && !m_applied)
        {
            Reapply();
        }
        else if (!a_applied && m_applied)
        {
            // With no target nothing was applied, but the mask is cleared regardless.
            if (m_effectMask != 0 && m_target != null)
                CombatEffect.Revert(m_effect, new CombatTarget(m_target.Targetable), m_effectMask);

            m_effectMask = 0;
            m_applied = false;
        }
    }

    /// <summary>
    /// Applies the buff's combat effects to the target again (a tick).
    /// </summary>
    protected void Reapply()
    {
        if (m_target != null)
            m_effectMask |= CombatEffect.Apply(m_effect, new CombatTarget(m_target.Targetable), m_target.transform);

        // Marked applied even without a target, so SetApplied(true) won't try again until
        // reverted.
        m_applied = true;
    }
}
