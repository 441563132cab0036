using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Fentera;


public class ActionSelfLizardmanKing : Fentera.Action, IActionCondition, IActionTarget, ICombatEffectContainer
{
  [SerializeField] float m_anticSpeed = 0.15f;
  [SerializeField] string m_animation = "KingAbility";
  [SerializeField] string m_animationEnd = "KingAbilityEnd";
  [SerializeField] int m_shootCount = 3;
  [SerializeField] float m_shootDuration = 1.0f;
  [SerializeField] Transform m_effects;
  [SerializeField] float m_cooldown = 0.0f;

  Targetable m_targetable;
  Targetable m_target;
  float? m_parryTime;
  float m_nextAvailableTime;
  bool m_isPlayingAntic;
  bool m_isShooting;

  CombatEffect[] m_cachedCombatEffects;

  AIController Controller { get { return Actor.GetComponent<AIController>(); } }
  AnimatorProxy Animator { get { return Controller.Animator; } }
  protected Targetable Targetable { get { return m_targetable; } }
  bool IsCoolingDown { get { return m_nextAvailableTime > Time.time; } }
  float Cooldown { get { return m_cooldown*Controller.CooldownMultiplier; } }
  public float NextAvailableTime { get { return m_nextAvailableTime; } }

  protected override void Start()
  {
    base.Start();
    m_targetable = Actor.GetComponent<Targetable>();
  }

  public override bool Begin()
  {
    if (!base.Begin())
      return false;

    var controller = Controller;

    m_target = controller.Target;

    controller.OnHitBy += OnHitBy;

    m_nextAvailableTime = Time.time + Cooldown;

    var animator = Animator;

    if (animator != null)
    {
      animator.Trigger(m_animation);

#if !TURBO
      animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
      animator.SetStateExitedDelegate(m_animationEnd, OnAnimationEndExit);
      animator.SetFloat(UnityEngine.Animator.StringToHash(m_animation), 0.0f);

      var animatorEvents = AnimatorEvents.Get(animator);

      animatorEvents.OnAnimationEvent += OnAnimationEvent;
#endif // !TURBO
    }

    return true;
  }

  public override void Complete()
  {
    var controller = Controller;

    controller.OnHitBy -= OnHitBy;

    var animator = Animator;

    if (animator != null)
    {
      animator.SetStateExitedDelegate(m_animation, null);
      animator.SetStateExitedDelegate(m_animationEnd, null);

      animator.ResetTrigger(m_animation);
      animator.ResetTrigger(m_animationEnd);

      animator.SetGlobalSpeed(1.0f);

      var animatorEvents = AnimatorEvents.Get(animator);

      animatorEvents.OnAnimationEvent -= OnAnimationEvent;
    }

    OnParryWindowClose();

    m_parryTime = null;
    m_target = null;
    m_isPlayingAntic = false;
    m_isShooting = false;

    StopAllCoroutines();

    base.Complete();
  }

  void OnHitBy(Hit a_hit)
  {
    if (m_isShooting && a_hit.Effect.Container != null && (a_hit.Effect.Container.Category & (CombatCategory.Melee | CombatCategory.Ranged | CombatCategory.Ability)) != 0)
    {
      StopAllCoroutines();
      AnimationEnd();
    }
  }

  void AnimationEnd()
  {
    Animator.Trigger(m_animationEnd);
    OnParryWindowClose();
    m_isShooting = false;
  }

  void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
  {
    StartCoroutine(Shoot());
  }

  void OnAnimationEndExit(AnimatorStateInfo? a_stateInfo)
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
      case "antic_start":
        OnStartAntic();
        break;
      case "antic_stop":
        OnStopAntic();
        break;
    }
  }

  void OnStartAntic()
  {
    m_isPlayingAntic = true;
    StartCoroutine(PlayAntic());
  }

  void OnStopAntic()
  {
    m_isPlayingAntic = false;
  }

  void OnParryWindowOpen()
  {
    // NOTE: the parry state is managed globally based on the units current precept
    // In this case we could be fighting a normal Lizardman so only let the player parry this for King style attacks
    if (m_target != Player.Instance.PlayerController.Targetable)
      return;

    m_parryTime = Time.time;
    CombatUtils.StartRangedEffect(EffectSet, Model, false);
  }

  void OnParryWindowClose()
  {
    if (m_parryTime.HasValue)
      CombatUtils.StopRangedEffect(EffectSet, Model, false);
  }

  IEnumerator PlayAntic()
  {
    Animator.SetGlobalSpeed(m_anticSpeed);

    while (m_isPlayingAntic)
      yield return null;

    Animator.SetGlobalSpeed(1.0f);
  }

  IEnumerator Shoot()
  {
    m_isShooting = true;

    int shots = 0;

    while (shots++ < m_shootCount)
    {
      CombatEffect.Apply(this, new CombatTarget(Targetable), Actor.transform);

      var time = Time.time;

      while (Time.time - time < m_shootDuration)
      {
        var t = (Time.time - time)/m_shootDuration;
#if !TURBO
        Animator.SetFloat(UnityEngine.Animator.StringToHash(m_animation), t);
#endif // !TURBO

        yield return null;
      }
    }

    AnimationEnd();
  }

  #region IActionCondition

  public int CheckCost { get { return 1; } }

  public virtual bool Check()
  {
    if (IsCoolingDown)
      return false;

    return true;
  }

  #endregion // IActionCondition

  #region IActionTarget

  public Targetable Target
  {
    get { return m_target; }
  }

  #endregion // IActionTarget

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
