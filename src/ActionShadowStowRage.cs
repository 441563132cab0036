/*
 * Applies a set of combat effects to the actor for a fixed time as an Action. Begin applies the
 * effects to the actor, keeps the returned mask and increments a shared counter. Process completes
 * the action once m_stowDuration has passed. Complete reverts the effects with the same mask and
 * decrements the counter, so the counter stays balanced.
 */
using System.Linq;
using UnityEngine;

public class ActionShadowStowRage : Fentera.Action, ICombatEffectContainer
{
  [SerializeField]
  private float m_stowDuration;
  [SerializeField]
  private Transform m_effects;
  [SerializeField]
  protected CombatSource m_combatSource;
  [SerializeField]
  private string m_counterId = "raged_shadows_count";
  private const int COUNTER_DELTA = 1;
  /// <summary>
  /// Returned by Apply and handed back to Revert, so Revert receives the same mask that Apply
  /// returned.
  /// </summary>
  private int m_effectMask;
  private float m_completeTime;
  private Controller m_controller;
  private CombatEffect[] m_cachedCombatEffects;

  protected override void Start()
  {
    base.Start();
    this.m_controller = this.Actor.GetComponent<Controller>();
  }

  public override bool Begin()
  {
    if (!base.Begin())
      return false;
    this.m_completeTime = Time.time + this.m_stowDuration;
    this.m_effectMask = CombatEffect.Apply((ICombatEffectContainer) this, new CombatTarget(this.ActorTargetable), this.ActorTransform);
    CombatManager.Instance.AddCounter(this.m_counterId, 1);
    return true;
  }

  public override bool Process()
  {
    if (!base.Process())
      return false;
    // With m_stowDuration 0, this is already true on the first Process call after Begin.
    if ((double) this.m_completeTime <= (double) Time.time)
      this.Complete();
    return true;
  }

  public override void Complete()
  {
    CombatEffect.Revert((ICombatEffectContainer) this, new CombatTarget(this.ActorTargetable), this.m_effectMask);
    CombatManager.Instance.AddCounter(this.m_counterId, -1);
    base.Complete();
  }

  public Targetable Source => this.Actor.GetComponent<Targetable>();

  public Model Model => this.m_controller.Model;

  public EffectSet EffectSet => this.m_controller.EffectSet;

  public CombatSourceInfo CombatSourceInfo
  {
    get => CombatUtils.GetCombatSourceInfo(this.Source, this.m_combatSource);
  }

  CombatCategory ICombatEffectContainer.Category => CombatCategory.Ability;

  public CombatStage Stage => CombatStage.Start;

  public bool IsBlockable => false;

  public bool IsInterceptable => false;

  public bool IgnoreBlock => false;

  public CombatEffect[] CombatEffects
  {
    get
    {
      // Built once from the CombatEffect children of m_effects, or of this transform when
      // m_effects is unset.
      return this.m_cachedCombatEffects ?? (this.m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(this.m_effects != (UnityEngine.Object) null ? this.m_effects : this.transform).ToArray<CombatEffect>());
    }
  }
}
