/*
 * Enables reflecting on a player target. Apply raises Combat.Reflect and, when filters exist, adds
 * CanReflect to the player's CanReflect handler; Revert undoes both. CanReflect passes only when
 * every filter accepts the container and target.
 */
using System.Linq;
using UnityEngine;


public class CombatEffectPlayerReflect : CombatEffect
{
    [SerializeField] private Transform m_filters;

    private CombatFilter[] m_cachedFilters;


    /// <summary>
    /// Filters come from m_filters' children, or from this object's children when m_filters is
    /// unset, and are cached on first use so that Apply and Revert see the same set.
    /// </summary>
    private CombatFilter[] Filters { get {
        if (m_cachedFilters == null) {
            m_cachedFilters = ObjectUtils.GetChildren<CombatFilter>(m_filters == null ? transform : m_filters).ToArray();
        }

        return m_cachedFilters;
    } }

    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var player = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (player != null)
            {
                player.Combat.Reflect++;

                // With no filters, no handler is added; Revert checks the same cached length, so
                // the add and the remove stay matched.
                if (Filters.Length > 0) {
                    player.Combat.CanReflect += CanReflect;
                }
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var player = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (player != null)
            {
                player.Combat.Reflect--;

                if (Filters.Length > 0) {
                    player.Combat.CanReflect -= CanReflect;
                }
            }
        }
    }

    private bool CanReflect(ICombatEffectContainer a_container, Targetable a_target)
    {
        return CheckFilters(a_container, a_target);
    }
    
    private bool CheckFilters(ICombatEffectContainer a_container, Targetable a_target)
    {
        var filters = Filters;
        foreach (var filter in filters) {
            if (!filter.DoCheck(a_container, a_target)) {
                return false;
            }
        }
        return true;
    }

    public override string ToString()
    {
        return "Enables the player's ability to reflect";
    }
}
