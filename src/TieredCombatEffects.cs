/*
 * Holds a list of tiers, each made of a threshold plus source and target CombatEffect sets, and a
 * determinant value that picks the active tier. In Awake, prefab tiers and tier groups are
 * instantiated under this object, then every tier is merged into m_tiers and sorted by threshold.
 * Modifiers raise Determinant. CurrentTierIndex divides Determinant by MaxDeterminant and picks
 * the highest tier whose threshold it meets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TieredCombatEffects : MonoBehaviour
{
    [System.Serializable]
    public class Tier
    {
        /// <summary>
        /// Compared against Determinant divided by MaxDeterminant.
        /// </summary>
        public float m_normalisedThreshold;
        public Transform m_sourceEffects;
        public Transform m_targetEffects;

        CombatEffect[] m_cachedSourceCombatEffects;
        CombatEffect[] m_cachedTargetCombatEffects;

        /// <summary>
        /// Child effects are collected on first access and cached. A null parent returns null, and
        /// because null is not cached, the lookup runs again on every call.
        /// </summary>
        public CombatEffect[] SourceCombatEffects { get { return GetCombatEffects(ref m_cachedSourceCombatEffects, m_sourceEffects); } }
        public CombatEffect[] TargetCombatEffects { get { return GetCombatEffects(ref m_cachedTargetCombatEffects, m_targetEffects); } }

        static CombatEffect[] GetCombatEffects(ref CombatEffect[] a_cachedEffects, Transform a_effects)
        {
            if (a_cachedEffects == null && a_effects != null)
            {
                a_cachedEffects = ObjectUtils.GetChildren<CombatEffect>(a_effects).ToArray();
            }
            return a_cachedEffects;
        }
    };

    [SerializeField] Tier[] m_prefabedTiers = null;
    [SerializeField] TieredCombatEffectsGroup[] m_prefabedTierGroups = null;

    /// <summary>
    /// Serialized tiers are kept; Awake appends the instantiated ones and then sorts the whole
    /// list.
    /// </summary>
    [SerializeField] List<Tier> m_tiers = new List<Tier>();
    public List<Tier> Tiers { get { return m_tiers; } }

    public int CurrentTierIndex { get { return GetTierIndex(Determinant); } }

    float m_determinant = 0.0f;
    /// <summary>
    /// Starts at zero, which holds Determinant at zero until a positive maximum is set.
    /// </summary>
    float m_maxDeterminant = 0.0f;

    //------------------------------------------------------------------------//

    public float MaxDeterminant
    {
        get { return m_maxDeterminant; }
        set
        {
            m_maxDeterminant = value;
            // Lowering the maximum pulls the current value down with it.
            Determinant = Mathf.Min(Determinant, m_maxDeterminant);
        }
    }

    public float Determinant
    {
        get { return m_determinant; }
        // Clamped to the range 0 to MaxDeterminant. For example, with a maximum of 10, assigning
        // 12 stores 10 and assigning -1 stores 0.
        set { m_determinant = Mathf.Clamp(value, 0.0f, MaxDeterminant); }
    }

    //------------------------------------------------------------------------//

    void Awake()
    {
        if (m_prefabedTiers != null)
        {
            foreach (Tier tier in m_prefabedTiers)
            {
                // The instantiated copies are stored, not the prefabs, so this object owns its own
                // effect instances parented under it.
                Transform sourceEffects = tier.m_sourceEffects == null ? null : ObjectUtils.Instantiate(tier.m_sourceEffects, transform, true);
                Transform targetEffects = tier.m_targetEffects == null ? null : ObjectUtils.Instantiate(tier.m_targetEffects, transform, true);

                m_tiers.Add(new Tier()
                {
                    m_normalisedThreshold = tier.m_normalisedThreshold,
                    m_sourceEffects = sourceEffects,
                    m_targetEffects = targetEffects
                });
            }
        }

        if (m_prefabedTierGroups != null)
        {
            foreach (TieredCombatEffectsGroup group in m_prefabedTierGroups)
            {
                TieredCombatEffectsGroup newGroup = ObjectUtils.Instantiate(group, transform, true);
                // Init builds the group's tiers before they are read; it is guarded, so calling it
                // again adds nothing.
                newGroup.Init();
                m_tiers.AddRange(newGroup.UnorderedTiers);
            }
        }

        // Sorted ascending so GetTierIndex can scan down from the top. List.Sort is not stable, so
        // tiers with equal thresholds may end up in any order.
        m_tiers.Sort((Tier a_lhs, Tier a_rhs) => { return a_lhs.m_normalisedThreshold.CompareTo(a_rhs.m_normalisedThreshold); });
    }

    int GetTierIndex(float a_value)
    {
        // With no positive maximum, the value is treated as fully normalised at 1, which selects
        // the highest tier whose threshold is at most 1.
        float normalisedDeterminant = MaxDeterminant > 0.0f ? a_value / MaxDeterminant : 1.0f;
        // For example, thresholds 0, 0.5 and 0.8 with a Determinant of 6 out of 10 give 0.6, so
        // index 1 is returned; a value below the lowest threshold returns -1.
        for (int i = m_tiers.Count - 1; i >= 0; --i)
        {
            if (normalisedDeterminant >= m_tiers[i].m_normalisedThreshold)
            {
                return i;
            }
        }
        return -1;
    }
}
