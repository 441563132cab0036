/*
 * Base for effects that attach a CombatBuff to the target's Controller; each subclass supplies
 * only CreateBuff and its settings. The buff also acts as an effect container. Its effects are its
 * child CombatEffect components, cached on first read, and it forwards Model, EffectSet and
 * CombatSourceInfo from the container that applied it.
 */
using System.Linq;

using UnityEngine;

public abstract class CombatEffectBuff : CombatEffect, ICombatEffectContainer
{
    #region Editor
    [SerializeField] private string m_group;
    [SerializeField] private int m_maximumStacks;
    /// <summary>
    /// When false, Revert does nothing and the buff stays on the target.
    /// </summary>
    [SerializeField] private bool m_revertable = false;
    #endregion
    private CombatEffect[] m_cachedCombatEffects = null;

    public string Group { get { return m_group; } }
    public int MaximumStackCount { get { return m_maximumStacks; } }

    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller target = a_context.Target.Targetable.GetComponent<Controller>();
            if (target != null)
            {
                CombatBuff buff = CreateBuff(target);
                target.AddBuff(buff);
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        if (!m_revertable)
            return;

        if (a_context.Target.Targetable != null)
        {
            Controller target = a_context.Target.Targetable.GetComponent<Controller>();
            if (target != null)
            {
                target.ClearBuff(this);
            }
        }
    }
    
    protected abstract CombatBuff CreateBuff(Controller a_targetController);

    public override string ToString()
    {
        // The description joins the child effects' texts with commas.
        return string.Join(", ", CombatEffects.Select(e => e.ToString()).ToArray());
    }

    /// <summary>
    /// These read through Container, so they work only after the static Apply has set Container.
    /// </summary>
    public Model Model { get { return Container.Model; } }
    public EffectSet EffectSet { get { return Container.EffectSet; } }
    public CombatSourceInfo CombatSourceInfo { get { return Container.CombatSourceInfo; } }
    /// <summary>
    /// As a container the buff reports any category, the Hit stage, and not blockable, not
    /// interceptable and not block-ignoring.
    /// </summary>
    public CombatCategory Category { get { return CombatCategory.Any; } }
    public CombatStage Stage { get { return CombatStage.Hit; } }
    public bool IsBlockable { get { return false; } }
    public bool IsInterceptable { get { return false; } }
    public bool IgnoreBlock { get { return false; } }
    public CombatEffect[] CombatEffects
    {
        get
        {
            // Children are collected once, so components added or removed later are not seen.
            if (m_cachedCombatEffects == null)
            {
                m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(this.transform).ToArray();
            }
            return m_cachedCombatEffects;
        }
    }
}
