using UnityEngine;
using System.Linq;

/// <summary>
/// A combat effect that triggers combat effects on itself.
/// </summary>
public abstract class CombatEffectTrigger : CombatEffect, ICombatEffectContainer
{
    /// <summary>
    /// Entity to filter.
    /// </summary>
    public enum Entity
    {
        Target,
        Source
    }

    /// <summary>
    /// Children of this transform supply the filters. When it is null, this object's own transform
    /// is used instead.
    /// </summary>
    [SerializeField]
    private Transform m_filters; //if null, will use this.transform to get children filters
    [SerializeField]
    private Entity m_entity = Entity.Target;
    [SerializeField]
    private bool m_ignoreBlock = false;

    /// <summary>
    /// Both arrays are filled on first use and never refreshed, so children added or removed later
    /// are not seen.
    /// </summary>
    private CombatFilter[] m_cachedFilters;
    private CombatEffect[] m_cachedCombatEffects;

    /// <summary>
    /// Get filters.
    /// </summary>
    private CombatFilter[] Filters
    {
        get
        {
            if (m_cachedFilters == null)
            {
                m_cachedFilters = ObjectUtils.GetChildren<CombatFilter>(m_filters != null ? m_filters : transform).ToArray();
            }

            return m_cachedFilters;
        }
    }
    
    /// <summary>
    /// Trigger the effect.
    /// </summary>
    /// <param name="a_container">The combat effect container that triggered this.</param>
    /// <param name="a_target">The target.</param>
    /// <param name="a_origin">Transform at the origin of the causing this trigger</param>
    protected void Trigger(ICombatEffectContainer a_container, Targetable a_target, Transform a_origin)
    {
        // Filters run before the entity is resolved. Any filter that returns false stops the
        // trigger.
        if (CheckFilters(a_container, a_target))
        {
            // With no container the source is null, so Entity.Source then applies the effects to a
            // null target.
            var source = a_container == null ? null : a_container.Source;
            Targetable targetEntity = GetEntity(source, a_target);

            CombatEffect.Apply(this, new CombatTarget(targetEntity), a_origin);
        }
    }

    /// <summary>
    /// Run filters, if all returns true then you can trigger.
    /// </summary>
    /// <param name="a_container">Container that instantiated this trigger.</param>
    /// <param name="a_target">Target</param>
    /// <returns></returns>
    private bool CheckFilters(ICombatEffectContainer a_container, Targetable a_target)
    {
        // do filters
        var filters = Filters;
        // Stops at the first failing filter, so later filters are not run. An empty filter set
        // always passes.
        foreach (var filter in filters)
        {
            if (!filter.DoCheck(a_container, a_target))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Get the entity to apply triggers to
    /// </summary>
    /// <param name="a_source">The source.</param>
    /// <param name="a_target">The target.</param>
    /// <returns>Entity to apply triggers to.</returns>
    private Targetable GetEntity(Targetable a_source, Targetable a_target)
    {
        switch (m_entity)
        {
            case Entity.Target:
                return a_target;
            case Entity.Source:
                return a_source;
            default:
                // Values added to Entity must be handled here, or every trigger using them throws.
                throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// For editor debug.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return string.Join(", ", CombatEffects.Select(e=>e.ToString()).ToArray());
    }

    /// <summary>
    /// Minimum required implemenation of ICombatEffectContainer for CombatEffect.Apply
    /// </summary>
    /// <returns></returns>
    #region ICombatEffectContainer impl

    public Model Model { get { return Container.Model; } }

    public EffectSet EffectSet { get { return Container.EffectSet; } }

    /// <summary>
    /// These are fixed values: the trigger presents itself as an immediate, unblockable and
    /// uninterceptable damage container with no source info. Model and EffectSet come from this
    /// effect's own Container.
    /// </summary>
    public CombatSourceInfo CombatSourceInfo { get { return null; } }

    public CombatCategory Category { get { return CombatCategory.Damage; } }

    public CombatStage Stage { get { return CombatStage.Immediate; } }

    public bool IsBlockable { get { return false; } }

    public bool IsInterceptable { get { return false; } }

    public bool IgnoreBlock { get { return m_ignoreBlock; } }

    public CombatEffect[] CombatEffects
    {
        get
        {
            // Effects are gathered from this object's own children, never from m_filters.
            if (m_cachedCombatEffects == null)
                m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(transform).ToArray();

            return m_cachedCombatEffects;
        }
    }
    #endregion //ICombatEffectContainer impl
}
