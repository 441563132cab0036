/*
 * Applies a set of CombatEffect components to the actor's own Targetable while the action runs,
 * acting as their effect container. Begin applies them and stores the returned mask, and Complete
 * reverts them with that mask. Effects are the children of m_effects, or of this transform when it
 * is unset, gathered on first access and cached. The container is unblockable and uninterceptable,
 * and reports no category, stage or source info.
 */
using System.Linq;
using UnityEngine;
using Fentera;

public class ActionJackAI : Action, ICombatEffectContainer
{
  [SerializeField]
  private Transform m_effects;
  private int m_effectMask;
  private CombatEffect[] m_cachedCombatEffects;

  private AIController Controller => Actor.GetComponent<AIController>();

  private Targetable Targetable => Actor.GetComponent<Targetable>();

  public override bool Begin()
  {
    if (!base.Begin())
      return false;
    m_effectMask = CombatEffect.Apply((ICombatEffectContainer) this, new CombatTarget(Targetable), Actor.transform);
    return true;
  }

  public override void Complete()
  {
    CombatEffect.Revert((ICombatEffectContainer) this, new CombatTarget(Targetable), m_effectMask);
    base.Complete();
  }

  public Targetable Source => Targetable;

  public Model Model => Controller.Model;

  public EffectSet EffectSet => Controller.EffectSet;

  public CombatSourceInfo CombatSourceInfo => (CombatSourceInfo) null;

  CombatCategory ICombatEffectContainer.Category => CombatCategory.None;

  CombatStage ICombatEffectContainer.Stage => CombatStage.None;

  public bool IsBlockable => false;

  public bool IsInterceptable => false;

  public bool IgnoreBlock => false;

  public CombatEffect[] CombatEffects
  {
    get
    {
      if (m_cachedCombatEffects == null)
        m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(!((Object) m_effects != (Object) null) ? this.transform : m_effects).ToArray<CombatEffect>();
      return m_cachedCombatEffects;
    }
  }
}
