/// <summary>
/// Stands for a combat effect container with other effects: the source, model, category and rules of the
/// container, the combat effects given (as the supplementary bash effects of a melee stun).
/// </summary>
public class CombatEffectContainerProxy : ICombatEffectContainer
{
    /// <summary>
    /// Every property except CombatEffects is read through to the wrapped container on each access.
    /// </summary>
    private ICombatEffectContainer m_container;
    private CombatEffect[] m_combatEffects;

    public CombatEffectContainerProxy(ICombatEffectContainer a_container, CombatEffect[] a_combatEffects)
    {
        m_container = a_container;
        // The array is stored as given, so later changes to it show through the proxy.
        m_combatEffects = a_combatEffects;
    }

    public Targetable Source { get { return m_container.Source; } }
    public Model Model { get { return m_container.Model; } }
    public EffectSet EffectSet { get { return m_container.EffectSet; } }
    public CombatSourceInfo CombatSourceInfo { get { return m_container.CombatSourceInfo; } }
    public CombatCategory Category { get { return m_container.Category; } }
    public CombatStage Stage { get { return m_container.Stage; } }
    public bool IsBlockable { get { return m_container.IsBlockable; } }
    public bool IsInterceptable { get { return m_container.IsInterceptable; } }
    public bool IgnoreBlock { get { return m_container.IgnoreBlock; } }
    /// <summary>
    /// Only the effect list differs from the wrapped container.
    /// </summary>
    public CombatEffect[] CombatEffects { get { return m_combatEffects; } }
}
