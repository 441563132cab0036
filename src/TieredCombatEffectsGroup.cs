/*
 * Holds a set of tier prefabs that TieredCombatEffects merges into its own list. Init instantiates
 * each prefab tier's source and target effects under this group and appends the new tiers to
 * m_tiers. It does this only once, guarded by m_initiailised.
 */
using System.Collections.Generic;
using UnityEngine;

public class TieredCombatEffectsGroup : MonoBehaviour
{
    [SerializeField] List<TieredCombatEffects.Tier> m_tiers = new List<TieredCombatEffects.Tier>();
    [SerializeField] TieredCombatEffects.Tier[] m_prefabedTiers = null;

    bool m_initiailised = false;

    /// <summary>
    /// Tiers are in whatever order serialization and Init produced; the owner sorts them after
    /// merging.
    /// </summary>
    public List<TieredCombatEffects.Tier> UnorderedTiers { get { return m_tiers; } }

    public void Init()
    {
        if (m_initiailised)
        {
            return;
        }
        m_initiailised = true;

        if (m_prefabedTiers != null)
        {
            foreach (TieredCombatEffects.Tier tier in m_prefabedTiers)
            {
                // Copies are parented to this group, not to the owner; a missing prefab leaves
                // that side null.
                Transform sourceEffects = tier.m_sourceEffects == null ? null : ObjectUtils.Instantiate(tier.m_sourceEffects, transform, true);
                Transform targetEffects = tier.m_targetEffects == null ? null : ObjectUtils.Instantiate(tier.m_targetEffects, transform, true);

                m_tiers.Add(new TieredCombatEffects.Tier()
                {
                    m_normalisedThreshold = tier.m_normalisedThreshold,
                    m_sourceEffects = sourceEffects,
                    m_targetEffects = targetEffects
                });
            }
        }
    }
}
