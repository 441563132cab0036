using System.Linq;
using UnityEngine;
using Fentera;

public class ActionSelfOrcShaman : Fentera.Action, IActionTarget, IActionAICombat, ICombatEffectContainer
{
  [SerializeField] float m_loopDuration = 2.0f;
  [SerializeField] Transform m_effects;
  [SerializeField] Transform m_warningEffectPrefab;
  [SerializeField] string m_animation = "Ability";
  [SerializeField] string m_animationOut = "AbilityEnd";
  [SerializeField] string m_timerId = null;
  [SerializeField] bool m_resetInitialTimer = false;
  [SerializeField] AnimationCurve m_inaccuracyCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
  [SerializeField] float m_inaccuracyMagnitude = 2.0f;

  Targetable m_target;
  Vector3 m_targetPosition;
  float? m_loopTime;
  bool m_hasHit;

  CombatEffect[] m_cachedCombatEffects;

  AIController Controller { get { return Actor.GetComponent<AIController>(); } }
  AnimatorProxy Animator { get { return Controller.Animator; } }
  Targetable Targetable { get { return Actor.GetComponent<Targetable>(); } }

  protected override void Start()
  {
    base.Start();

    if (!string.IsNullOrEmpty(m_timerId))
      CombatManager.Instance.AddTimer(m_timerId, m_resetInitialTimer ? Time.time : float.MinValue);
  }

  public override bool Begin()
  {
    if(!base.Begin())
      return false;

    m_target = Controller.Target;

#if !TURBO
    var animator = Animator;

    if (animator != null)
    {
      animator.Trigger(m_animation);

      animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
      animator.SetStateExitedDelegate(m_animationOut, OnAnimationOutExit);
      animator.SetFloat(UnityEngine.Animator.StringToHash("AbilityLoop"), 0.0f);
    }
#endif // !TURBO

    if (!string.IsNullOrEmpty(m_timerId))
      CombatManager.Instance.ResetTimer(m_timerId);

    return true;
  }

  public override bool Process()
  {
    if(!base.Process())
      return false;

    if (m_loopTime.HasValue)
    {
      var progress = Mathf.Clamp01((Time.time-m_loopTime.Value)/m_loopDuration);

#if !TURBO
      Animator.SetFloat(UnityEngine.Animator.StringToHash("AbilityLoop"), progress);
#endif // !TURBO

      if (progress == 1.0f)
      {
        m_loopTime = null;
        OnHit();
      }
    }

    return true;
  }

  public override void Complete()
  {
#if !TURBO
    var animator = Animator;

    if (animator != null)
    {
      animator.SetStateExitedDelegate(m_animation, null);
      animator.SetStateExitedDelegate(m_animationOut, null);
      animator.ResetTrigger(m_animation);
    }
#endif // !TURBO

    var transitioning = CombatUtils.IsTransitioningToCombat(this);

    if (!transitioning)
      AIManager.Instance.OnCombatantRangedAttack(m_target, Controller, m_hasHit);

    m_target = null;
    m_loopTime = null;
    m_hasHit = false;

    CancelInvoke();

    base.Complete();
  }

  void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
  {
    m_targetPosition = m_target.transform.position;

    var lengthNorm = Mathf.Clamp01(m_inaccuracyCurve.Evaluate(Random.value));
    var length = lengthNorm*m_inaccuracyMagnitude;

    if (length > 0.0f)
    {
      var offset = Quaternion.AngleAxis(Random.Range(-180.0f, 180.0f), transform.up)*Vector3.forward*length;

      m_targetPosition += offset;
    }

    Instantiate(m_warningEffectPrefab, m_targetPosition, Quaternion.identity);

    m_loopTime = Time.time;
  }

  void OnAnimationOutExit(AnimatorStateInfo? a_stateInfo)
  {
    Complete();
  }

  void OnHit()
  {
    m_hasHit = true;
    CombatEffect.Apply(this, new CombatTarget(m_targetPosition), Actor.transform);
  }

  #region IActionTarget

  public Targetable Target
  {
    get { return m_target; }
  }

  #endregion // IActionTarget

  #region IActionAICombat

  public bool IsPolite { get { return false; } }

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
