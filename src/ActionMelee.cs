/*
 * Runs one player melee swing as a Fentera.Action, with Mode deciding where the attack, the target
 * and the extra combat effects come from. Begin picks an attack and a target from the combat state
 * and the stick input, works out the slide and turn timing, stops the NavMeshAgent, triggers the
 * attack animation and subscribes to root motion, state-exit and animation-event callbacks.
 * Process then steers the facing direction each frame, slides the actor toward the target along a
 * curve and turns it. Animation events reach OnAnimationEvent, which sends them to OnHit (combat
 * effects, hit pause, weapon visuals) and to the trail, transition and locomotion handlers.
 * Leaving the out animation calls Complete, which undoes Begin's counters and subscriptions.
 */
using UnityEngine;
using UnityEngine.AI;
using Fentera;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

/// <summary>
/// Besides acting as a melee action, the class is an ICombatEffectContainer in its own right, so
/// HitNeutralTarget can pass `this` to apply the CombatEffects found under m_neutralEffects.
/// </summary>
public class ActionMelee : Fentera.Action, IActionMove, IActionTransition, IActionResult, IActionTarget, ICombatEffectContainer, IActionRepel {
  
  // -----------------------------------------------------------------
  // -----------------------------------------------------------------
  // -----------------------------------------------------------------
  public delegate void MissDelegate(PlayerController a_controller);
  /// <summary>
  /// The CombatEffects property reads the CombatEffect children of this Transform, or of the
  /// action's own transform when it is left unset.
  /// </summary>
  [SerializeField]
  Transform m_neutralEffects;    // cached Transform of child combat effects
  /// <summary>
  /// Read by GetAttack, GetTarget, SupplementaryEffectContainer, Complete, Repellent and Moving, so
  /// changing it changes attack choice, targeting, cleanup and repel strength together.
  /// </summary>
  [SerializeField]
  Mode m_mode = Mode.Attack;  // what kind of action SHOULD this behave as, set in the editor
  /// <summary>
  /// Read only in Counter mode, where it is cast with `as` to ActionCounter; any other type gives
  /// null and the following member access throws.
  /// </summary>
  [SerializeField]
  Action m_modeAction;        // used to behave appropriately for certain actions (counter, ..)
  /// <summary>
  /// Chooses whether the Ability property reads AbilityMelee from the equipped weapon or the
  /// artifact; any other value makes Ability throw NotSupportedException.
  /// </summary>
  [SerializeField]
  AbilitySource m_abilitySource;

  /// <summary>
  /// Called when the player misses a melee attack. Passes in the player controller.
  /// </summary>
  public static MissDelegate OnPlayerMissed;

  // -----------------------------------------------------------------
  // -----------------------------------------------------------------
  // -----------------------------------------------------------------
  public enum Mode {
    Attack,
    Stun,
    Counter,
    Ability
  }
  // -----------------------------------------------------------------
  // -----------------------------------------------------------------
  // -----------------------------------------------------------------
  // cached components
  PlayerController      m_controller;
  Destroyable           m_destroyable;
  NavMeshAgent          m_navMeshAgent;
  Targetable            m_targetable;
  // action state
  PlayerCombatAttack    m_attack;
  /// <summary>
  /// May stay null for the whole swing; every consumer checks it first.
  /// </summary>
  Targetable            m_target;
  AIController          m_targetController;
  AITarget              m_aiTarget;

  /// <summary>
  /// Horizontal unit vector shared by the slide (MoveSlideToProgress) and the facing
  /// (TurnToProgress).
  /// </summary>
  Vector3               m_direction;
  /// <summary>
  /// Rotation captured in Begin; the start point of the Slerp used for turns wider than 60 degrees.
  /// </summary>
  Quaternion            m_turnFrom;
  /// <summary>
  /// Time.time at which the turn starts, TurnStartFrame/30 seconds after Begin.
  /// </summary>
  float                 m_turning;
  /// <summary>
  /// Angle between the start facing and the first aim direction; above 60 the turn slerps over
  /// TurnFrames, otherwise it rotates at a fixed rate.
  /// </summary>
  float                 m_turningAngle;
  bool                  m_canTransition;
  /// <summary>
  /// Becomes true once a hit event lands on the target; exposed as Result.
  /// </summary>
  bool                  m_result;
  /// <summary>
  /// Track whether trail or charge effects are playing, so Complete can stop any left running.
  /// </summary>
  bool                  m_trail;
  bool                  m_abilityCharge;
  /// <summary>
  /// Set by the "ponr" event; after it the actor stops re-aiming at the target and the too-close
  /// check in Process is skipped.
  /// </summary>
  bool                  m_hasReachedPointOfNoReturn;
  /// <summary>
  /// Keeps RemoveAnimMoveCallback from unsubscribing OnDeltaMove twice, since both DoLocomotion and
  /// Complete call it.
  /// </summary>
  bool                  m_animatorMoveCallRemoved;
  /// <summary>
  /// Besides marking the first hit, this gates OnLocomotion, so a swing that never hits cannot exit
  /// early to locomotion.
  /// </summary>
  bool                  m_hasHit;
  bool                  m_canDodge;
  string                m_attackAnim;
  /// <summary>
  /// Set when the target's evade consumed a hit; it suppresses damage until a miss clears it.
  /// </summary>
  bool                  m_evaded;
  bool                  m_wasRiposte;
  
  // Slide Vars
  float                 m_sliding;
  /// <summary>
  /// Total slide length toward the target; 0 means no slide.
  /// </summary>
  float                 m_distanceToTravelSlide;
  /// <summary>
  /// Distance already covered, so each frame moves only the difference.
  /// </summary>
  float                 m_lastDistanceSlide;
  float                 m_slideTime;
  AnimationCurve        m_slideCurve;
  /// <summary>
  /// Linear 0 to 1 curve used when there is no target; with m_distanceToTravelSlide at 0 it moves
  /// nothing.
  /// </summary>
  AnimationCurve        m_slideCurveNoTarget;

  bool                  m_cameraZoomDone;
  bool                  m_animDone;
  bool                  m_specialInputAttack;
  bool                  m_specialInputAttackDone;
  bool                  m_transToLocoDone;
  bool                  m_locomotionActive;
  bool                  m_attackAnimationDone;

  /// <summary>
  /// Filled lazily by CombatEffects on first access and never rebuilt, so children added later are
  /// not seen.
  /// </summary>
  CombatEffect[]        m_cachedCombatEffects;    // Cached all of the CombatEffects on this Action.

  public AIController TargetController {
    get { return m_targetController; }
  }

  AnimatorProxy Animator {
    get { return m_controller.Animator; }
  }

  /// <summary>
  /// Looked up with GetComponent on every access rather than cached.
  /// </summary>
  AbilityMelee Ability {
    get {
      switch (m_abilitySource) {
        case AbilitySource.Weapon: return m_controller.Inventory.Weapon.GetComponent<AbilityMelee>();
        case AbilitySource.Artifact: return m_controller.Inventory.Artifact.GetComponent<AbilityMelee>();
        default: throw new System.NotSupportedException();
      }
    }
  }

  /// <summary>
  /// Ability mode takes its effects from the AbilityMelee, every other mode from the current
  /// attack; OnTimeDilation and Complete also look up TimeDilation on this object.
  /// </summary>
  ICombatEffectContainer SupplementaryEffectContainer {
    get {
      if (m_mode == Mode.Ability)
        return Ability;
      return m_attack;
    }
  }

  /// <summary>
  /// True when the armour's bash Determinant has reached the ceiling CalculateBashMaxDeterminant
  /// derives from MaxDeterminant; with no tiered effects it is false, so the uncharged stun attacks
  /// are used.
  /// </summary>
  bool BashCombatEffectsCharged {
    get {
      TieredCombatEffects tieredCombatEffects = m_controller.Inventory.Armour.TieredBashEffects;
      return tieredCombatEffects != null && tieredCombatEffects.Determinant >= m_controller.CalculateBashMaxDeterminant(tieredCombatEffects.MaxDeterminant);
    }
  }

  /// <summary>
  /// Null when the armour has no tiered bash effects or CurrentTierIndex is negative; otherwise the
  /// index goes through CalculateBashTier before it indexes Tiers.
  /// </summary>
  CombatEffect[] SupplementaryBashCombatEffects {
    get {
      TieredCombatEffects tieredCombatEffects = m_controller.Inventory.Armour.TieredBashEffects;
      if (tieredCombatEffects != null && tieredCombatEffects.CurrentTierIndex >= 0) {
        int tierIndex = m_controller.CalculateBashTier(tieredCombatEffects.CurrentTierIndex);
        return tieredCombatEffects.Tiers[tierIndex].TargetCombatEffects;
      }
      return null;
    }
  }

  public Mode MeleeMode {
    get { return m_mode; }
  }

  public bool HasHit {
    get { return m_hasHit; }
  }

  public bool CanDodge {
    get { return m_canDodge; }
  }

  // -----------------------------------------------------------------
  // -----------------------------------------------------------------
  // ACTION
  // -----------------------------------------------------------------
  // -----------------------------------------------------------------
  protected override void Start() {
    // The base call runs first so Actor and ActorTransform are available to the lookups below.
    base.Start();

    m_controller        = Actor.GetComponent<PlayerController>();
    m_destroyable       = Actor.GetComponent<Destroyable>();
    m_navMeshAgent      = Actor.GetComponent<NavMeshAgent>();
    m_targetable        = Actor.GetComponent<Targetable>();
    // Can be null when the actor has no AITarget; OnHit checks it before stopping the armour-break
    // hint.
    m_aiTarget          = m_controller.GetComponent<AITarget>();
    
    m_slideCurveNoTarget = AnimationCurve.Linear(0f, 0f, 1f, 1f);
  }
  
  // -----------------------------------------------------------------
  public override bool Begin() {
    // don't process unless Action base has finished
    if (!base.Begin()) return false;
    
    // The component is reused across swings, so every per-swing flag is reset here before any
    // branch reads it.
    m_canDodge = false;

    m_cameraZoomDone = true; // NOTE: speed hack to avoid lost action that actss for 9999 frames which checks if this is true
    m_animDone = false;
    m_transToLocoDone = false;
    m_attackAnimationDone = false;
    m_locomotionActive = false;
    
    m_evaded          = false;
    m_wasRiposte      = false;
    
    // get direction we should FIRST aim at
    var combat = m_controller.Combat;
    combat.DebugTier = combat.CurrentTier;
    var transform = ActorTransform;
    var dir = Fentera.InputManager.Instance.GetRelativeAxis(InputAxis.Move);
    // Stick input flattened onto the XZ plane; zero input gives a zero vector, which the check
    // below catches.
    m_direction = new Vector3(dir.x, 0.0f, dir.y).normalized;
    float overrideAngle = 0f;  // angle override for attacks when we don't have joystick input.
    // With no stick input the actor's forward is used and 360 is added to the attack angle passed
    // to GetTarget, e.g. an angle of 90 becomes 450.
    if (m_direction.magnitude == 0.0f) {
      m_direction = transform.forward;
      overrideAngle = 360f;
    }
    
    // A pending riposte reuses the stored attack and target and skips the target search;
    // two-handed weapons always take the normal path.
    if( m_controller.Riposte && m_controller.WeaponHandedness != Handedness.TwoHanded ) {
      m_attack = m_controller.RiposteAttack;
      m_target = m_controller.RiposteTarget;
      m_wasRiposte = true;
    }
    else {
      m_attack = GetAttack(combat);
      m_target = GetTarget(m_attack, m_direction,0f,overrideAngle);

      // With no target in normal range, Attack and Stun modes try the long variant, and the long
      // attack replaces the normal one only if it finds a target.
      if( m_target == null ) {

        PlayerCombatAttack longAttack = null;
        if( m_mode == Mode.Attack ){
          longAttack = combat.GetLongAttack();
        }
        else if( m_mode == Mode.Stun ){
          longAttack = !BashCombatEffectsCharged ? combat.StunAttackLong : combat.ChargedStunAttackLong;
        } 
        
        if (longAttack != null) {
          m_target = GetTarget(longAttack, m_direction, 0f, overrideAngle);
          if( m_target != null) {
            // Called before swapping in the long attack; the normal attack picked above is never
            // passed to Use().
            combat.ResetLastAttack();
            m_attack = longAttack;
          }
        }
      }      
    }

    // A stun attack with no target, riposte included, falls back to NoTargetStunAttack.
    if( m_target == null && combat.IsStunAttack(m_attack) ) {
      m_attack = combat.NoTargetStunAttack;
    }

    // Steering by stick during the swing happens only for ability attacks flagged SpecialInput,
    // and only until an "attacks_done" or "dodge" event.
    m_specialInputAttack = ( m_mode == Mode.Ability && m_attack.SpecialInput );
    m_specialInputAttackDone = false;
    
    m_hasHit           = false;

    // The riposte flag is consumed here, so the next swing searches for targets normally.
    m_controller.Riposte = false;
    
    m_distanceToTravelSlide = 0f;
    m_slideTime = 0f;
    m_slideCurve = m_slideCurveNoTarget;
    
    // Frame counts are divided by 30 to get seconds; with UseMoveAsSlide and MoveStartFrame 6 the
    // slide starts 0.2 s after now.
    m_sliding = m_attack.UseMoveAsSlide ? Time.time + (m_attack.MoveStartFrame / 30f) : Time.time;

    m_targetController  = null;
    if (m_target != null) {
      m_targetController  = m_target.AIController;

      // Aim at the target between aim points, with height removed so the actor only yaws.
      m_direction = m_target.AimTransform.position - m_targetable.AimTransform.position;
      m_direction.y = 0f;
      m_direction.Normalize();

      m_slideTime = m_attack.UseMoveAsSlide ? m_attack.MoveFrames/30f : m_attack.SlideTime;
      m_slideCurve = m_attack.UseMoveAsSlide ? m_attack.LerpCurve : m_attack.SlideCurve;

      // Example: distance 5 and AnimMoveDistance 1 give range 4; IdealSeparation 1, radii 1 and
      // 0.5 and SlideSeparation 0.5 give separation 2, so the slide covers 2. A separation of 4 or
      // more leaves the slide at 0.
      float range = Vector3.Distance(transform.position, m_target.transform.position) - m_attack.AnimMoveDistance;
      float slideSeparation = m_attack.IdealSeparation + Mathf.Max(0f, Mathf.Abs(m_target.Radius - m_targetable.Radius)) + m_attack.SlideSeparation;
      if (slideSeparation < range) {
        m_distanceToTravelSlide = range - slideSeparation;
      }
    }

    m_attack.Use();

    // stop moving, will slide toward target with animations later
    m_navMeshAgent.SetDestination(transform.position);
    m_navMeshAgent.isStopped = true;

    // start attack
    var animator = Animator;
    m_animatorMoveCallRemoved = false;
    // Root motion is applied through OnDeltaMove until DoLocomotion or Complete unsubscribes it.
    animator.Animator.GetComponent<AnimatorMove>().OnMove += OnDeltaMove;
    m_attackAnim = m_attack.Animation;
    // Process writes AttackSpeed again every frame, so speed changes mid-swing take effect.
    animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());
    // Cleared here because DoLocomotion sets "Out" to 1 and the value would otherwise carry into
    // the next swing.
    animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 0f);
    animator.SetFloat(UnityEngine.Animator.StringToHash("OutWalkRun"), 0f);
    animator.Trigger(m_attackAnim);
    // Leaving the attack state gives OnAnimationExit; leaving the out state gives
    // OnOutAnimationExit, which leads to Complete. Complete clears both.
    animator.SetStateExitedDelegate(m_attackAnim, OnAnimationExit);
    animator.SetStateExitedDelegate(m_attack.OutAnimation, OnOutAnimationExit);

    var animatorEvents = AnimatorEvents.Get(animator);
    animatorEvents.OnAnimationEvent += OnAnimationEvent;
    
    m_result  = false;

    // turn toward target, with animations later
    m_turning = Time.time + (m_attack.TurnStartFrame/30f);
    Vector3 normalizedDir = new Vector3(m_direction.x, 0, m_direction.z).normalized; 
    // Angle measured against the flattened direction; TurnToProgress compares it with 60 degrees.
    m_turningAngle = MathUtils.QuickAngle(transform.forward, normalizedDir);
    m_turnFrom = transform.rotation;

    // abilities make the player ignore hits and invulnerable while they run
    if (m_mode == Mode.Ability) {
      ++m_controller.IgnoreHits;
      ++m_destroyable.Invulnerable;
      Ability.Begin(m_target);
    }
    
    return true;
  }

  // -----------------------------------------------------------------
  public override bool Process() {
    if (!base.Process()) return false;

    // While steering, the aim follows the stick, or the target or forward when the stick is idle,
    // and the target is searched again each frame.
    if (m_specialInputAttack && !m_specialInputAttackDone) {

      // Control slide
      var inputVector = InputManager.Instance.GetRelativeAxis(InputAxis.Move);
      var newDirection = new Vector3(inputVector.x, 0f, inputVector.y).normalized;
      if (newDirection.magnitude == 0f) {
        if (m_target != null) {
          newDirection = m_target.AimTransform.position - m_targetable.AimTransform.position;
          newDirection.y = 0f;
          newDirection.Normalize();
        }
        else {
          newDirection = ActorTransform.forward; 
        }
      }
      // Turns the direction at up to 6.3157897 radians per second, about 0.126 radians in a 0.02 s
      // frame; the 1000 magnitude allowance lets the length change freely.
      m_direction = Vector3.RotateTowards(m_direction, newDirection, 6.3157897f * Time.deltaTime, 1000f);


      Targetable thispassTargetable = m_target;
      // Uses the attack's SpecialInput range and angle as absolute values, not as extras added to
      // Range and Angle.
      m_target = GetSpecialTarget(m_attack, m_direction, m_attack.SpecialInputTargetRange, m_attack.SpecialInputTargetAngle);

      // The slide restarts from zero only when a different, non-null target is found; losing the
      // target keeps the current slide values.
      if (thispassTargetable != m_target && m_target != null) {
        m_sliding = Time.time;
        m_lastDistanceSlide = 0f;
        m_distanceToTravelSlide = 0f;
        m_slideTime = m_attack.UseMoveAsSlide ? m_attack.MoveFrames/30f : m_attack.SlideTime;

        float range = Vector3.Distance(ActorTransform.position, m_target.transform.position) - m_attack.AnimMoveDistance;
        float slideSeparation = m_attack.IdealSeparation + Mathf.Max(0f, Mathf.Abs(m_target.Radius - m_targetable.Radius)) + m_attack.SlideSeparation;
        if (slideSeparation < range) {
          m_distanceToTravelSlide = range - slideSeparation;
        }
      }
    }   
    // Keep facing the target until the point of no return.
    else if ( m_target != null && !m_hasReachedPointOfNoReturn && !m_target.Destroyable.IsDead && !TargetUtils.IsTargetProne(m_target)) {
      {
        m_direction = m_target.AimTransform.position - m_targetable.AimTransform.position;
        m_direction.y = 0f;
        m_direction.Normalize();
      }
    }

    // If the actor is already inside the separation (SlideSeparation left out), the slide time is
    // zeroed and sliding stops until a new special-input target resets it. Example: distance 1.2
    // against separation 1.5 stops the slide.
    if (m_target != null && !m_hasReachedPointOfNoReturn) {
      float zoomRange =  Vector3.Distance(ActorTransform.position, m_target.transform.position);
      float slideSeparation = m_attack.IdealSeparation + Mathf.Max(0f, Mathf.Abs(m_target.Radius - m_targetable.Radius));
      if (slideSeparation > zoomRange) {
        m_slideTime = 0;
      }
    }

    if (m_slideTime > 0f) {
      // Before m_sliding the ratio is negative and clamps to 0, which gives the delayed start for
      // UseMoveAsSlide.
      float progress = Mathf.Clamp01((Time.time - m_sliding) / m_slideTime);
      MoveSlideToProgress(progress);
    }

    float turnFrames = m_attack.TurnFrames/30f;
    // Progress from 0 to 1 over TurnFrames/30 seconds after m_turning; only the Slerp branch of
    // TurnToProgress uses it.
    float tturnProgress = Mathf.Clamp01((Time.time - m_turning) / turnFrames);
    TurnToProgress(tturnProgress);

    Animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());

    // If OnLocomotion ran while the stick was idle, locomotion starts here once input appears, but
    // only while the attack animation is still playing.
    if (!m_attackAnimationDone && m_transToLocoDone && !m_locomotionActive) {
      if (InputManager.Instance.GetAxis(InputAxis.Move).sqrMagnitude > 0f) {
        DoLocomotion(true);
      }
    }

    return true;
  }

  // -----------------------------------------------------------------
  public override void Complete() {
    // Reverses Begin's IgnoreHits and Invulnerable increments and resets the combo so the next
    // attack starts fresh.
    if (m_mode == Mode.Ability) {
      --m_controller.IgnoreHits;
      --m_destroyable.Invulnerable;
      Ability.Complete(m_target);
      m_controller.Combat.ResetLastAttack();
    }
    else if (m_mode == Mode.Counter) {
      // Counter mode calls the AI manager with the player's own Targetable and zero delay, then
      // resets the combo.
      AIManager.Instance.DelayNextAttack(m_targetable, 0f);
      m_controller.Combat.ResetLastAttack();
    }
    // Clears the state the next Begin does not reset itself.
    m_lastDistanceSlide = 0f;
    m_canTransition = false;
    m_hasReachedPointOfNoReturn = false;
    m_controller.RiposteAttack = null;
    m_controller.RiposteTarget = null;
    
    var animator = Animator;
    // Safe to call after DoLocomotion already unsubscribed, because of m_animatorMoveCallRemoved.
    RemoveAnimMoveCallback();
    animator.SetStateExitedDelegate(m_attackAnim, null);
    animator.SetStateExitedDelegate(m_attack.OutAnimation, null);
    animator.ResetTrigger(m_attackAnim);
    // Restores animation speed in case a HitPause coroutine is still holding it at 0;
    // StopAllCoroutines below then stops it from running on.
    animator.SetGlobalSpeed(1.0f);

    var animatorEvents = AnimatorEvents.Get(animator);
    animatorEvents.OnAnimationEvent -= OnAnimationEvent;

    // Stops trail or charge effects whose stop event never arrived.
    if (m_trail) OnTrailStop();
    if (m_abilityCharge) OnAbilityChargeStop();

    // Stop TimeDilation when action completes
    var container = SupplementaryEffectContainer as MonoBehaviour;
    if (container != null) {
      var timeDilation = container.GetComponent<TimeDilation>();
      if (timeDilation != null) timeDilation.Cancel();
    }

    StopAllCoroutines();
    base.Complete();
  }

  // -----------------------------------------------------------------
  // -----------------------------------------------------------------
  // PRIVATE
  // -----------------------------------------------------------------
  // -----------------------------------------------------------------
  void ApplySupplementaryCombatEffects(CombatTarget a_target, Transform a_origin) {
    // Always applies the container's effects; in Stun mode the bash tier's TargetCombatEffects are
    // applied as well, through a proxy that pairs them with the same container.
    CombatEffect.Apply(SupplementaryEffectContainer, a_target, a_origin);

    if (m_mode == Mode.Stun) {
      var supplementaryEffects = SupplementaryBashCombatEffects;
      if (supplementaryEffects != null)
        CombatEffect.Apply(new CombatEffectContainerProxy(SupplementaryEffectContainer, supplementaryEffects), a_target, a_origin);
    }
  }
  
  // -----------------------------------------------------------------
  // called by Begin to get PlayerCombatAttack to use when setting up action
  PlayerCombatAttack GetAttack(PlayerCombat a_combat) {
    // Counter takes its attack from ActionCounter, Ability from the AbilityMelee, Stun from the
    // charged or uncharged stun attack, and Attack from the combo sequence.
    switch (m_mode) {
      case Mode.Attack:     return a_combat.GetNextAttack();
      case Mode.Stun:       return !BashCombatEffectsCharged ? a_combat.StunAttack : a_combat.ChargedStunAttack;
      case Mode.Counter:    return (m_modeAction as ActionCounter).Counter.Attack;
      case Mode.Ability:    return Ability.Attack;
      default:              throw new System.NotSupportedException();
    }
  }
  
  // -----------------------------------------------------------------
  // find target based on attack range and angle
  Targetable GetTarget(PlayerCombatAttack a_attack, Vector3 a_direction) {
    return GetTarget(a_attack, a_direction, 0f, 0f);
  }

  /// <summary>
  /// The extra range and angle are added to the attack's own; Counter ignores attack and direction
  /// and returns the ActionCounter's target.
  /// </summary>
  Targetable GetTarget(PlayerCombatAttack a_attack, Vector3 a_direction, float a_extraRange, float a_extraAngle) {
    switch (m_mode) {
      case Mode.Attack:
      case Mode.Stun:
      case Mode.Ability:  return TargetUtils.FindTarget(m_targetable, a_direction, a_attack.Range + a_extraRange, a_attack.Angle + a_extraAngle, false, null, m_mode);
      case Mode.Counter:  return (m_modeAction as ActionCounter).Target;
      default:            throw new System.NotSupportedException();
    }
  }


  /// <summary>
  /// Same as GetTarget, except range and angle replace the attack's values instead of being added
  /// to them.
  /// </summary>
  Targetable GetSpecialTarget(PlayerCombatAttack a_attack, Vector3 a_direction, float a_overrideRange, float a_overrideAngle) {
    switch (m_mode) {
      case Mode.Attack:
      case Mode.Stun:
      case Mode.Ability:  return TargetUtils.FindTarget(m_targetable, a_direction, a_overrideRange, a_overrideAngle, false, null, m_mode);
      case Mode.Counter:  return (m_modeAction as ActionCounter).Target;
      default:            throw new System.NotSupportedException();
    }
  }

  // -----------------------------------------------------------------
  void MoveSlideToProgress(float a_progress) {
    // Moves only the increase since last frame. Example: a slide of 2 with the curve at 0.5 means
    // 1 unit covered; with 0.6 already moved the agent moves 0.4 along m_direction. Clamp01 keeps
    // curves that overshoot 1 from going past the slide length.
    float distance = Mathf.Clamp01(m_slideCurve.Evaluate(a_progress)) * m_distanceToTravelSlide;
    float distanceTravelled = distance - m_lastDistanceSlide;
    if (distanceTravelled != 0f) {
      Vector3 delta = m_direction * distanceTravelled;
      m_navMeshAgent.Move(delta);
    }
    m_lastDistanceSlide = distance;    
  }

  void TurnToProgress(float a_progress) {
    Transform transform = ActorTransform;
    Vector3 normalizedDir = new Vector3(m_direction.x, 0, m_direction.z).normalized; 
    Quaternion newRotation = Quaternion.LookRotation(normalizedDir);
    // Turns wider than 60 degrees slerp from the start rotation by turn progress; smaller ones
    // rotate at up to 360 degrees per second, 7.2 degrees in a 0.02 s frame, and ignore progress.
    if (m_turningAngle > 60.0f) {
      transform.rotation = Quaternion.Slerp(m_turnFrom, newRotation, a_progress); 
    }
    else {
      transform.rotation = Quaternion.RotateTowards(transform.rotation, newRotation, 360.0f*Time.deltaTime);
    }
  }

  void OnLocomotion(bool a_fromEvent) {
    // Runs once per swing and only after a hit; if the stick is idle now, Process starts
    // locomotion later when input appears.
    if (m_transToLocoDone) return;
    if (!m_hasHit) return;

    m_transToLocoDone = true;
    if (InputManager.Instance.GetAxis(InputAxis.Move).sqrMagnitude > 0) DoLocomotion(a_fromEvent);
  }

  //-------------------------------
  void DoLocomotion(bool a_fromEvent) {
    m_locomotionActive = true;
    // Dropping the Movement category releases movement while the out animation plays, and root
    // motion stops driving the actor.
    CurrentCategories &= ~Category.Movement;
    Animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 1f);
    RemoveAnimMoveCallback(); 
    
    // Only event-driven exits fire the ExitToLocomotion trigger; the call from OnAnimationExit
    // does not.
    if (a_fromEvent) {
      Animator.Trigger("ExitToLocomotion");
    }
  }

  void OnAnimationExit(AnimatorStateInfo? a_stateInfo) {
    // With state info, the exit is ignored when the animator is again in, or moving into, the same
    // attack state, as when the same animation plays twice; without it the exit is always handled.
    if (a_stateInfo.HasValue) {
      var animator = Animator.Animator;
      AnimatorStateInfo stateInfo = animator.IsInTransition(0) ? 
                                    animator.GetNextAnimatorStateInfo(0) : 
                                    animator.GetCurrentAnimatorStateInfo(0);
      if (stateInfo.IsName(m_attackAnim)) return;
    }
    // make sure we didn't change attacks
    m_attackAnimationDone = true;

    // Leaving the attack animation also enables dodging and transitions, as the "transition" event
    // does.
    OnTransition();
    OnLocomotion(false);
  }

  void OnOutAnimationExit(AnimatorStateInfo? a_stateInfo) {
    if (a_stateInfo.HasValue) {
      var animator = Animator.Animator;
      AnimatorStateInfo stateInfo = animator.IsInTransition(0) ? 
                                    animator.GetNextAnimatorStateInfo(0) : 
                                    animator.GetCurrentAnimatorStateInfo(0);
      if (stateInfo.IsName(m_attackAnim)) return;
    }
    // Complete runs only once both flags are set; Begin already sets the zoom flag, so in practice
    // leaving the out animation completes the action.
    m_animDone = true;
    OnAnimOrZoomDone();
  }

  //----------------------------
  void OnAnimOrZoomDone() {
    if (!m_animDone || !m_cameraZoomDone) return;
    Complete();
  }

  // ---------------------------
  void RemoveAnimMoveCallback() {
    if (!m_animatorMoveCallRemoved) {
      m_animatorMoveCallRemoved = true;
      Animator.Animator.GetComponent<AnimatorMove>().OnMove -= OnDeltaMove;
    }
  }

  // ---------------------------
  void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent) {
    // Events from other animator states are ignored, so blended or queued animations cannot
    // trigger hits for this swing.
    if (!a_animatorEvents.IsEventFromState(m_attackAnim, a_animationEvent) && !a_animatorEvents.IsEventFromState(m_attack.OutAnimation, a_animationEvent)) return;
    switch (a_animationEvent.stringParameter) {
      case "attacks_done":      m_specialInputAttackDone = true; m_canDodge = true; break;
      // Both hit events share OnHit; the int parameter is the hit id and the float parameter marks
      // the weapon hand.
      case "hit_dual":          OnHit(a_animationEvent.intParameter, a_animationEvent.floatParameter); break;
      case "hit":               OnHit(a_animationEvent.intParameter, a_animationEvent.floatParameter); break;
      case "exit_point":        OnExitPoint(); break;
      case "dodge":             m_canDodge = true; m_specialInputAttackDone = true; break;
      case "transition":        OnTransition(); break;
      case "notransition":      OnNoTransition(); break;
      case "ponr":              OnPointOfNoReturn(); break;
      case "trail_start":       OnTrailStart(); break;
      case "trail_stop":        OnTrailStop(); break;
      case "ac_start":          OnAbilityChargeStart(); break;
      case "ac_stop":           OnAbilityChargeStop(); break;
      case "time_dilation":     OnTimeDilation(); break;
      case "locomotion":        OnLocomotion(true); break;
    }
  }

  // ---------------------------
  void OnHit(int a_hitId, float a_weaponHand) {

    // When CombatEffect processing is disabled, hit events change no state at all.
    if( !CombatEffect.CanProcess ) {
      return;
    }

    bool isTargetProne = false;
    if( m_target != null ) {

      // Checked until an evade is consumed, after which m_evaded stays set until a miss clears it;
      // ability hits skip the check.
      if (m_mode != Mode.Ability && !m_evaded) {
        var targetActor = m_target.GetComponent<Actor>();
        if (targetActor != null) {
          var evadeAction = targetActor.GetRunningAction<IActionEvade>();
          if (evadeAction != null && !evadeAction.Vulnerable) {
            m_evaded = true;
            evadeAction.ConsumeEvade();
          }
        }
      }
      
      isTargetProne = TargetUtils.IsTargetProne(m_target);
    }

    bool isFirstHit = !m_hasHit;
    m_hasHit = true;
    
    // Single-hit attacks allow dodging from the first hit; multi-hit attacks wait for a "dodge",
    // "attacks_done" or transition event.
    if (!m_attack.MultiHit) {
      m_canDodge = true;
    }
    
    // A float parameter of -1 or less marks the off-hand blade, but only while dual wielding.
    bool isDualWieldSecondary = m_controller.WeaponHandedness == Handedness.DualWielding && a_weaponHand <= -1.0f;

    var actorTransform = ActorTransform;

    // A hit lands only on a present target that did not evade and is not prone; everything else
    // goes to the neutral branch.
    bool hit = (m_target != null && !m_evaded && !isTargetProne );
    
    if( isFirstHit ) {
      if( hit || m_specialInputAttack) {
        OnTimeDilation();
      }
    }
    
    if (hit) {

      // On the first hit the enemy's "LastHitWasFinisher" animator bool is cleared.
      if (isFirstHit) {
          AIController aiController = m_target.GetComponent<AIController>();
          if (aiController != null) {
            Animator enemyAnimator = aiController.Animator.Animator;
            if (enemyAnimator != null) {
              enemyAnimator.SetBool("LastHitWasFinisher", false);
            }
          }
      }

      // Only Attack and Stun register the hit on the attack; Counter and Ability leave the attack
      // object untouched.
      if (m_mode != Mode.Counter && m_mode != Mode.Ability) {
        m_attack.Hit(m_target, isFirstHit);
        // Prompt ability button if the player performs an attack combo (light/heavy) of 4 or more
        CheckInputHintUIWeaponAbility();
      }

      if (m_wasRiposte) {
        CombatUtils.PlayRiposteHitEffect(m_target.Controller.EffectSet, m_target.Controller.Model);
        m_controller.Combat.OnRiposteUsed(m_attack, m_target);
      }

      if (m_mode == Mode.Ability) {
        Ability.HitId = a_hitId;
      }
      
      ApplySupplementaryCombatEffects(new CombatTarget(m_target), actorTransform);

      m_result = true;
      // A hit pause starts for every hit event that lands, including each hit of a multi-hit
      // attack.
      StartCoroutine(HitPause());
      
      if (isDualWieldSecondary) {
        TriggerOffhandWeaponEffect(m_attack.EffectHitEvent);
      }
      else{
        TriggerMainHandWeaponEffect(m_attack.EffectHitEvent, m_attack.UseShieldForTrail);
      }
    }
    else {
      // apply effects produced by attacks on neutral actors
      ApplySupplementaryCombatEffects(new CombatTarget(actorTransform.position), actorTransform);

      if (m_evaded) {
        m_evaded = false;

        if (OnPlayerMissed != null) {
          OnPlayerMissed(m_controller);
        }
      }
    }

    // apply hit to neutral actors
    HitNeutralTarget(actorTransform.forward, m_attack.IdealSeparation, false);  
    
    // ability
    if (isFirstHit) {
      switch (m_mode) {
        case Mode.Stun: 
          if(m_aiTarget != null)
            InputHintsUI.StopHint(InputHintsUI.HintType.ArmorBreak);
          bool isTargetBlock = m_target != null && m_target.AIController != null && m_target.AIController.Blocking;
          // The charged state is read again here, so it reflects the armour at hit time rather
          // than at Begin.
          m_controller.Combat.OnBash(m_attack, m_target, isTargetBlock, BashCombatEffectsCharged);
          break;
        case Mode.Ability: 
          Ability.Hit(m_target);
          InputHintsUI.StopHint(InputHintsUI.HintType.WeaponAbility);
          break;
      }
    }
  }

  void OnExitPoint() {
    // When the target is gone, dead or prone at the exit point, the swing drops it and exits early
    // to locomotion, unless a locomotion exit already happened.
    if (m_target == null || m_target.Destroyable.IsDead || TargetUtils.IsTargetProne(m_target)) {
      if (!m_transToLocoDone) {
        m_target = null;
        m_canTransition = true;
        DoLocomotion(true);
      }
    }
  }
  private void CheckInputHintUIWeaponAbility()
  {
    Ability ability = null;
    var weapon = m_controller.Inventory.Weapon;
    // The hint is considered only with a weapon equipped, weapon abilities not disabled and the
    // ability usable; CheckComboHint gets 4.
    if (weapon != null && m_controller.DisableWeaponAbility == 0)
      ability = weapon.Ability;
    if (ability == null || ability.CanUse == false)
      return;
    // Prompt ability button if the player performs an attack combo (light/heavy) of 4 or more
    if(ability.CheckComboHint(4))
      DoUIHint(InputHintsUI.HintType.WeaponAbility);
  }
  private void DoUIHint(InputHintsUI.HintType a_hintType)
  {
    Model model = m_controller.Model;
    if (model == null)
      return;
    // The hint is anchored to the model's "parry" attach node; with no model no hint is shown.
    Transform parry = model.FindAttachNode("parry");
    Transform actor = model.transform;
    InputHintsUI.Hint(a_hintType, parry, actor, 3f);
  }

  /// <summary>
  /// Plays on the model it is given rather than on the item's own; with a_useShield the inventory
  /// must hold a shield.
  /// </summary>
  void TriggerWeaponEffectOnModel(string a_effect, bool a_useShield, Model a_model) {
    if (string.IsNullOrEmpty(a_effect)) return;

    if (a_useShield) {
      var shield = m_controller.Inventory.Shield;
      shield.EffectSet.Trigger(a_effect, a_model, null, EffectController.EffectChannel.None);
    }
    else { // weapon
      var weapon = m_controller.Inventory.Weapon;
      weapon.EffectSet.Trigger(a_effect, a_model, null, EffectController.EffectChannel.None);
    }
  }
  /// <summary>
  /// Weapon effects play on every weapon model, e.g. both blades when dual wielding; a missing
  /// shield is skipped.
  /// </summary>
  void TriggerWeaponEffect(string a_effect, bool a_useShield = false) {
    if (string.IsNullOrEmpty(a_effect)) return;

    if (a_useShield) {
      var shield = m_controller.Inventory.Shield;
      if(shield != null)
        shield.EffectSet.Trigger(a_effect, shield.Model, null, EffectController.EffectChannel.None);
    }
    else { // weapon
      var weapon = m_controller.Inventory.Weapon;

      var allModels = weapon.AllModels;
      for (int i=0, max = allModels.Count; i < max; ++i)
        weapon.EffectSet.Trigger(a_effect, allModels[i], null, EffectController.EffectChannel.None);
    }
  }

  void TriggerMainHandWeaponEffect(string a_effect, bool a_useShield = false) {
    if (string.IsNullOrEmpty(a_effect)) return;

    if (a_useShield) {
      var shield = m_controller.Inventory.Shield;
      if(shield != null)
        shield.EffectSet.Trigger(a_effect, shield.Model, null, EffectController.EffectChannel.None);
    }
    else { // weapon
      var weapon = m_controller.Inventory.Weapon;

      var allModels = weapon.AllModels;
      // The main hand is the first model, or weapon.Model when the list is empty.
      weapon.EffectSet.Trigger(a_effect, (allModels.Count<1) ? weapon.Model : allModels[0], null, EffectController.EffectChannel.None);
    }
  }

  void TriggerOffhandWeaponEffect(string a_effect) {
    if (string.IsNullOrEmpty(a_effect)) return;

    var weapon = m_controller.Inventory.Weapon;
    var allModels = weapon.AllModels;
    // The off hand is the second model, or weapon.Model when there are fewer than two.
    weapon.EffectSet.Trigger(a_effect, (allModels.Count<2) ? weapon.Model : allModels[1], null, EffectController.EffectChannel.None);
  }


  //--------------------------
  void OnNoTransition() {
    m_canTransition = false;
  }
  //--------------------------
  void OnTransition() {
    // A transition window also allows dodging.
    m_canDodge = true;
    m_canTransition = true;
  }
  //--------------------------
  void OnPointOfNoReturn() {
    m_hasReachedPointOfNoReturn = true;
  }
  //--------------------------
  void OnTrailStart() {
    m_trail = true;
    // Outside Ability mode a usable weapon ability swaps in the combat's charged trail effect in
    // place of the attack's own.
    bool useChargedWeaponTrail = m_mode != Mode.Ability && m_controller.Inventory.Weapon.Ability != null && m_controller.Inventory.Weapon.Ability.CanUse;
    string trailEffect = useChargedWeaponTrail ? m_controller.Combat.WeaponChargedTrailStart : m_attack.TrailStart;
    TriggerWeaponEffect(trailEffect, m_attack.UseShieldForTrail);
  }

  //--------------------------
  void OnTrailStop() {
    m_trail = false;
    TriggerWeaponEffect(m_attack.TrailStop, m_attack.UseShieldForTrail);
  }

  //-----------------------
  void OnAbilityChargeStart() {
    // Charge effects run only in Ability mode and play on the player's model.
    if (m_mode != Mode.Ability) return;

    m_abilityCharge = true;
    TriggerWeaponEffectOnModel(Ability.ChargeStart, m_attack.UseShieldForTrail, Model);
  }

  //-----------------------
  void OnAbilityChargeStop() {
    if (m_mode != Mode.Ability) return;

    m_abilityCharge = false;
    TriggerWeaponEffectOnModel(Ability.ChargeStop, m_attack.UseShieldForTrail, Model);
  }

  // ------------------
  void OnTimeDilation() {

    // Only a swing with a target triggers the TimeDilation on the effect container.
    if (m_target != null) {
      var container = SupplementaryEffectContainer as MonoBehaviour;
      var timeDilation = container.GetComponent<TimeDilation>();
      if (timeDilation != null)
        timeDilation.Process();
    }
  }

  // ------------------
  void HitNeutralTarget(Vector3 a_direction, float a_distance, bool a_hitMultiple) {
    var transform = ActorTransform;
    // Casts along a_direction with the agent's radius and height, gathering only Neutral-team
    // targetables; the effects applied are this action's own CombatEffects, not the attack's.
    var enemies = m_targetable.EnumerateWithinCast(a_direction, a_distance, m_navMeshAgent.radius, m_navMeshAgent.height, TeamType.Neutral);
    if (a_hitMultiple) {
      for (int i=0, max=enemies.size; i<max; ++i) {
        Targetable enemy = enemies[i];
        if (!m_targetable.CanAttack(enemy)) continue;
        if (enemy.IgnoreTargeting) continue;
        CombatEffect.Apply(this, new CombatTarget(enemy), transform);
      }
    }
    else {
      Targetable potentialEnemy = null;
      float closest = float.MaxValue;
      for (int i=0, max=enemies.size; i<max; ++i) {
        Targetable enemy = enemies[i];
        if (!m_targetable.CanAttack(enemy)) continue;
        if (enemy.IgnoreTargeting) continue;
        float distance = m_targetable.Distance(enemy);
        if (distance < closest) {
          potentialEnemy = enemy;
          closest = distance;
        }
      }
      if (potentialEnemy != null)
        CombatEffect.Apply(this, new CombatTarget(potentialEnemy), transform);
    }
  }
  // ------------------
  IEnumerator HitPause() {
    
    bool isTargetDead = false;
    // The target's death is read when the pause starts, after this hit's effects were applied.
    Destroyable targetDestroyable = m_target.GetComponent<Destroyable>();
    if( targetDestroyable != null && targetDestroyable.IsDead ) {
      isTargetDead = true;
    }
    
    // set animation to pause
    Animator.SetGlobalSpeed(0);

    // set hit pause to be particular for whichever target we're hitting
    CombatManager combatManager = CombatManager.Instance;                     
    // A living target gets SmallHitPause fixed updates, a dead one LargeHitPause; a value of 4
    // holds animation at 0 for four physics steps.
    var pauseFrames = (!isTargetDead ) ? combatManager.SmallHitPause : combatManager.LargeHitPause;
    
    // wait for that many frames
    for(int i = 0; i < pauseFrames; ++i) {
      yield return new WaitForFixedUpdate();
    }
    
    // reset global aniamtion speed back to normal
    Animator.SetGlobalSpeed(1);
  }

  // ---------------------------
  void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation) {
    // Root motion applies only position, straight to the transform; rotation deltas are ignored
    // because TurnToProgress controls facing.
    ActorTransform.position += a_deltaPosition;
  }

  // -----------------------------------------------------------------
  // -----------------------------------------------------------------
  // PROPERTIES
  // -----------------------------------------------------------------
  // -----------------------------------------------------------------
  public bool CanTransition {get { return m_canTransition; }}
  public bool HasReachedPointOfNoReturn {get { return m_hasReachedPointOfNoReturn; }}
  public bool Result {get{ return m_result; }}
  public Targetable Target { get { return m_target; } }
  /// <summary>
  /// Counter repels at 1, Ability at 2, Attack and Stun at 0.
  /// </summary>
  public int Repellent {get { switch (m_mode) { case Mode.Counter: return 1; case Mode.Ability: return 2; default: return 0; } }}
  /// <summary>
  /// Only Stun swings report as non-moving.
  /// </summary>
  public bool Moving {get {return m_mode != Mode.Stun; }}
  public Targetable Source { get { return m_targetable; } }
  public Model Model { get { return m_controller.Model; } }
  public EffectSet EffectSet { get { return m_controller.EffectSet; } }
  public CombatSourceInfo CombatSourceInfo { get { return CombatUtils.GetCombatSourceInfo(Source, CombatSource.Primary); } }
  /// <summary>
  /// Effects applied through this container, i.e. neutral hits, are labelled LightMelee whatever
  /// the mode.
  /// </summary>
  CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.LightMelee; } }
  public CombatStage Stage { get { return CombatStage.Start; } }
  public bool IsBlockable { get { return false; } }
  public bool IsInterceptable { get { return false; } }
  public bool IgnoreBlock { get { return false; } }
  // -----------------------------------------------------------------
  public CombatEffect[] CombatEffects { get {
    if (m_cachedCombatEffects == null) {
      m_cachedCombatEffects = (m_neutralEffects != null ? m_neutralEffects : transform).GetChildren<CombatEffect>().ToArray();
    }
    return m_cachedCombatEffects;
  } }
}
