/*
 * Runs a three-phase special attack: an in phase, a spin phase and an out phase. Process tracks
 * the phase through the nullable timestamps m_inTime and m_spinTime. The in phase lasts
 * m_inDuration and the spin phase lasts m_spinDuration. During the spin the actor turns toward its
 * target, and the out phase ends when the out animation state exits. Animation events show and
 * hide props, apply hit effects, grant one ignored hit and open or close a parry window. A hit on
 * a player ends the spin early and applies the interrupt effects, chosen through the
 * m_useInterruptCombatEffects switch that CombatEffects reads. Complete undoes every subscription,
 * offset, prop and effect.
 */
using System.Linq;
using Fentera.Cameras;
using UnityEngine;
using UnityEngine.AI;

public class ActionSpecialGoblin : Fentera.Action, IActionTargetScore, ICombatProxyObserver, ICombatEffectContainer
{
  private AIController Controller => Actor.GetComponent<AIController>();
  private AnimatorProxy Animator => Controller.Animator;
  private NavMeshAgent NavMeshAgent => Actor.GetComponent<NavMeshAgent>();
  private Targetable Targetable => Actor.GetComponent<Targetable>();

  [SerializeField]
  private Transform m_spinEffects;

  [SerializeField]
  private Transform m_interruptEffects;

  [SerializeField]
  protected CombatSource m_combatSource;

  [SerializeField]
  private string m_animationIn = "SpecialIn";

  [SerializeField]
  private string m_animationSpin = "SpecialSpin";

  [SerializeField]
  private string m_animationOut = "SpecialOut";

  [SerializeField]
  private string m_animationTag = "Special";

  [SerializeField]
  private float m_inDuration = 4.0f;

  [SerializeField]
  private float m_spinDuration = 4.0f;

  [SerializeField]
  private float m_parryOffset;

  /// <summary>
  /// Maps the normalized distance to a 0..1 blend between the two ends of
  /// m_trackingSpeedValueRange.
  /// </summary>
  [SerializeField]
  private AnimationCurve m_trackingSpeed = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);

  /// <summary>
  /// Turn speed in degrees per second, used with Quaternion.RotateTowards.
  /// </summary>
  [SerializeField]
  private Vector2 m_trackingSpeedValueRange = new Vector2(90.0f, 180.0f);

  /// <summary>
  /// Process maps this range to 0..1 with InverseLerp on the horizontal distance to the target.
  /// </summary>
  [SerializeField]
  private Vector2 m_trackingSpeedTimeRange = new Vector2(2.0f, 10.0f);

  [SerializeField]
  private string m_timerId = "goblin_special";

  /// <summary>
  /// The upper bound of the random offset given to the timer in Start.
  /// </summary>
  [SerializeField]
  private float m_maxTimer = 20.0f;

  [SerializeField]
  private string m_drinkAttachNode;

  [SerializeField]
  private string m_flailAttachNode;

  [SerializeField]
  private string m_specialAttachNode;

  [SerializeField]
  private string m_flailHeadAttachNode;

  [SerializeField]
  private GoblinFlail m_flailPropPrefab;

  [SerializeField]
  private float m_drinkTargetScoreOffset = -2;

  /// <summary>
  /// Added to the agent's avoidancePriority only during the spin phase.
  /// </summary>
  [SerializeField]
  private int m_navAvoidancePriorityOffset = -10;

  private Targetable m_target;
  private CombatProxy m_spinProxy;
  private GoblinFlail m_flailProp = null;

  /// <summary>
  /// Non-null during the in phase. It holds the phase's start time.
  /// </summary>
  private float? m_inTime;
  /// <summary>
  /// Non-null during the spin phase. It holds the phase's start time.
  /// </summary>
  private float? m_spinTime;
  /// <summary>
  /// Non-null while the parry window is open. GetTargetScoreOffset reads it.
  /// </summary>
  private float? m_parryTime;

  /// <summary>
  /// The mask returned by CombatEffect.Apply in OnHit. StartOut or Complete reverts it.
  /// </summary>
  private int m_effectMask;
  /// <summary>
  /// The amount added to Controller.IgnoreHits, which Complete subtracts again so that the shared
  /// counter stays balanced.
  /// </summary>
  private int m_ignoreHits;
  private bool m_hasHit;
  /// <summary>
  /// Set only for the length of the interrupt Apply call, so that CombatEffects returns the
  /// interrupt list.
  /// </summary>
  private bool m_useInterruptCombatEffects;
  /// <summary>
  /// Keeps the avoidance offset from being applied or reverted twice.
  /// </summary>
  private bool m_hasOffsetNavAvoidancePriority;

  private static int AttackSpeedId = UnityEngine.Animator.StringToHash("AttackSpeed");

  protected override void Start()
  {
    base.Start();
    if (string.IsNullOrEmpty(m_timerId) == false)
      CombatManager.Instance.AddTimer(m_timerId, Time.time + UnityEngine.Random.Range(0.0f, m_maxTimer));
  }

  public override bool Begin()
  {
    if (base.Begin() == false)
      return false;

    var controller = Controller;

    CombatManager.Instance.ResetTimer(m_timerId);

    // Track target
    m_target = controller.Target;

    // Listen to combat events
    controller.OnHit += OnCombatHit;

    // Set animator parameters
    var animator = Animator;
    animator.SetStateExitedDelegate(m_animationOut, OnAnimationOutExit);
    // Attack speed is set here and refreshed on every Process tick.
    animator.SetFloat(AttackSpeedId, controller.CalculateAttackSpeed());

    var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
    if (animatorMove != null)
      animatorMove.OnMove += OnDeltaMove;

    // Listen to animation events
    var animationEvents = AnimatorEvents.Get(animator);
    animationEvents.OnAnimationEvent += OnAnimationEvent;

    // Immediately start animation
    StartIn();

    return true;
  }

  public override bool Process()
  {
    if (base.Process() == false)
      return false;

    CombatManager.Instance.ResetTimer(m_timerId);

    if (m_inTime.HasValue == true)
    {
      // For example, with Begin at time 10 and an m_inDuration of 4, the spin starts on the first
      // tick after time 14.
      if (Time.time > m_inTime.Value + m_inDuration)
      {
        // Start spin
        StopIn();
        StartSpin();
      }
    }

    if (m_spinTime.HasValue == true)
    {
      var aiTarget = m_target.GetComponent<AITarget>();
      if (aiTarget.IsTargetRepellent() == false)
      {
        // Track towards target at a varying speed
        var actorTransform = ActorTransform;
        var toTarget = m_target.transform.position - actorTransform.position;
        // Flattening the vector keeps the rotation to yaw only.
        toTarget.y = 0.0f;
        // With the defaults, a distance of 6 gives 0.5 from the range 2..10, the linear curve
        // gives 0.5, and the speed is 135 degrees per second from the range 90..180.
        var timeFactor = Mathf.InverseLerp(m_trackingSpeedTimeRange.x, m_trackingSpeedTimeRange.y, toTarget.magnitude);
        var speedFactor = m_trackingSpeed.Evaluate(timeFactor);
        float trackingSpeed = Mathf.Lerp(m_trackingSpeedValueRange.x, m_trackingSpeedValueRange.y, speedFactor);
        actorTransform.rotation = Quaternion.RotateTowards(actorTransform.rotation, Quaternion.LookRotation(toTarget), trackingSpeed * Time.deltaTime);
      }

      // Have the weapon face the direction of the flail head
      var model = Model;
      var headTransform = model.FindAttachNode(m_flailHeadAttachNode);
      var specialTransform = model.FindAttachNode(m_specialAttachNode);
      var toHead = headTransform.position - specialTransform.position;
      toHead.y = 0; // Set this place to zero so there is no up and down movement
      if (toHead.sqrMagnitude > 0.01f) // To avoid LookRotation returning a bogus rotation on zero changes in the xz-plane
      {
        toHead.Normalize();
        specialTransform.rotation = Quaternion.LookRotation(toHead);
      }

      // This also runs after StartSpin has cleared nothing else, so the spin always ends by time
      // unless OnCombatHit ends it sooner.
      if (Time.time > m_spinTime.Value + m_spinDuration)
      {
        // Start out
        StopSpin();
        StartOut();
      }
    }

    Animator.SetFloat(AttackSpeedId, Controller.CalculateAttackSpeed());

    return true;
  }

  public override void Complete()
  {
    var animator = Animator;
    // Clearing the exit delegate keeps OnAnimationOutExit from calling StopOut after the action
    // has finished.
    animator.SetStateExitedDelegate(m_animationOut, null);
    animator.ResetTrigger(m_animationIn);
    animator.ResetTrigger(m_animationSpin);
    animator.ResetTrigger(m_animationOut);

    if (animator != null && animator.Animator != null)
    {
      var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
      if (animatorMove != null)
        animatorMove.OnMove -= OnDeltaMove;
    }

    // Stop listening to animation events
    var animationEvents = AnimatorEvents.Get(animator);
    animationEvents.OnAnimationEvent -= OnAnimationEvent;

    var controller = Controller;

    // Stop listening to combat events
    controller.OnHit -= OnCombatHit;
    // This removes exactly what OnPointOfNoReturn added, which is zero if that event never fired.
    controller.IgnoreHits -= m_ignoreHits;
    m_ignoreHits = 0;

    // Disengage proxy
    if (m_spinProxy != null)
    {
      m_spinProxy.Disengage();
      m_spinProxy = null;
    }
    RevertNavAvoidancePriorityOffset();

    // Clear out any weapon or objects
    OnHideDrink();
    OnHideFlail();
    // This does nothing unless the parry window is still open.
    OnParryWindowClose();

    // The mask is non-zero only if OnHit applied effects and StartOut has not reverted them yet.
    if (m_effectMask != 0)
      CombatEffect.Revert(this, new CombatTarget(Targetable), m_effectMask);

    // Clear state data
    m_target = null;
    m_inTime = null;
    m_spinTime = null;
    m_effectMask = 0;
    m_hasHit = false;

    base.Complete();
  }

  private void StartIn()
  {
    m_inTime = Time.time;
    Animator.Trigger(m_animationIn);
  }

  private void StopIn()
  {
    m_inTime = null;
  }

  private void StartSpin()
  {
    m_spinTime = Time.time;
    Animator.Trigger(m_animationSpin);
    ApplyNavAvoidancePriorityOffset();
  }

  private void StopSpin()
  {
    m_spinTime = null;

    // Disengage proxy
    if (m_spinProxy != null)
    {
      m_spinProxy.Disengage();
      m_spinProxy = null;
    }
    RevertNavAvoidancePriorityOffset();

    // Clear weapon prop
    OnHideFlail();
  }

  private void StartOut()
  {
    Animator.Trigger(m_animationOut);

    // This reverts the spin's hit effects when the out phase begins.
    CombatEffect.Revert(this, new CombatTarget(Targetable), m_effectMask);
    m_effectMask = 0;
  }

  private void StopOut()
  {
    var controller = Controller;
    // A prone actor posts a custom stimulus instead of completing here.
    if (controller.IsProne() == true)
      PostCustomStimulus();
    else
      Complete();
  }

  private void OnAnimationOutExit(AnimatorStateInfo? a_stateInfo)
  {
    StopOut();
  }

  private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
  {
    var actorTransform = this.ActorTransform;
    // Root-motion deltas from AnimatorMove are added to the actor's transform by hand.
    actorTransform.SetPositionAndRotation(actorTransform.position + a_deltaPosition, actorTransform.rotation * a_deltaRotation);
  }

  private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
  {
    // Only events from states carrying m_animationTag are handled.
    if (a_animatorEvents.IsEventFromState(m_animationTag, a_animationEvent) == false)
      return;

    var functionName = a_animationEvent.stringParameter;
    switch (functionName)
    {
      case "show_drink": OnShowDrink(); break;
      case "hide_drink": OnHideDrink(); break;
      case "show_flail": OnShowFlail(); break;
      case "hide_flail": OnHideFlail(); break;
      case "hit": OnHit(); break;
      case "ponr": OnPointOfNoReturn(); break;
      case "parry_open": OnParryWindowOpen(); break;
      case "parry_close": OnParryWindowClose(); break;
    }
  }

  private void OnShowDrink()
  {
    var attachTransform = Model.FindAttachNode(m_drinkAttachNode);
    attachTransform.gameObject.SetActive(true);
    // The sword, shield and bow nodes are hidden while the drink is shown.
    OnHideAttachments();
  }

  private void OnHideDrink()
  {
    var attachTransform = Model.FindAttachNode(m_drinkAttachNode);
    attachTransform.gameObject.SetActive(false);
  }

  private void OnShowFlail()
  {
    var attachTransform = Model.FindAttachNode(m_flailAttachNode);
    attachTransform.gameObject.SetActive(true);
    // The prop is instantiated without a parent and linked to the attach node through Init.
    m_flailProp = Instantiate(m_flailPropPrefab);
    m_flailProp.Init(attachTransform);
  }

  private void OnHideFlail()
  {
    var attachTransform = Model.FindAttachNode(m_flailAttachNode);
    attachTransform.gameObject.SetActive(false);

    if (m_flailProp != null)
    {
      // This Activates the prop and drops the reference; the prop is not destroyed here.
      m_flailProp.Activate();
      m_flailProp = null;
    }

    OnShowAttachments();
  }

  private void OnHit()
  {
    // Only the first "hit" event in a run applies effects.
    if (m_hasHit == true)
      return;
    m_hasHit = true;

    m_effectMask = CombatEffect.Apply(this, new CombatTarget(Targetable), ActorTransform);
  }

  private void OnPointOfNoReturn()
  {
    // Limited iframes at this point to avoid any overlapping damage from first hit
    m_ignoreHits = 1;
    // This adds to the controller's shared counter rather than replacing it.
    Controller.IgnoreHits += m_ignoreHits;
  }

  private void OnParryWindowOpen()
  {
    // A second open is ignored, so the parry offset and camera priority are applied only once.
    if (m_parryTime.HasValue)
      return;

    m_parryTime = Time.time;

    CombatUtils.StartMeleeEffect(EffectSet, Model, false);

    var parent = Model.gameObject.transform.parent.gameObject;
    var target = parent.GetComponentInChildren<CameraTarget>();
    // The camera priority is 20 while the window is open and goes back to 1 when it closes.
    target.Priority = 20;

    // The parry node is raised by m_parryOffset, and the close handler lowers it by the same
    // amount.
    Model.FindAttachNode("parry").localPosition += new Vector3(0.0f, m_parryOffset, 0.0f);
  }

  private void OnParryWindowClose()
  {
    if (m_parryTime.HasValue)
    {
      m_parryTime = null;

      CombatUtils.StopMeleeEffect(EffectSet, Model, false);

      var parent = Model.gameObject.transform.parent.gameObject;
      var target = parent.GetComponentInChildren<CameraTarget>();
      target.Priority = 1;

      Model.FindAttachNode("parry").localPosition -= new Vector3(0.0f, m_parryOffset, 0.0f);
    }
  }

  private void OnCombatHit(Hit a_hit)
  {
    if (a_hit.Target == null)
      return;

    var controller = a_hit.Target.GetComponent<Controller>();
    if (controller == null)
      return;

    // Only interrupt targets that are players
    if (controller.CreatureType != CreatureType.Player)
      return;

    // Hitting a player cuts the spin short and goes straight to the out phase.
    StopSpin();
    StartOut();

    // Interrupt effects apply only when the hit player is not currently ignoring hits.
    if (controller.IgnoreHits == 0)
    {
      m_useInterruptCombatEffects = true;
      CombatEffect.Apply(this, new CombatTarget(Targetable), ActorTransform);
      m_useInterruptCombatEffects = false;
    }
  }

  private void OnShowAttachments()
  {
    ShowAttachments(true);
  }

  private void OnHideAttachments()
  {
    ShowAttachments(false);
  }

  private void ShowAttachments(bool a_show)
  {
    ShowAttachment("sword", a_show);
    ShowAttachment("shield", a_show);
    ShowAttachment("bow", a_show);
  }

  private void ShowAttachment(string a_attachNodeName, bool a_show)
  {
    var model = Model;
    var attachNodeTransform = model.FindAttachNode(a_attachNodeName);
    // A node that is missing or resolves to the model itself is skipped, so the whole model is
    // never turned off.
    if (attachNodeTransform != null && attachNodeTransform != model.transform)
      attachNodeTransform.gameObject.SetActive(a_show);
  }

  private void ApplyNavAvoidancePriorityOffset()
  {
    if (m_hasOffsetNavAvoidancePriority == false)
    {
      // For example, a priority of 50 with the default offset of -10 becomes 40 during the spin
      // and returns to 50 afterwards.
      NavMeshAgent.avoidancePriority += m_navAvoidancePriorityOffset;
      m_hasOffsetNavAvoidancePriority = true;
    }
  }

  private void RevertNavAvoidancePriorityOffset()
  {
    if (m_hasOffsetNavAvoidancePriority == true)
    {
      NavMeshAgent.avoidancePriority -= m_navAvoidancePriorityOffset;
      m_hasOffsetNavAvoidancePriority = false;
    }
  }

  #region IActionTargetScore implementation

  public float GetTargetScoreOffset(ActionMelee.Mode a_attackMode)
  {
    // While the parry window is open, this returns m_drinkTargetScoreOffset, which is -2 by
    // default.
    if (m_parryTime.HasValue == true)
      return m_drinkTargetScoreOffset;

    return 0.0f;
  }

  #endregion

  #region ICombatProxyObserver implementation

  public void OnProxyEngaged(CombatProxy a_proxy)
  {
    // Complete and StopSpin disengage the engaged proxy.
    m_spinProxy = a_proxy;
  }

  public void OnProxyDisengaged(CombatProxy a_proxy)
  {
    m_spinProxy = null;
  }

  #endregion

  #region ICombatEffectContainer implementation

  public Targetable Source => Actor.GetComponent<Targetable>();

  public Model Model => Controller.Model;
  public EffectSet EffectSet => Controller.EffectSet;

  public CombatSourceInfo CombatSourceInfo => CombatUtils.GetCombatSourceInfo(Source, m_combatSource);

  CombatCategory ICombatEffectContainer.Category => CombatCategory.Ability;

  public CombatStage Stage => CombatStage.Start;
  public bool IsBlockable => false;
  public bool IsInterceptable => false;
  public bool IgnoreBlock => false;

  private CombatEffect[] m_cachedSpinCombatEffects;
  private CombatEffect[] m_cachedInterruptCombatEffects;
  /// <summary>
  /// There are two separate caches, each built on first read from its own root, or from this object
  /// when that root is unassigned. The flag picks between them.
  /// </summary>
  public CombatEffect[] CombatEffects
  {
    get
    {
      if (m_useInterruptCombatEffects == false)
      {
        if (m_cachedSpinCombatEffects == null)
          m_cachedSpinCombatEffects = (m_spinEffects ? m_spinEffects : transform).GetChildren<CombatEffect>().ToArray();
        return m_cachedSpinCombatEffects;
      }
      if (m_cachedInterruptCombatEffects == null)
        m_cachedInterruptCombatEffects = (m_interruptEffects ? m_interruptEffects : transform).GetChildren<CombatEffect>().ToArray();
      return m_cachedInterruptCombatEffects;
    }
  }

  #endregion
}
