using UnityEngine;

/// <summary>
/// An ability used as a melee attack of the player's combat (ActionMelee in its ability mode).
/// </summary>
public class AbilityMelee : Ability
{
    [SerializeField]
    private PlayerCombatAttack m_attack;

    /// <summary>
    /// Not serialized, so it lives only at runtime and is written from outside through HitId.
    /// </summary>
    private int m_hitId;

    public PlayerCombatAttack Attack { get { return m_attack; } }

    /// <summary>
    /// The id of the animation hit event that the attack last dealt.
    /// </summary>
    public int HitId { get { return m_hitId; } set { m_hitId = value; } }
}
