/*
 * Groups the CombatEffect components beneath a game object into one unit that an attack applies,
 * alongside the category, stage and block and intercept rules set in the inspector. Source, Model,
 * EffectSet and CombatSourceInfo are looked up from the parents on every read. Only the effect
 * list is cached. Apply hands the container itself to CombatEffect.Apply.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// A set of combat effects (its children) that an action applies as one, on behalf of the Targetable above it.
/// </summary>
public class CombatEffectContainer : MonoBehaviour, ICombatEffectContainer
{
    [SerializeField]
    private CombatCategory m_category = CombatCategory.None;

    [SerializeField]
    private CombatStage m_stage = CombatStage.None;

    [SerializeField]
    private bool m_isBlockable;

    [SerializeField]
    private bool m_isInterceptable;

    [SerializeField]
    private bool m_ignoreBlock;

    [SerializeField]
    private CombatSource m_combatSource = CombatSource.Self;

    /// <summary>
    /// This is filled on the first read of CombatEffects and is never refreshed, so children added
    /// or removed after that are not seen.
    /// </summary>
    private CombatEffect[] m_cachedCombatEffects;

    public Targetable Source { get { return ObjectUtils.GetParent<Targetable>(transform); } }

    public Model Model
    {
        get
        {
            Controller controller = ObjectUtils.GetParent<Controller>(transform);
            // Returns null when no Controller sits above the container.
            return controller != null ? controller.Model : null;
        }
    }

    public EffectSet EffectSet
    {
        get
        {
            Controller controller = ObjectUtils.GetParent<Controller>(transform);
            return controller != null ? controller.EffectSet : null;
        }
    }

    public CombatSourceInfo CombatSourceInfo
    {
        get
        {
            Targetable source = Source;
            // Returns null without a Targetable above. Otherwise m_combatSource picks, through
            // CombatUtils, which of the source's sources attacks.
            return source != null ? CombatUtils.GetCombatSourceInfo(source, m_combatSource) : null;
        }
    }

    public CombatCategory Category { get { return m_category; } }
    public CombatStage Stage { get { return m_stage; } }
    public bool IsBlockable { get { return m_isBlockable; } }
    public bool IsInterceptable { get { return m_isInterceptable; } }
    public bool IgnoreBlock { get { return m_ignoreBlock; } }

    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(transform).ToArray();
            }
            return m_cachedCombatEffects;
        }
    }

    /// <summary>
    /// Applies the effects to a target, from an origin.
    /// </summary>
    public void Apply(CombatTarget a_target, Transform a_origin)
    {
        // The container itself is passed, not just its effects.
        CombatEffect.Apply(this, a_target, a_origin);
    }
}
