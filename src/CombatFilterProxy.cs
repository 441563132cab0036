/*
 * Passes only when every CombatFilter under a chosen transform passes, stopping at the first
 * failure; an empty set passes.
 */
using UnityEngine;
using System.Linq;

 public class CombatFilterProxy : CombatFilter {
    [SerializeField]
    private Transform     m_filters         = null;

    private CombatFilter[]    m_cachedFilters   = null;

    ///////////////////////////////////////////////////////////////////////////

    private CombatFilter[] Filters {
        get {
            // Children are gathered from m_filters, or from this transform when it is unset, once
            // on first use; filters added later are not picked up.
            if ( null == m_cachedFilters ) {
                m_cachedFilters = ( null != m_filters ? m_filters : transform ).GetChildren< CombatFilter >().ToArray();
            }
            return m_cachedFilters;
        }
    }

	protected override bool Check( ICombatEffectContainer a_container , Targetable a_targetable ) {
        foreach ( CombatFilter filter in Filters ) {
            if ( !filter.DoCheck( a_container , a_targetable ) ) {
                return false;
            }
        }
        return true;
	}
}
