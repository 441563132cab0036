/*
 * Lets the target's Controller ignore defences against chosen damage types for chosen combat
 * situations. Apply adds OnIgnoreDefences to the controller's OnIgnoreDefences handler, and Revert
 * removes it, so the two calls must pair on the same target. The handler first checks the
 * damage-type mask and then requires every cached filter to pass.
 */
using System.Linq;
using UnityEngine;


public class CombatEffectIgnoreDefences : CombatEffect
{
    [SerializeField] private Transform m_filters;
    /// <summary>
    /// Flag mask of damage types; a value of zero lets every damage type qualify.
    /// </summary>
    [SerializeField, EnumFlag] private Destroyable.DamageType m_damageTypes;

    private CombatFilter[] m_cachedFilters;


    /// <summary>
    /// Filters are gathered once, from m_filters' children or from this object's own children when
    /// m_filters is unset, and are reused later; an empty set passes everything.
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
            var controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null)
            {
                controller.OnIgnoreDefences += OnIgnoreDefences;
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null) {
                controller.OnIgnoreDefences -= OnIgnoreDefences;
            }
        }
    }


    private bool OnIgnoreDefences(ICombatEffectContainer a_container, Targetable a_target, Destroyable.DamageType a_damageType)
    {
        // Example: with a mask of two flags, a damage type sharing neither flag gives zero after
        // the AND, so false is returned before any filter runs.
        if (m_damageTypes != 0 && (m_damageTypes & a_damageType) == 0) {
            return false;
        }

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
        return string.Format("Ignores defences");
    }
}
