using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Applies its child combat effects to targets on behalf of a trap or an object, and reverts them again; the
/// Targetable above it is the source of the effects.
/// </summary>
public abstract class CombatApplicant : MonoBehaviour, ICombatEffectContainer
{
    [SerializeField]
    private CombatCategory m_category = CombatCategory.Damage;

    [SerializeField]
    private CombatStage m_stage = CombatStage.Immediate;

    [SerializeField]
    private bool m_isBlockable;

    [SerializeField]
    private bool m_ignoreBlock = true;

    private CombatEffect[] m_cachedCombatEffects;
    /// <summary>
    /// Holds, per target, the union of effect bits applied so far, so Revert undoes everything
    /// applied since the last revert. Position-only targets share m_appliedPositionMask.
    /// </summary>
    private Dictionary<Targetable, int> m_appliedMasks = new Dictionary<Targetable, int>();
    private int m_appliedPositionMask;

    /// <summary>
    /// Looked up from the parents on every access.
    /// </summary>
    public Targetable Source { get { return ObjectUtils.GetParent<Targetable>(transform); } }
    public Model Model { get { return ModelUtils.GetModel(this); } }
    public EffectSet EffectSet { get { return EffectUtils.GetEffectSet(this); } }
    public CombatSourceInfo CombatSourceInfo { get { return null; } }
    public CombatCategory Category { get { return m_category; } }
    public CombatStage Stage { get { return m_stage; } }
    public bool IsBlockable { get { return m_isBlockable; } }
    public bool IsInterceptable { get { return false; } }
    public bool IgnoreBlock { get { return m_ignoreBlock; } }

    public CombatEffect[] CombatEffects
    {
        get
        {
            // Cached on first read; children added later are not picked up.
            if (m_cachedCombatEffects == null)
            {
                m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(transform).ToArray();
            }
            return m_cachedCombatEffects;
        }
    }

    /// <summary>
    /// Applies the effects to a target, from an origin (this, if none); remembers what was applied, for Revert.
    /// </summary>
    public void Apply(CombatTarget a_target, Transform a_origin = null)
    {
        int mask = CombatEffect.Apply(this, a_target, a_origin != null ? a_origin : transform);

        if (a_target.Targetable == null)
        {
            m_appliedPositionMask |= mask;
            return;
        }

        int applied;
        m_appliedMasks.TryGetValue(a_target.Targetable, out applied);
        // TryGetValue leaves applied at 0 for a new target. For example, masks 0b01 then 0b10
        // leave 0b11 stored.
        m_appliedMasks[a_target.Targetable] = applied | mask;
    }

    /// <summary>
    /// Reverts the effects that Apply applied to a target.
    /// </summary>
    public void Revert(CombatTarget a_target)
    {
        int mask;
        if (a_target.Targetable == null)
        {
            // All position-only applications are reverted together, whatever position is passed.
            mask = m_appliedPositionMask;
            m_appliedPositionMask = 0;
        }
        else if (m_appliedMasks.TryGetValue(a_target.Targetable, out mask))
        {
            m_appliedMasks.Remove(a_target.Targetable);
        }

        // A target never applied, or already reverted, has mask 0, so nothing is reverted.
        if (mask != 0)
            CombatEffect.Revert(this, a_target, mask);
    }
}
