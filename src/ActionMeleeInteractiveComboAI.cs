using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using Fentera.UI;

/// <summary>
/// AI combo. Begin starts m_attacks[0]. A later entry only starts when Counter is called. A normal
/// exit after the hit frame completes the action, or its out animation does.
/// </summary>
public class ActionMeleeInteractiveComboAI : Fentera.Action, IActionParry, IActionTarget, IActionAICombat, IActionCondition, IActionCooldown, ICombatEffectContainer
{
  [Serializable]
  public class Attack
  {
    public CombatSource CombatSource;
    public float Distance;
    public AnimationCurve Curve;
    public int StartFrame;
    public int Frames;
    public float IdealSeparation;
    public string Animation;
    [Tooltip("Optionally wait for out animation before action completes.")]
    public string AnimationOut;
    public Transform Effect;
    public bool IsBlockable;
    public bool IsPausable;
    public bool IsInterceptable;
    public bool IsPushBack;
    public float MaximumSeparation;
    public float MaximumAngle;

    // Cached combat effects
    private CombatEffect[] m_cachedCombatEffects;

    /// <summary> Get all the combat effects for the action </summary>
    public CombatEffect[] GetCombatEffects(Transform a_transform)
    {
      // Built on first call. The choice between Effect and the given transform is never revisited.
      if (m_cachedCombatEffects == null)
      {
        m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(Effect != null ? Effect : a_transform).ToArray();
      }

      return m_cachedCombatEffects;
    }
  }

  // Serialized Properties
  [SerializeField]
  private float m_cooldown;
  [SerializeField]
  private string m_timerId;
  [SerializeField]
  private bool m_setInitialTimer = false;
  [SerializeField]
  private Attack[] m_attacks;
  [SerializeField]
  private string m_trailStart = "a9_racer_trail";
  [SerializeField]
  private string m_trailStop = "a9_racer_trail_stop";
  [SerializeField]
  private bool m_takeNavMeshPriority = true;
  [SerializeField]
  private float m_rotationAngle = 60.0f;
  [SerializeField]
  private float m_rotationRate = 90.0f;

  // Internal Members
  private AIController m_controller;
  private Destroyable m_destroyable;
  private Targetable m_targetable;
  private Targetable m_target;
  private Actor m_targetActor;
  private float? m_parryTime;
  private float m_nextAvailableTime;
  private bool m_trail;
  private string m_currentAnimation;
  private string m_currentAnimationOut;
  private int m_attackIndex;
  private bool m_hasHit;
  private bool m_hasReachedHit;
  private bool m_countered;
  private int m_counteredCount;
  private bool m_dodged;

  private bool m_clearedIgnoreHits;
  private int m_clearIgnoreHitsFrame;

  private Attack m_currentAttack;
  private float m_moving;
  private float m_lastDistance;

  private UnityEngine.AI.NavMeshAgent m_navMeshAgent;

  /// <summary> Gets the attack count </summary>
  public int AttackCount { get { return m_attacks.Length; } }

  /// <summary> Gets the counter count </summary>
  public int CounteredCount { get { return m_counteredCount; } }

  /// <summary> Gets the animator </summary>
  private AnimatorProxy Animator { get { return m_controller.Animator; } }

  /// <summary> Gets the cooldown </summary>
  private float Cooldown
  {
    // E.g. a 4 s cooldown with multiplier 0.5 gives 2 s.
    get { return m_cooldown * m_controller.CooldownMultiplier; }
  }

  /// <summary> Gets if the attack can land </summary>
  private bool CanHit
  {
    get
    {
      var distance = m_targetable.Distance(m_target);
      var angle = m_targetable.Angle(m_target);
      // A zero MaximumSeparation or MaximumAngle disables that check. Separation scales with
      // AIScale: 2 × 1.5 lands only under 3.
      var canHit = (m_currentAttack.MaximumSeparation == 0.0f || distance < m_currentAttack.MaximumSeparation * m_controller.AIScale) &&
        (m_currentAttack.MaximumAngle == 0.0f || angle < m_currentAttack.MaximumAngle);

      //Check if the target was dodge while performing the attack...
      if (canHit && !m_currentAttack.IsBlockable)
      {
        var actor = m_target.GetComponent<Actor>();
        if (actor != null)
        {
          var dodgeAction = actor.GetRunningAction<ActionDodge>();
          if (dodgeAction != null)
          {
            canHit &= !dodgeAction.IsDucking;
          }
        }
      }

      return canHit;
    }
  }

  /// <summary> Start method </summary>
  protected override void Start()
  {
    base.Start();

    m_controller = Actor.GetComponent<AIController>();
    m_targetable = Actor.GetComponent<Targetable>();
    m_destroyable = Actor.GetComponent<Destroyable>();
    m_navMeshAgent = Actor.GetComponent<UnityEngine.AI.NavMeshAgent>();

    if (!string.IsNullOrEmpty(m_timerId))
    {
      // m_setInitialTimer starts the shared timer now instead of at float.MinValue.
      CombatManager.Instance.AddTimer(m_timerId, m_setInitialTimer ? Time.time : float.MinValue);
    }
  }

  /// <summary> Handle the execution start </summary>
  public override bool Begin()
  {
    // Cannot use without a target
    if (m_controller.Target == null) { return false; }

    if (!base.Begin()) { return false; }

    // Cannot use if dead
    if (m_destroyable.IsDead) { return false; }

    // Set the tracking props
    m_hasHit = false;
    m_hasReachedHit = false;
    m_countered = false;
    m_counteredCount = 0;
    m_dodged = false;
    m_currentAnimation = string.Empty;
    m_currentAnimationOut = string.Empty;
    m_attackIndex = 0;
    m_currentAttack = null;
    // The cooldown counts from Begin, not from completion.
    m_nextAvailableTime = Time.time + Cooldown;
    m_clearedIgnoreHits = false;
    // Paired with ResetIgnoreHits, which decrements only once per run, from either Counter or
    // Complete.
    m_controller.IgnoreHits++;
    m_target = m_controller.Target;
    if (m_target != null) { m_targetActor = m_target.GetComponent<Actor>(); }

    // Lower avoidancePriority values take precedence on a NavMeshAgent. Complete adds the 3 back.
    if (m_takeNavMeshPriority) { m_navMeshAgent.avoidancePriority -= 3; }

    // Save off the animator to reduce the complexity and initiate the animations
    var animator = this.Animator;
    if (animator != null)
    {
      // Hook up to the move events for the parent object incase it is a sibling
      if (animator.Animator != null)
      {
        var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
        if (animatorMove != null)
        {
          animatorMove.OnMove += OnDeltaMove;
        }
      }

      // Set all possible animations to closed
      foreach (var attack in m_attacks)
      {
        animator.SetStateExitedDelegate(attack.Animation, OnAnimationExit);
        if (!string.IsNullOrEmpty(attack.AnimationOut))
        {
          animator.SetStateExitedDelegate(attack.AnimationOut, OnAnimationOutExit);
        }
      }

      // Set the attack speed
      animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());

      //Activate the first attack...
      TriggerNextAttack();

      var animatorEvents = AnimatorEvents.Get(animator);
      animatorEvents.OnAnimationEvent += OnAnimationEvent;
    }

    return true;
  }

  /// <summary> Handle the execution process </summary>
  public override bool Process()
  {
    if (!base.Process()) { return false; }

    //If there is no target, then complete the action...
    if (m_target == null)
    {
      Complete();
      return false;
    }

    if (!m_hasReachedHit && !m_dodged)
    {
      // A target repellent at level 1 cancels the attack.
      if (m_target.AITarget.IsTargetRepellent(1))
      {
        m_target = null;
        Complete();
        return false;
      }

      //Rotate the owner to face the target.
      var ownerTransform = ActorTransform;
      var vect = m_target.transform.position - ownerTransform.position;
      vect.y = 0;
      vect.Normalize();
      if (vect.sqrMagnitude > 0.0f)
      {
        var targetRotation = Quaternion.LookRotation(vect);
        var currentRotation = ownerTransform.rotation;

        var angle = Quaternion.Angle(targetRotation, currentRotation);
        // Tracking only applies while the target is within m_rotationAngle of facing, at
        // m_rotationRate degrees per second. Beyond that the heading is kept.
        if (angle < m_rotationAngle)
        {
          var a_step = m_rotationRate * Time.deltaTime;
          if (a_step != 0.0f)
          {
            ownerTransform.rotation = Quaternion.RotateTowards(currentRotation, targetRotation, a_step);
          }
        }
      }

      //Check to see if target is dodge and attack is dodgeable...
      var dodgeAction = m_targetActor != null ? m_targetActor.GetRunningAction<IActionDodge>() : null;
      // A dodge only counts while the parry window is open. m_dodged is reset only in Begin, so
      // tracking stays off for the rest of this run.
      if (dodgeAction != null && m_parryTime != null)
      {
        m_dodged = true;
      }
      else
      {
        // Frames are counted at 30 per second: 15 frames means 0.5 s of movement from m_moving.
        var duration = (float)m_currentAttack.Frames / 30.0f;
        if (duration > 0.0f && !m_hasHit && !m_countered && !m_dodged)
        {
          var progress = Mathf.Clamp01((Time.time - m_moving) / duration);
          MoveToProgress(progress);
        }
      }
    }

    //Force animator to consistently use the attack speed multiplier
    Animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());

    return true;
  }

  private void MoveToProgress(float a_progress)
  {
    // calculate the current distance
    var distance = Mathf.Clamp01(m_currentAttack.Curve.Evaluate(a_progress)) * m_currentAttack.Distance;
    var move = distance - m_lastDistance;
    var t = ActorTransform;
    var currentDist = (m_target.transform.position - t.position).magnitude;
    // Stops at IdealSeparation, and backs off if already closer. E.g. distance 2.5, step 1,
    // separation 2 clamps the step to 0.5.
    if ((currentDist - move) < m_currentAttack.IdealSeparation)
    {
      move = currentDist - m_currentAttack.IdealSeparation;
    }

    //Apply lerp move if not 0
    if (move != 0.0f)
    {
      // Calculate the move direction
      var dist = t.forward;
      // Once countered, the step follows the actor's forward rather than the target.
      if ((m_target != null) && !m_countered)
      {
        dist = m_target.transform.position - t.position;
      }

      dist.y = 0;
      dist.Normalize();

      // calculate the move
      var newMove = dist * move;

      m_navMeshAgent.Move(newMove);
    }

    //Save off the current distance
    m_lastDistance = distance;
  }

  /// <summary> Handles the ending of execution </summary>
  public override void Complete()
  {
    if (!string.IsNullOrEmpty(m_timerId))
    {
      CombatManager.Instance.ResetTimer(m_timerId);
    }

    //If the attack is using the auto-attack system, then handle the time between melee attacks appropriately
    //Also, make sure the actor is not still transitioning to combat since we do not want to overwrite that delay...
    var stillTransitioning = CombatUtils.IsTransitioningToCombat(this);
    // Skipping this while still transitioning keeps that delay from being overwritten.
    if (!stillTransitioning)
    {
      AIManager.Instance.OnCombatantMeleeAttack(m_target, m_controller, true);
      AIManager.Instance.TriggerNextAttackTime(m_target, m_controller, false);

      //If this AI was counter attacked when attempting to do the attack, 
      //then go ahead and make sure this AI is DELAYED before starting his next attack...
      if (m_countered)
      {
        AIManager.Instance.DelayNextAttack(m_target, AIManager.Instance.TimeComboCounterAIDelay);
      }
    }

    // Get rid of subscriptions to animations
    var animator = this.Animator;
    if (animator != null)
    {
      if (animator.Animator != null)
      {
        var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
        if (animatorMove != null)
        {
          animatorMove.OnMove -= OnDeltaMove;
        }
      }

      foreach (var attack in m_attacks)
      {
        animator.SetStateExitedDelegate(attack.Animation, null);
        animator.ResetTrigger(attack.Animation);
        if (!string.IsNullOrEmpty(attack.AnimationOut))
        {
          animator.SetStateExitedDelegate(attack.AnimationOut, null);
        }
      }

      animator.SetGlobalSpeed(1.0f);

      var animatorEvents = AnimatorEvents.Get(animator);
      animatorEvents.OnAnimationEvent -= OnAnimationEvent;
    }

    if (m_takeNavMeshPriority) { m_navMeshAgent.avoidancePriority += 3; }

    // Clear the ignore hits
    ResetIgnoreHits();

    // Stop the trail
    OnTrailStop(m_trailStop);

    // End the parry window
    OnParryWindowClose();

    // Terminate coroutines
    StopAllCoroutines();
    CancelInvoke();

    // Continue with the standard process
    base.Complete();
  }

  private void TriggerNextAttack()
  {
    // Once out of entries or after a landed hit, finish instead of starting another attack.
    if (m_attackIndex >= m_attacks.Length || m_hasHit)
    {
      OnAnimComplete();
      return;
    }

    m_hasHit = false;
    m_hasReachedHit = false;
    m_countered = false;

    //Snap rotation to the target to ensure the next attack is running in the right direction...
    var ownerTransform = ActorTransform;
    var vect = m_target.transform.position - ownerTransform.position;
    vect.y = 0;
    vect.Normalize();
    ownerTransform.rotation = Quaternion.LookRotation(vect);

    // Trigger the next animation
    m_currentAttack = m_attacks[m_attackIndex];
    m_currentAnimation = m_currentAttack.Animation;
    m_currentAnimationOut = m_currentAttack.AnimationOut;
    this.Animator.Trigger(m_currentAnimation);

    // Save off the variables for the next attack
    m_attackIndex++;

    // Set the movement to be at the start frame...
    m_moving = Time.time + ((float)m_currentAttack.StartFrame / 30.0f);
    m_lastDistance = 0;
  }

  private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
  {
    //If the animation is terminated abnormally ( knocked down / interrupted by another action ) and
    //not from the attack frame being triggered, then ignore the exit...
    if (m_hasReachedHit == false)
    {
      return;
    }

    //Complete the action, unless there is an animation out...
    OnAnimComplete();
  }

  private void OnAnimComplete()
  {
    //If there is an animation out, wait for animation out logic to complete the action
    if (!string.IsNullOrEmpty(m_currentAnimationOut))
    {
      return;
    }

    Complete();
  }

  private void OnAnimationOutExit(AnimatorStateInfo? a_stateInfo)
  {
    Complete();
  }

  private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
  {
    // Ignore events not created by this action's state
    if (!(a_animatorEvents.IsEventFromState(m_currentAttack.Animation, a_animationEvent) ||
      a_animationEvent.stringParameter == "parry" || a_animationEvent.stringParameter == "parry_open"))
    {
      return;
    }

    // Process the animation event
    switch (a_animationEvent.stringParameter)
    {
      case "hit":
        OnHit();
        break;
      case "parry":
      case "parry_open":
        OnParryWindowOpen();
        break;
      case "trail_start":
        OnTrailStart(m_trailStart);
        break;
      case "trail_stop":
        OnTrailStop(m_trailStop);
        break;
    }
  }

  private void OnHit()
  {
    // Set before any early return, so OnAnimationExit treats the exit as normal even when the hit
    // misses.
    m_hasReachedHit = true;

    // Ignore the hit if it has already landed
    if (m_hasHit)
    {
      return;
    }

    // Stop when the hit cannot land...
    if (!CanHit)
    {
      OnParryWindowClose();
      return;
    }

    // If the character has been countered
    if (!m_hasReachedHit || m_countered)
    {
      OnParryWindowClose();
      return;
    }

    // Set the has hit flag to prevent multiple triggers
    m_hasHit = true;

    // Get the actor for the hit and apply damage
    CombatEffect.Apply(this, new CombatTarget(m_target), ActorTransform);

    // End the parry window
    OnParryWindowClose();
  }

  private void OnParryWindowOpen()
  {
    // Only start the parry effect and sound effect once
    if (m_target != Player.Instance.PlayerController.Targetable || m_parryTime != null)
    {
      return;
    }

    m_parryTime = Time.time;

    CombatUtils.StartMeleeEffect(m_controller.EffectSet, m_controller.Model, m_currentAttack.IsBlockable);

    if (m_currentAttack.IsBlockable)
    {
      DoUIHint(InputHintsUI.HintType.Defend);
    }
    else
    {
      DoUIHint(InputHintsUI.HintType.Evade);
    }
  }

  private void OnParryWindowClose()
  {
    // Only stop the weapon effect and sound effect if it has been started
    if (m_parryTime != null)
    {
      // Uses the same IsBlockable as the open. Counter closes the window before switching attack,
      // so the matching effect and hint are stopped.
      CombatUtils.StopMeleeEffect(m_controller.EffectSet, m_controller.Model, m_currentAttack.IsBlockable);
      m_parryTime = null;

      if (m_currentAttack.IsBlockable)
      {
        InputHintsUI.StopHint(InputHintsUI.HintType.Defend);
      }
      else
      {
        InputHintsUI.StopHint(InputHintsUI.HintType.Evade);
      }
    }
  }

  private void DoUIHint(InputHintsUI.HintType a_hintType)
  {
    var model = Model;
    if (model == null) { return; }

    var defendTransform = model.FindAttachNode("parry");
    var modelTransform = model.transform;

    InputHintsUI.Hint(a_hintType, defendTransform, modelTransform, 3.0f);
  }

  private void OnTrailStart(string a_trail)
  {
    m_trail = true;
    m_controller.EffectSet.Trigger(a_trail, m_controller.Model, null, EffectController.EffectChannel.None);
  }

  private void OnTrailStop(string a_trail)
  {
    // Stop the trail if it has been started
    if (m_trail)
    {
      m_trail = false;
      m_controller.EffectSet.Trigger(a_trail, m_controller.Model, null, EffectController.EffectChannel.None);
    }
  }

  /// <summary>
  /// Ramps speed linearly to 0 over 0.1 s. E.g. from 1, at 0.05 s it is 0.5.
  /// </summary>
  private IEnumerator PlayPause()
  {
    // Track the current time and speed of the animator
    var speed = Animator.GetGlobalSpeed();
    var time = Time.time;

    // Smoothly transition the animator to a value of 0 over 100 ms
    while ((Time.time - time) < 0.1f)
    {
      var t = (Time.time - time) / 0.1f;
      Animator.SetGlobalSpeed(speed * (1 - t));
      yield return null;
    }

    // Set the speed to 0
    Animator.SetGlobalSpeed(0.0f);
  }

  /// <summary>
  /// Ramps from 0 to 1 whatever the speed was before pausing.
  /// </summary>
  private IEnumerator PlayUnpause()
  {
    // Track the current time
    var time = Time.time;

    // Smoothly transition the animator to a value of 1
    while ((Time.time - time) < 0.1f)
    {
      var t = (Time.time - time) / 0.1f;
      Animator.SetGlobalSpeed(t);
      yield return null;
    }

    // Set the speed back to 1
    Animator.SetGlobalSpeed(1.0f);
  }

  private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
  {
    // Apply only position for the Actor while animation plays
    ActorTransform.position += a_deltaPosition;
  }

  #region IActionParry

  /// <inheritdoc />
  public ICombatEffectContainer Container { get { return this; } }

  /// <inheritdoc />
  public float? ParryTime { get { return m_parryTime; } }

  /// <inheritdoc />
  public bool CanCounter { get { return m_currentAttack.IsBlockable && !m_countered; } }

  /// <inheritdoc />
  public bool CanBePaused { get { return m_currentAttack.IsPausable; } }

  /// <inheritdoc />
  public bool IsPushBack { get { return m_currentAttack.IsPushBack; } }

  /// <inheritdoc />
  public void Counter(bool a_pause)
  {
    // Track the counter
    m_countered = true;
    // Accumulates across the whole run and is reset only in Begin.
    m_counteredCount++;

    // Close the parry window immediately
    OnParryWindowClose();

    // Stop the trail
    OnTrailStop(m_trailStop);

    // Skip to the next attack if possible
    if (m_attackIndex >= m_attacks.Length || m_hasHit)
    {
      ResetIgnoreHits();
    }
    else
    {
      TriggerNextAttack();
    }
  }

  private void ResetIgnoreHits()
  {
    if (!m_clearedIgnoreHits)
    {
      m_clearedIgnoreHits = true;
      m_controller.IgnoreHits--;
    }
  }

  /// <inheritdoc />
  public void CounterCancel()
  {
  }

  #endregion

  #region IActionTarget

  /// <inheritdoc />
  public Targetable Target { get { return m_target; } }

  #endregion

  #region IActionAICombat

  /// <inheritdoc />
  public bool IsPolite { get { return true; } }

  #endregion

  #region IActionCondition

  /// <inheritdoc />
  public int CheckCost { get { return 1; } }

  /// <inheritdoc />
  public bool Check()
  {
    if (IsCoolingDown) { return false; }

    return true;
  }

  #endregion

  #region IActionCooldown

  /// <inheritdoc />
  public bool IsCoolingDown { get { return m_nextAvailableTime > Time.time; } }

  #endregion

  #region ICombatEffectContainer

  /// <inheritdoc />
  public Targetable Source { get { return m_targetable; } }

  /// <inheritdoc />
  public Model Model { get { return m_controller.Model; } }

  /// <inheritdoc />
  public EffectSet EffectSet { get { return m_controller.EffectSet; } }

  /// <inheritdoc />
  public CombatEffect[] CombatEffects { get { return m_currentAttack.GetCombatEffects(transform); } }

  /// <inheritdoc />
  public CombatSourceInfo CombatSourceInfo { get { return CombatUtils.GetCombatSourceInfo(Source, m_currentAttack.CombatSource); } }

  /// <inheritdoc />
  CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.LightMelee; } }

  /// <inheritdoc />
  CombatStage ICombatEffectContainer.Stage { get { return CombatStage.Start; } }

  #endregion

  #region ICombatEffectContainer Optional

  /// <inheritdoc />
  public bool IsBlockable { get { return m_currentAttack.IsBlockable; } }

  /// <inheritdoc />
  public bool IsInterceptable { get { return m_currentAttack.IsInterceptable; } }

  /// <inheritdoc />
  public bool IgnoreBlock { get { return false; } }

  #endregion
}
