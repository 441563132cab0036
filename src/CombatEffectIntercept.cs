/*
 * Hooks the target Controller's OnIntercept handler so that incoming effects which pass the
 * filters can be answered and redirected. On every m_frequency-th passing interception, it applies
 * an effect through this object as the ICombatEffectContainer to the entity chosen by m_entity. It
 * then rewrites the ref target to the entity chosen by m_redirect. Apply and Revert add and remove
 * the handler and must pair.
 */
using System.Linq;
using UnityEngine;


public class CombatEffectIntercept : CombatEffect, ICombatEffectContainer
{
    public enum Entity {
        None,
        Source,
        Target
    }


    [SerializeField] private Entity m_entity = Entity.Target;
    [SerializeField] private Transform m_filters;
    /// <summary>
    /// Where the intercepted effect is sent; left at its default of None, it makes the ref target
    /// null.
    /// </summary>
    [SerializeField] private Entity m_redirect;
    /// <summary>
    /// Number of passing interceptions per trigger: 1 triggers each time, and 3 triggers on the
    /// third, sixth and so on.
    /// </summary>
    [SerializeField] private int m_frequency = 1;

    private CombatFilter[] m_cachedFilters;
    /// <summary>
    /// Passing interceptions since the last trigger; one counter per instance, shared by every
    /// controller this instance is hooked to.
    /// </summary>
    private int m_counter;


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
                controller.OnIntercept += OnIntercept;
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null) {
                controller.OnIntercept -= OnIntercept;
            }
        }
    }


    private void OnIntercept(ICombatEffectContainer a_container, ref Targetable a_target)
    {
        if (CheckFilters(a_container, a_target))
        {
            // Pre-increment trace with m_frequency 2: the counter goes to 1 with no trigger, then
            // to 2, which triggers and resets it to 0; a value of 1 or less triggers on every
            // pass.
            if (++m_counter >= m_frequency)
            {
                m_counter = 0;

                var source = a_container.Source;
                var entity = GetEntity(m_entity, source, a_target);

                var combatTarget = new CombatTarget(entity);
                // This object is passed as the container, so the applied effects read the Model,
                // EffectSet and CombatEffects defined below.
                Apply(this, combatTarget, Source.transform);

                // Redirection happens after the apply, so the entity chosen above still comes from
                // the original target.
                a_target = GetEntity(m_redirect, source, a_target);
            }
        }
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

    private Targetable GetEntity(Entity a_entity, Targetable a_source, Targetable a_target)
    {
        switch (a_entity)
        {
            case Entity.None: return null;

            case Entity.Source: return a_source;
            case Entity.Target: return a_target;

            default: throw new System.NotSupportedException();
        }
    }

    public override string ToString()
    {
        return string.Format("Intercepts incoming effects");
    }


    public Model Model { get { return Container.Model; } }
    public EffectSet EffectSet { get { return Container.EffectSet; } }
    /// <summary>
    /// As a container it reports no source info, category or stage, and it is neither blockable nor
    /// interceptable.
    /// </summary>
    public CombatSourceInfo CombatSourceInfo { get { return null; } }
    public CombatCategory Category { get { return CombatCategory.None; } }
    public CombatStage Stage { get { return CombatStage.None; } }
    public bool IsBlockable { get { return false; } }
    public bool IsInterceptable { get { return false; } }
    public bool IgnoreBlock { get { return false; } }

    private CombatEffect[] m_cachedCombatEffects;
    /// <summary>
    /// Child CombatEffects of this object, collected on first read and cached.
    /// </summary>
    public CombatEffect[] CombatEffects { get {
        if (m_cachedCombatEffects == null) {
            m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(transform).ToArray();
        }

        return m_cachedCombatEffects;
    } }
}
