/*
 * Buff effect that creates a CombatBuffCooldown and exposes which ability and which availability
 * condition it concerns.
 */
using UnityEngine;

public class CombatEffectBuffCooldown : CombatEffectBuff
{
    /// <summary>
    /// The members are numbered 1 and 2, so a zero-initialised field matches neither of them.
    /// </summary>
    public enum Ability
    {
        Weapon = 1,
        Artifact = 2
    }

    public enum Condition
    {
        Available,
        NotAvailable
    }

    #region Editor
    /// <summary>
    /// Hidden in the inspector; CooldownAbility lets code set it.
    /// </summary>
    [HideInInspector]
    [SerializeField] private Ability m_ability;

    [SerializeField] private Condition m_condition = Condition.Available;
    #endregion

    public Ability CooldownAbility { get { return m_ability; } set { m_ability = value; } }
    public Condition CooldownCondition { get { return m_condition; } }

    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffCooldown(this, a_targetController);
    }

    public override string ToString()
    {
        return "Cooldown : " + base.ToString();
    }
}
