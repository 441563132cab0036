using System.Linq;
using UnityEngine;
using Fentera;


public class ActionSelfSkeletonKing : Fentera.Action, IActionCondition, IActionAICombat, ICombatEffectContainer
{
  [SerializeField] string m_animation = "KingAbility";
  [SerializeField] string m_animationOut = "KingAbilityEnd";
  [SerializeField] string m_animationVariable = "King";
  [SerializeField] float m_scrubDuration = 5.0f;
  [SerializeField] int m_hitsToCancel = 3;
  [SerializeField] Transform m_effects;
  [SerializeField] float m_cooldown = 0.0f;

  Targetable m_targetable;
  float? m_scrubTime;
  float? m_parryTime;
  float m_nextAvailableTime;
  int m_hits;

  CombatEffect[] m_cachedCombatEffects;

  AIController Controller { get { return Actor.GetComponent<AIController>(); } }
  AnimatorProxy Animator { get { return Controller.Animator; } }
  Targetable Targetable { get { return Actor.GetComponent<Targetable>(); } }
  bool IsCoolingDown { get { return m_nextAvailableTime > Time.time; } }
  float Cooldown { get { return m_cooldown*Controller.CooldownMultiplier; } }

  protected override void Start()
  {
    base.Start();
    m_targetable = Actor.GetComponent<Targetable>();
  }

  public override bool Begin()
  {
    if (!base.Begin())
      return false;

    m_nextAvailableTime = Time.time + Cooldown;

    var animator = Animator;

    if (animator != null)
    {
      animator.Trigger(m_animation);

#if !TURBO
      animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
      animator.SetStateExitedDelegate(m_animationOut, OnAnimationOutExit);
      animator.SetFloat(UnityEngine.Animator.StringToHash(m_animationVariable), 0.0f);

      var animatorEvents = AnimatorEvents.Get(animator);

      animatorEvents.OnAnimationEvent += OnAnimationEvent;
#endif // !TURBO
    }

    Controller.OnHitBy += OnHitBy;

    return true;
  }

  public override bool Process()
  {
    if(!base.Process())
      return false;

    if (m_scrubTime.HasValue)
    {
      var progress = Mathf.Clamp01((Time.time-m_scrubTime.Value)/m_scrubDuration);

#if !TURBO
      Animator.SetFloat(UnityEngine.Animator.StringToHash(m_animationVariable), progress);
#endif // !TURBO

      if (progress == 1.0f)
        m_scrubTime = null;
    }

    return true;
  }

  public override void Complete()
  {
    var animator = Animator;

    if (animator != null)
    {
      animator.SetStateExitedDelegate(m_animation, null);
      animator.SetStateExitedDelegate(m_animationOut, null);

      animator.ResetTrigger(m_animation);

#if !TURBO
      animator.ResetTrigger("Idle");

      var animatorEvents = AnimatorEvents.Get(animator);

      animatorEvents.OnAnimationEvent -= OnAnimationEvent;
#endif // !TURBO
    }

    Controller.OnHitBy -= OnHitBy;

    OnParryWindowClose();

    m_parryTime = null;
    m_scrubTime = null;
    m_hits = 0;

    base.Complete();
  }

  void OnHitBy(Hit a_hit)
  {
    if (m_scrubTime.HasValue && a_hit.Effect.Container != null && (a_hit.Effect.Container.Category & (CombatCategory.Melee | CombatCategory.Ranged | CombatCategory.Ability)) != 0)
    {
      if (++m_hits >= m_hitsToCancel)
      {
#if !TURBO
        Animator.Trigger("Idle");
#endif // !TURBO
        Complete();
      }
    }
  }

  void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
  {
    m_scrubTime = Time.time;
    CombatEffect.Apply(this, new CombatTarget(Targetable), Actor.transform);
  }

  void OnAnimationOutExit(AnimatorStateInfo? a_stateInfo)
  {
    Complete();
  }

  void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
  {
    if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
      return;

    switch (a_animationEvent.stringParameter)
    {
      case "parry":
        OnParryWindowOpen();
        break;
    }
  }

  void OnParryWindowOpen()
  {
    if (m_targetable.Team == TeamType.Player)
      return;

    m_parryTime = Time.time;
    CombatUtils.StartRangedEffect(EffectSet, Model, false);
  }

  void OnParryWindowClose()
  {
    if (m_parryTime.HasValue)
      CombatUtils.StopRangedEffect(EffectSet, Model, false);
  }

  #region IActionCondition

  public int CheckCost { get { return 1; } }

  public bool Check()
  {
    if (IsCoolingDown)
      return false;

    return true;
  }

  #endregion // IActionCondition

  #region IActionAICombat

  public bool IsPolite { get { return true; } }

  #endregion // IActionAICombat

  #region ICombatEffectContainer

  public Targetable Source { get { return Targetable; } }

  public Model Model { get { return Controller.Model; } }

  public EffectSet EffectSet { get { return Controller.EffectSet; } }

  public CombatSourceInfo CombatSourceInfo { get { return null; } }

  CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.Ability; } }

  CombatStage ICombatEffectContainer.Stage { get { return CombatStage.Damage; } }

  public bool IsBlockable { get { return false; } }

  public bool IsInterceptable { get { return false; } }

  public bool IgnoreBlock { get { return false; } }

  public CombatEffect[] CombatEffects
  {
    get
    {
      if (m_cachedCombatEffects == null)
        m_cachedCombatEffects = (m_effects != null ? m_effects : transform).GetChildren<CombatEffect>().ToArray();

      return m_cachedCombatEffects;
    }
  }

  #endregion // ICombatEffectContainer
}
