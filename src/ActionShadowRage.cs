/*
 * Drives a shadow actor's rage ability through the Action lifecycle. Begin resets a shared timer,
 * counts the actor in a shared counter, hooks animator callbacks, shows the rage indicators, hides
 * the default ones and plays the in animation. Process keeps the timer reset while running. After
 * m_inDuration, Process applies the buff combat effects to the actor itself and plays the out
 * animation. When the out animation exits, the action completes, unless the controller is prone.
 * Complete unhooks everything, restores avoidance, ignored hits, the parry window and the
 * indicators, and decrements the counter.
 */
using System.Linq;
using UnityEngine;

public class ActionShadowRage : Fentera.Action, IActionTargetScore, ICombatEffectContainer
{
  private static int AttackSpeedId = UnityEngine.Animator.StringToHash("AttackSpeed");
  [SerializeField]
  private string m_animationIn = "RageIn";
  [SerializeField]
  private string m_animationOut = "RageOut";
  [SerializeField]
  private float m_inDuration = 4f;
  [SerializeField]
  private string m_timerId = "shadow_rage";
  [SerializeField]
  private string m_counterId = "raged_shadows_count";
  [SerializeField]
  private float m_maxTimer = 20f;
  [SerializeField]
  private string m_rageOverheadIndicatorEffectEvent = "rage_overhead_indicator";
  [SerializeField]
  private string m_rageOffscreenIndicatorEffectEvent = "rage_offscreen_indicator";
  [SerializeField]
  private Transform m_buffEffects;
  [SerializeField]
  protected CombatSource m_combatSource;
  [SerializeField]
  private float m_targetScoreOffset = -2f;
  [SerializeField]
  private float m_parryOffset;
  private const string EFFECT_START_SUFFIX = "_start";
  private const string EFFECT_STOP_SUFFIX = "_stop";
  private const int COUNTER_DELTA = 1;
  private float? m_inTime;
  private float? m_parryTime;
  private int m_ignoreHits;
  /// <summary>
  /// A value of -1 means hidden. Incrementing from -1 to 0 fires the "_start" event, and setting -1
  /// fires "_stop".
  /// </summary>
  private int m_offscreenRageIndicatorVisible = -1;
  private int m_overheadRageIndicatorVisible = -1;
  private int m_defaultAvoidancePriority;
  /// <summary>
  /// The actor's normal indicators are shown while this is 0 or more. Decrementing it to -1 in
  /// Begin hides them.
  /// </summary>
  private int m_defaultIndicatorsVisible;
  private Controller m_controller;
  private UnityEngine.AI.NavMeshAgent m_navMeshAgent;
  /// <summary>
  /// Filled on first access to CombatEffects and reused after that.
  /// </summary>
  private CombatEffect[] m_cachedBuffCombatEffects;

  private AnimatorProxy Animator => this.m_controller.Animator;

  private Targetable Targetable => this.Actor.GetComponent<Targetable>();

  private int DefaultIndicatorsVisible
  {
    get => this.m_defaultIndicatorsVisible;
    set
    {
      if (this.m_defaultIndicatorsVisible == value)
        return;
      this.m_defaultIndicatorsVisible = value;
      this.m_controller.SetIndicatorsVisible((double) this.m_defaultIndicatorsVisible >= 0.0);
    }
  }

  private int OffscreenRageIndicatorsVisible
  {
    get => this.m_offscreenRageIndicatorVisible;
    set
    {
      if (this.m_offscreenRageIndicatorVisible == value)
        return;
      this.m_offscreenRageIndicatorVisible = value;
      string effectId = this.m_rageOffscreenIndicatorEffectEvent + (this.m_offscreenRageIndicatorVisible < 0 ? "_stop" : "_start");
      this.EffectSet.Trigger(effectId, this.Model);
    }
  }

  private int OverheadRageIndicatorsVisible
  {
    get => this.m_overheadRageIndicatorVisible;
    set
    {
      if (this.m_overheadRageIndicatorVisible == value)
        return;
      this.m_overheadRageIndicatorVisible = value;
      string effectId = this.m_rageOverheadIndicatorEffectEvent + (this.m_overheadRageIndicatorVisible < 0 ? "_stop" : "_start");
      this.EffectSet.Trigger(effectId, this.Model);
    }
  }

  protected override void Start()
  {
    base.Start();
    this.m_controller = this.Actor.GetComponent<Controller>();
    this.m_navMeshAgent = this.Actor.GetComponent<UnityEngine.AI.NavMeshAgent>();
    this.m_defaultAvoidancePriority = this.m_navMeshAgent.avoidancePriority;
    // With no timer id, no timer is registered. The timer is added with a value of the current
    // time plus a random amount between 0 and m_maxTimer seconds, so with 20 it lands up to 20 s
    // ahead.
    if (string.IsNullOrEmpty(this.m_timerId))
      return;
    CombatManager.Instance.AddTimer(this.m_timerId, Time.time + Random.Range(0.0f, this.m_maxTimer));
  }

  public override bool Begin()
  {
    if (!base.Begin())
      return false;
    CombatManager.Instance.ResetTimer(this.m_timerId);
    CombatManager.Instance.AddCounter(this.m_counterId, 1);
    AnimatorProxy animator = this.Animator;
    // Ending the out animation is what finishes the action, through OnAnimationOutExit and then
    // StopOut.
    animator.SetStateExitedDelegate(this.m_animationOut, new AnimatorProxy.AnimationExitedDelegate(this.OnAnimationOutExit));
    animator.SetFloat(ActionShadowRage.AttackSpeedId, this.m_controller.CalculateAttackSpeed());
    AnimatorMove component = animator.Animator.GetComponent<AnimatorMove>();
    if ((UnityEngine.Object) component != (UnityEngine.Object) null)
      component.OnMove += new AnimatorMove.MoveDelegate(this.OnDeltaMove);
    AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
    animatorEvents.OnAnimationEvent += new AnimatorEvents.AnimationEventDelegate(this.OnAnimationEvent);
    // Priority 0 is the most important in NavMesh avoidance, so other agents steer around the
    // raging actor. Complete restores the value stored in Start.
    this.m_navMeshAgent.avoidancePriority = 0;
    ++this.OverheadRageIndicatorsVisible;
    ++this.OffscreenRageIndicatorsVisible;
    --this.DefaultIndicatorsVisible;
    this.StartIn();
    return true;
  }

  public override bool Process()
  {
    if (!base.Process())
      return false;
    CombatManager.Instance.ResetTimer(this.m_timerId);
    // With the in animation started at 10 and m_inDuration 4, this runs on the first frame after
    // time 14. StopIn clears m_inTime, so the buff is applied and the out animation is triggered
    // only once.
    if (this.m_inTime.HasValue && (double) Time.time > (double) this.m_inTime.Value + (double) this.m_inDuration)
    {
      this.StopIn();
      this.OverheadRageIndicatorsVisible = -1;
      this.OffscreenRageIndicatorsVisible = -1;
      this.DefaultIndicatorsVisible = 0;
      CombatEffect.Apply((ICombatEffectContainer) this, new CombatTarget(this.Targetable), this.ActorTransform);
      this.StartOut();
    }
    this.Animator.SetFloat(ActionShadowRage.AttackSpeedId, this.m_controller.CalculateAttackSpeed());
    return true;
  }

  public override void Complete()
  {
    AnimatorProxy animator = this.Animator;
    animator.SetStateExitedDelegate(this.m_animationOut, (AnimatorProxy.AnimationExitedDelegate) null);
    animator.ResetTrigger(this.m_animationIn);
    animator.ResetTrigger(this.m_animationOut);
    if (animator != null && (UnityEngine.Object) animator.Animator != (UnityEngine.Object) null)
    {
      AnimatorMove component = animator.Animator.GetComponent<AnimatorMove>();
      if ((UnityEngine.Object) component != (UnityEngine.Object) null)
        component.OnMove -= new AnimatorMove.MoveDelegate(this.OnDeltaMove);
    }
    AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
    animatorEvents.OnAnimationEvent -= new AnimatorEvents.AnimationEventDelegate(this.OnAnimationEvent);
    // Removes exactly the count added at the point of no return, then zeroes it, so a later
    // Complete subtracts nothing.
    this.m_controller.IgnoreHits -= this.m_ignoreHits;
    this.m_ignoreHits = 0;
    // Closes a parry window that may still be open, undoing its camera priority and attach-node
    // offset.
    this.OnParryWindowClose();
    this.m_inTime = new float?();
    this.m_navMeshAgent.avoidancePriority = this.m_defaultAvoidancePriority;
    this.OverheadRageIndicatorsVisible = -1;
    this.OffscreenRageIndicatorsVisible = -1;
    this.DefaultIndicatorsVisible = 0;
    CombatManager.Instance.AddCounter(this.m_counterId, -1);
    base.Complete();
  }

  private void StartIn()
  {
    this.m_inTime = new float?(Time.time);
    this.Animator.Trigger(this.m_animationIn);
  }

  private void StopIn() => this.m_inTime = new float?();

  private void StartOut() => this.Animator.Trigger(this.m_animationOut);

  private void StopOut()
  {
    // When the controller is prone, a custom stimulus is posted instead of completing the action
    // here.
    if (this.m_controller.IsProne())
      this.PostCustomStimulus();
    else
      this.Complete();
  }

  private void OnAnimationOutExit(AnimatorStateInfo? a_stateInfo) => this.StopOut();

  private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
  {
    Transform actorTransform = this.ActorTransform;
    actorTransform.SetPositionAndRotation(actorTransform.position + a_deltaPosition, actorTransform.rotation * a_deltaRotation);
  }

  private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
  {
    // Only events raised from the in or out animation states are handled. Any other string
    // parameter is ignored.
    if (!a_animatorEvents.IsEventFromState(this.m_animationIn, a_animationEvent) && !a_animatorEvents.IsEventFromState(this.m_animationOut, a_animationEvent))
      return;
    string stringParameter = a_animationEvent.stringParameter;
    if (stringParameter == null)
      return;
    switch (stringParameter)
    {
      case "ponr":
        this.OnPointOfNoReturn();
        break;
      case "parry_open":
        this.OnParryWindowOpen();
        break;
      case "parry_close":
        this.OnParryWindowClose();
        break;
    }
  }

  /// <summary>
  /// From this point the rage indicators are dropped, the default indicators return, and the
  /// controller ignores hits, by one count that Complete removes.
  /// </summary>
  private void OnPointOfNoReturn()
  {
    this.OverheadRageIndicatorsVisible = -1;
    this.OffscreenRageIndicatorsVisible = -1;
    this.DefaultIndicatorsVisible = 0;
    this.m_ignoreHits = 1;
    this.m_controller.IgnoreHits += this.m_ignoreHits;
  }

  private void OnParryWindowOpen()
  {
    // m_parryTime pairs open with close, so a repeated open cannot add the offset or start the
    // effect twice.
    if (this.m_parryTime.HasValue)
      return;
    this.m_parryTime = new float?(Time.time);
    CombatUtils.StartMeleeEffect(this.EffectSet, this.Model);
    GameObject gameObject = this.Model.gameObject.transform.parent.gameObject;
    Fentera.Cameras.CameraTarget componentInChildren = gameObject.GetComponentInChildren<Fentera.Cameras.CameraTarget>();
    // The camera target raised here is dropped back to 1 when the window closes.
    componentInChildren.Priority = 20f;
    this.Model.FindAttachNode("parry").localPosition += new Vector3(0.0f, this.m_parryOffset, 0.0f);
  }

  private void OnParryWindowClose()
  {
    if (!this.m_parryTime.HasValue)
      return;
    this.m_parryTime = new float?();
    CombatUtils.StopMeleeEffect(this.EffectSet, this.Model);
    GameObject gameObject = this.Model.gameObject.transform.parent.gameObject;
    Fentera.Cameras.CameraTarget componentInChildren = gameObject.GetComponentInChildren<Fentera.Cameras.CameraTarget>();
    componentInChildren.Priority = 1f;
    this.Model.FindAttachNode("parry").localPosition -= new Vector3(0.0f, this.m_parryOffset, 0.0f);
  }

  public float GetTargetScoreOffset(ActionMelee.Mode a_attackMode)
  {
    // While the parry window is open, the actor's target score shifts by m_targetScoreOffset (-2
    // by default). Otherwise the offset is 0.
    return !this.m_parryTime.HasValue ? 0.0f : this.m_targetScoreOffset;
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
      // Uses the CombatEffect children of m_buffEffects, or of this action's own transform when
      // none is assigned.
      return this.m_cachedBuffCombatEffects ?? (this.m_cachedBuffCombatEffects = ObjectUtils.GetChildren<CombatEffect>(this.m_buffEffects != (UnityEngine.Object) null ? this.m_buffEffects : this.transform).ToArray<CombatEffect>());
    }
  }
}
