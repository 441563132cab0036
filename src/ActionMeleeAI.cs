/*
 * Runs one melee attack for an AI-controlled actor as an action. Begin picks and faces the target,
 * starts the attack animation and hooks the animator callbacks. Process turns and lunges toward
 * the target each frame, and Complete removes every hook and reports the outcome to the AI
 * manager. Named animation events drive the hit, the player's parry window, slowed anticipation,
 * weapon trails and prop visibility, while state-exit callbacks end the action or start an
 * optional loop. Begin must run before Process and Complete, because it caches the target and
 * registers the delegates that Complete later removes.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Fentera;
using Fentera.Cameras;

/// <summary>
/// The object also serves as its own combat effect container, so the parry, counter, target,
/// cooldown and effect queries all read the same per-attack state.
/// </summary>
public class ActionMeleeAI : Fentera.Action, IActionParry, IActionResult, IActionCondition, IActionTarget, IActionAICombat, IActionCooldown, ICombatEffectContainer
{
    /// <summary>
    /// MoveToProgress keeps the actor at least m_idealSeparation from the target unless an event
    /// turns that limit off. CanHit scales m_maximumSeparation by the controller's AIScale, and a
    /// value of zero disables that range check.
    /// </summary>
    [SerializeField] private float m_idealSeparation = 1f;
    [SerializeField] private float m_maximumSeparation = 2.5f;
    /// <summary>
    /// This is the largest angle to the target at which CanHit still lands. A value of zero
    /// disables the angle check.
    /// </summary>
    [SerializeField] private float m_maximumAngle = 45f;
    /// <summary>
    /// UpdateTurn only rotates while the remaining angle is below this value, so a target that
    /// slips far enough behind stops being tracked.
    /// </summary>
    [SerializeField] private float m_rotationAngle = 60f;
    /// <summary>
    /// When the attack does not snap to face the target, a turn at or beyond the threshold in
    /// either direction is sent to the animator and sets m_rotationScale to angle /
    /// m_animTurnAngle. For example, 135 degrees with the default of 90 gives 1.5.
    /// </summary>
    [SerializeField] private float m_animTurnAngleThreshold = 45f;
    [SerializeField] private float m_animTurnAngle = 90f;
    /// <summary>
    /// This is the turn speed in degrees per second used by UpdateTurn.
    /// </summary>
    [SerializeField] private float m_rotationRate = 90f;
    /// <summary>
    /// The curve maps normalized lunge time to the fraction of m_distance covered, and its result
    /// is clamped to the range 0 to 1.
    /// </summary>
    [SerializeField] private AnimationCurve m_moveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    [SerializeField] private CombatSource m_combatSource;
    /// <summary>
    /// This is the earlier step of a combo chain, and Begin copies its current target.
    /// </summary>
    [SerializeField] private ActionMeleeAI m_previousMelee = null;
    /// <summary>
    /// The cooldown is given in seconds and is multiplied by the controller's CooldownMultiplier
    /// through the Cooldown property.
    /// </summary>
    [SerializeField] private float m_cooldown = default;
    [SerializeField] private float m_distance = default;
    /// <summary>
    /// The lunge start and length are counted at 30 frames per second. For example, 15 and 30 start
    /// the move 0.5 s after Begin and let it last 1 s.
    /// </summary>
    [SerializeField] private int m_moveStartFrame = default;
    [SerializeField] private int m_moveFrames = default;
    /// <summary>
    /// This name is both the trigger that is fired and the state whose events and exit are watched.
    /// </summary>
    [SerializeField] string m_animation = "Melee";
    /// <summary>
    /// When this is set, the looping state gets this trigger m_animationLoopDuration seconds after
    /// the main state exits. When it is empty, leaving the main state completes the action.
    /// </summary>
    [SerializeField] private string m_animationLoopEnd = string.Empty;
    [SerializeField] private float m_animationLoopDuration = default;
    [SerializeField] private bool m_isBlockable = true;
    [SerializeField] private bool m_isInterceptable = true;
    /// <summary>
    /// The counter is changed only when the target is the player, and m_resetCounter chooses a
    /// reset over an increment.
    /// </summary>
    [SerializeField] string m_counterId = string.Empty;
    [SerializeField] private bool m_resetCounter = default;
    [SerializeField] private string m_trailStart = string.Empty;
    [SerializeField] private string m_trailStop = string.Empty;
    /// <summary>
    /// Start registers this timer starting now when m_resetInitialTimer is set and at
    /// float.MinValue otherwise. Every Begin resets it.
    /// </summary>
    [SerializeField] string m_timerId = string.Empty;
    [SerializeField] private bool m_resetInitialTimer = default;
    /// <summary>
    /// This is the global animator speed held between the antic_start and antic_stop events.
    /// </summary>
    [SerializeField] private float m_anticSpeed = 0.15f;
    [SerializeField] private bool m_canBePaused = true;
    /// <summary>
    /// This height is added to the model's parry attach node while the parry window is open and
    /// removed again when the window closes.
    /// </summary>
    [SerializeField] private float m_parryOffset = default;
    [SerializeField] bool m_parryWindowOpenOnBegin = true;
    [SerializeField] bool m_snapToFaceTarget = true;
    /// <summary>
    /// When set, the controller's IgnoreHits count is raised in Begin, and m_clearedIgnoreHits
    /// ensures it is lowered at most once per attack.
    /// </summary>
    [SerializeField] bool m_ignoreHits = default;
    [SerializeField] bool m_clearIgnoreHitsOnHit = default;
    /// <summary>
    /// This makes CanHit true with no range, angle or dodge check, skips the repellent check in
    /// Process, and stops Complete from reporting to the AI manager.
    /// </summary>
    [SerializeField] bool m_forceHit = default;
    [SerializeField] bool m_ignoreTargetRepellent = default;
    /// <summary>
    /// These name model attach nodes that are shown one at a time, and m_onEndHeldPropAttachVisible
    /// picks which one stays visible after Complete.
    /// </summary>
    [SerializeField] string m_propAttachment;
    [SerializeField] string m_heldPropAttachment;
    [SerializeField] bool m_onEndHeldPropAttachVisible;
    [SerializeField] private bool m_isRangedAttacker = false;
    /// <summary>
    /// This is the parent of the CombatEffect children. When it is null, the children of this
    /// object are used instead.
    /// </summary>
    [SerializeField] private Transform m_effects = null;

    AIController m_controller = null;
    Destroyable m_destroyable = null;
    NavMeshAgent m_navMeshAgent = null;
    Targetable m_targetable = null;
    Targetable m_target = null;
    Actor m_targetActor = null;
    /// <summary>
    /// This is the lunge distance already applied, so MoveToProgress moves only by the difference
    /// each frame.
    /// </summary>
    float m_lastDistance = 0f;
    /// <summary>
    /// This holds the Time.time at which the lunge begins, and it is set in Begin.
    /// </summary>
    float m_moving;
    float m_nextAvailableTime = 0f;
    bool m_isLooping = false;
    bool m_hasHit = false;
    bool m_isPlayingAntic = false;
    bool m_result = false;
    /// <summary>
    /// This multiplier is applied to root-motion rotation in OnDeltaMove. It stays at 1 unless
    /// Begin chose an animated turn.
    /// </summary>
    private float m_rotationScale;
    /// <summary>
    /// This holds the time the parry window opened, or null while the window is closed.
    /// </summary>
    private float? m_parryTime;
    private bool m_trail = false;
    private bool m_countered = false;
    private bool m_dodged = false;
    /// <summary>
    /// This is the blockability captured in Begin. It chooses the Defend or Evade hint, answers
    /// CanCounter, and decides whether a failed hit still counts as a hit.
    /// </summary>
    private bool m_wasBlockable = false;
    private bool m_isPaused = false;
    string m_stumbleAnim;
    bool m_clearedIgnoreHits = false;

    /// <summary>
    /// This is set on the first hit event, and after it Process stops turning toward the target.
    /// </summary>
    bool m_hasReachedPONR = false;
    bool m_ignoreIdealSeparation = false;

    static int AngleToTargetId = UnityEngine.Animator.StringToHash("AngleToTarget");
    /// <summary>
    /// This caches the last AngleToTarget value, so the animator parameter is written only when the
    /// value changes.
    /// </summary>
    float m_animatorVariableAngleToTarget = 0.0f;

    CombatEffect[] m_cachedCombatEffects = null;

    public float NextAvailableTime => m_nextAvailableTime;

    AnimatorProxy Animator => m_controller.Animator;
	/// <summary>
	/// For example, a 2 s cooldown with a multiplier of 1.5 gives 3 s.
	/// </summary>
	float Cooldown => m_cooldown * m_controller.CooldownMultiplier;

	bool CanHit
	{ 
		get 
		{
            if (m_forceHit)
			{
                return true;
			}

            float distance = m_targetable.Distance(m_target);
            float angle = m_targetable.Angle(m_target);
            // For example, with a maximum separation of 2.5, an AIScale of 2 and a distance of 4,
            // the check passes because 4 < 5. A countered attack never hits, whatever the
            // distance.
            bool result = !m_countered && (m_maximumSeparation == 0f || distance < m_maximumSeparation * m_controller.AIScale) && (m_maximumAngle == 0f || angle < m_maximumAngle);

            if (result)
            {
                Actor targetActor = m_target.GetComponent<Actor>();

                // Mainly for the Alpha racing, the player is dodging and they're not ducking then we clear CanHit
                if (targetActor != null)
                {
                    ActionDodge dodgeAction = targetActor.GetRunningAction<ActionDodge>();

                    if (dodgeAction != null)
                    {
                        result = result && !dodgeAction.IsDucking;
                    }
                }
            }
            
            return result; 
		}
	}

    /// <summary>
    /// Start caches components on the actor, and later methods use them without null checks.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.AddTimer(m_timerId, m_resetInitialTimer ? Time.time : float.MinValue);
        }

        m_controller = Actor.GetComponent<AIController>();
        m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
        m_targetable = Actor.GetComponent<Targetable>();
        m_destroyable = Actor.GetComponent<Destroyable>();
    }

    /// <summary>
    /// The value is written only when it changes.
    /// </summary>
    void SetAnimatorVariableAngleToTarget(AnimatorProxy a_animator, float a_value)
    {
        if (m_animatorVariableAngleToTarget != a_value)
        {
            m_animatorVariableAngleToTarget = a_value;
            a_animator.SetFloat(AngleToTargetId, a_value);
        }
    }

    /// <summary>
    /// Begin returns false if the base refuses or the actor is dead. Otherwise it resets the
    /// per-attack state, starts the cooldown, chooses and faces the target, and wires the animator
    /// callbacks.
    /// </summary>
    public override bool Begin()
    {
        if (!base.Begin()) { return false; }

        if (m_destroyable.IsDead)
        {
            return false;
        }

        // The cooldown is counted from the start of the attack, so Check fails for Cooldown
        // seconds after Begin no matter how long the attack runs.
        m_nextAvailableTime = Time.time + Cooldown;
        m_dodged = false;
        m_hasReachedPONR = false;
        m_stumbleAnim = null;
        m_ignoreIdealSeparation = false;

		m_target = m_controller.Target;

        // During combo chains we should keep the initial target even if they've moved instead of targeting
        // new targets based on who is closest. Mainly for racing so the player couldn't use the AIs to dodge.
        if (m_previousMelee != null)
        {
            m_target = m_previousMelee.m_target;
        }

        AnimatorProxy animator = Animator;

        if (m_target != null)
        {
            m_targetActor = m_target.GetComponent<Actor>();
        	Transform actorTransform = ActorTransform;
        	// The direction is flattened to the ground plane, so height differences do not tilt
        	// the actor.
        	Vector3 forward = m_target.transform.position - actorTransform.position;
            forward.y = 0f;
            forward.Normalize();
            m_rotationScale = 1f;
            float angleToTarget = 0f;

            if (m_snapToFaceTarget)
            {
                actorTransform.rotation = Quaternion.LookRotation(forward);
            }
            else if (animator != null)
            {
                float angle = MathUtils.QuickAngle(actorTransform.forward, forward);

                // A smaller turn leaves the angle at 0 and the scale at 1, and UpdateTurn handles
                // the remaining rotation instead.
                if ((angle <= -m_animTurnAngleThreshold) || (angle >= m_animTurnAngleThreshold))
                {
                    angleToTarget = angle;
                    m_rotationScale = angle / m_animTurnAngle;
                }
            }

            SetAnimatorVariableAngleToTarget(animator, angleToTarget);
        }

		// The start frame is converted to seconds at 30 frames per second.
		m_moving = Time.time + m_moveStartFrame / 30f;
        m_wasBlockable = CombatUtils.IsBlockable(this);

        if (animator != null)
        {
            // While AnimatorMove forwards root motion to OnDeltaMove, the nav agent is held at its
            // current position and stopped, so it does not pull against the animation.
            AnimatorMove animatorMove = (animator.Animator != null) ? animator.Animator.GetComponent<AnimatorMove>() : null;

            if (animatorMove != null)
            {
                animatorMove.OnMove += OnDeltaMove;
                m_navMeshAgent.SetDestination(ActorTransform.position);
                m_navMeshAgent.isStopped = true;
            }

            animator.Trigger(m_animation);
            // When the main state exits, OnAnimationExit either completes the action or starts the
            // loop.
            animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
            if (!string.IsNullOrEmpty(m_animationLoopEnd)) { animator.SetStateExitedDelegate(m_animationLoopEnd, OnAnimationLoopEndExit); }
            animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());

			AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
			animatorEvents.OnAnimationEvent += OnAnimationEvent;
        }

        // Counters are tracked only for attacks aimed at the player.
        if (!string.IsNullOrEmpty(m_counterId) && m_target == Player.Instance.PlayerController.Targetable)
        {
            if (m_resetCounter)
            {
                CombatManager.Instance.ResetCounter(m_counterId);
            }
            else
            {
                CombatManager.Instance.AddCounter(m_counterId);
            }
        }

        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.ResetTimer(m_timerId);
        }

        m_result = false;

        // Lower the avoidance priority of this attacker so that other enemies are more likely to avoid this one
        m_navMeshAgent.avoidancePriority = m_navMeshAgent.avoidancePriority - 5;
        // When the window is not opened here, a parry_open event opens it later.
        if (m_parryWindowOpenOnBegin)
            OnParryWindowOpen();
        
        if (m_ignoreHits)
        {
            m_clearedIgnoreHits = false;
            m_controller.IgnoreHits++;
        }

        return true;
    }

    /// <summary>
    /// Each frame, Process ends the action if there is no target and drops the attack if the target
    /// repels it before any hit. It then checks for a dodge while the parry window is open, turns
    /// until the hit, and advances the lunge.
    /// </summary>
    public override bool Process()
    {
        if (!base.Process()) { return false; }

        if (m_target == null)
        {
            Complete();
            return false;
        }

        if (!m_countered && !m_isLooping && !m_hasHit && !m_forceHit && !m_ignoreTargetRepellent)
        {
            // The argument is 1 for unblockable attacks and 0 otherwise. The target is cleared
            // before Complete runs.
            if (m_target.AITarget.IsTargetRepellent( !m_wasBlockable ? 1 : 0))
            {
                m_target = null;
                Complete();
                return false;
            }
        }

        if (!m_countered && !m_isLooping && !m_hasHit && !m_dodged)
        {
        	IActionDodge dodge = m_targetActor != null ? m_targetActor.GetRunningAction<IActionDodge>() : null;

			// A dodge counts only while the parry window is open. Once a dodge is recorded,
			// turning and lunging stop for the rest of this attack.
			if (dodge != null && m_parryTime.HasValue) { m_dodged = true; }
			else if(!m_hasReachedPONR) { UpdateTurn(); }
        }

        if (m_moveFrames > 0f && !m_hasHit && !m_countered && !m_dodged)
        {
            // For example, with m_moveFrames at 30, the time 0.25 s after m_moving gives a
            // progress of 0.25. Any time before m_moving clamps to 0.
            float progress = Mathf.Clamp01((Time.time - m_moving) / (m_moveFrames / 30f));
            MoveToProgress(progress);
        }

        // The attack speed is refreshed every frame, so changes to it take effect during the
        // swing.
        Animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());

        return true;
    }

    private void UpdateTurn()
    {
    	Transform actorTransform = ActorTransform;
    	Vector3 direction = m_target.transform.position - actorTransform.position;
        direction.y = 0f;
        direction.Normalize();

        // If the target is directly above or below the actor, the flattened direction is zero and
        // no rotation is attempted.
        if (direction.sqrMagnitude > 0f)
        {
            Quaternion lookRotation = Quaternion.LookRotation(direction);
            Quaternion currentRotation = actorTransform.rotation;
            float angle = Quaternion.Angle(lookRotation, currentRotation);

            if (angle < m_rotationAngle)
            {
                float step = m_rotationRate * Time.deltaTime;

                if (step != 0)
                {
                    actorTransform.rotation = Quaternion.RotateTowards(currentRotation, lookRotation, step);
                }
            }
        }
    }

    /// <summary>
    /// This undoes the IgnoreHits increment made in Begin. Any call after the first does nothing
    /// until the next Begin.
    /// </summary>
    public void ClearIgnoreHits()
    {
        if (m_ignoreHits && !m_clearedIgnoreHits)
        {
            m_clearedIgnoreHits = true;
            m_controller.IgnoreHits--;
        }
    }

    /// <summary>
    /// Complete removes the animator hooks and reports the outcome. It then restores avoidance
    /// priority, closes the parry window, sets the prop visibility, resets the per-attack flags and
    /// stops coroutines and pending invokes before the base completes.
    /// </summary>
    public override void Complete()
    {
        AnimatorProxy animator = Animator;

        if (animator != null)
        {
            AnimatorMove animatorMove = (animator.Animator != null) ? animator.Animator.GetComponent<AnimatorMove>() : null;

            if (animatorMove != null)
            {
                animatorMove.OnMove -= OnDeltaMove;
            }

            animator.SetStateExitedDelegate(m_animation, null);

            if (!string.IsNullOrEmpty(m_animationLoopEnd))
            {
                animator.SetStateExitedDelegate(m_animationLoopEnd, null);
                animator.ResetTrigger(m_animationLoopEnd);
            }

            if (!string.IsNullOrEmpty(m_stumbleAnim))
            {
                animator.SetStateExitedDelegate(m_stumbleAnim, null);
                animator.ResetTrigger(m_stumbleAnim);
            }

            animator.ResetTrigger(m_animation);
            animator.SetGlobalSpeed(1);

			AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
			animatorEvents.OnAnimationEvent -= OnAnimationEvent;
        }

        bool isTransitioningToCombat = CombatUtils.IsTransitioningToCombat(this);

        // Reporting is skipped for forced hits and when combat moves into another combat action.
        // An attack that neither hit nor was countered is reported as evaded, and the last
        // argument is true when the attack missed or was countered.
        if (!m_forceHit && !isTransitioningToCombat)
        {
            if (!m_hasHit && !m_countered)
            {
                AIManager.Instance.TargetEvaded(m_target, m_controller);
            }

            if (m_isRangedAttacker)
            {
                AIManager.Instance.OnCombatantRangedAttack(m_target, m_controller, m_hasHit || m_countered);
            }
            else
            {
                AIManager.Instance.OnCombatantMeleeAttack(m_target, m_controller, m_hasHit || m_countered);
            }
            AIManager.Instance.TriggerNextAttackTime(m_target, m_controller, (!m_hasHit || m_countered));
        }

        // Set the avoidance priority back to normal
        m_navMeshAgent.avoidancePriority = m_navMeshAgent.avoidancePriority + 5;

        OnParryWindowClose();

        if (m_onEndHeldPropAttachVisible)
        {
            OnHeldPropAttachOn();
        }
        else
        {
            OnHeldPropAttachOff();
        }
        m_lastDistance = 0f;
        m_isLooping = false;
        m_hasHit = false;
        m_isPlayingAntic = false;
        m_countered = false;
        m_dodged = false;
        m_wasBlockable = false;
        m_isPaused = false;
        if (m_trail) { OnTrailStop(); }
        ClearIgnoreHits();
        // This also cancels a pending AnimationLoopEnd invoke. The global speed was already set
        // back to 1 above.
        StopAllCoroutines();
        CancelInvoke();
        base.Complete();
    }

	/// <summary>
	/// For example, with m_distance 2 and a curve value of 0.5, progress is 1. If m_lastDistance is
	/// 0.6, the step is 0.4. With the target 1.3 away and an ideal separation of 1, the step
	/// shrinks to 0.3. If the actor is already closer than ideal, delta becomes negative and the
	/// actor backs off.
	/// </summary>
	void MoveToProgress(float a_progress)
	{
        float progress = Mathf.Clamp01(m_moveCurve.Evaluate(a_progress)) * m_distance;
        float delta = progress - m_lastDistance;
		Transform actorTransform = ActorTransform;
        float actualDistance = (m_target.transform.position - actorTransform.position).magnitude;

        if (!m_ignoreIdealSeparation && ((actualDistance - delta) < m_idealSeparation))
        {
            delta = actualDistance - m_idealSeparation;
        }

        if (delta != 0)
        {
            Vector3 forward = actorTransform.forward;

			// Once the attack is countered, the move follows the actor's own facing instead of
			// heading toward the target.
			if (m_target != null && !m_countered)
			{
				forward = m_target.transform.position - actorTransform.position;
			}
            forward.y = 0f;
			forward.Normalize();
			Vector3 deltaMove = forward * delta;

            m_navMeshAgent.Move(deltaMove);
        }

        // The full curve distance is stored, so a step clipped by the separation limit is not
        // tried again on the next frame.
        m_lastDistance = progress;
	}

	/// <summary>
	/// OnAnimationExit invokes this by name after m_animationLoopDuration seconds.
	/// </summary>
	void AnimationLoopEnd()
	{
        Animator.Trigger(m_animationLoopEnd);
	}

	public ICombatEffectContainer Container { get { return this; } }
    #region Actions

    public float? ParryTime => m_parryTime;

    public bool CanCounter => m_wasBlockable;

    public bool CanBePaused => m_canBePaused;

    public bool IsPushBack => false;

    /// <summary>
    /// A countered attack stops turning and lunging, and it cannot hit. When a_pause is true, the
    /// animation also slows to a stop.
    /// </summary>
    public void Counter(bool a_pause)
    {
        ClearIgnoreHits();
        m_countered = true;
        if(a_pause)
        {
            m_isPaused = true;
            StartCoroutine(PlayPause());
        }
    }

    /// <summary>
    /// This only acts when Counter paused the attack, and it ramps the speed back up to 1.
    /// </summary>
    public void CounterCancel()
    {
        if(m_isPaused)
        {
            m_isPaused = false;
            StopCoroutine("PlayPause");
            StartCoroutine(PlayUnpause());
        }
    }

    #endregion
    #region ActionCondition

    public bool Result => m_result;

    public int CheckCost => 1;

    public virtual bool Check()
    {
        if(IsCoolingDown)
        {
            return false;
        }

        return true;
    }

    #endregion
    #region ActionTarget

    public Targetable Target => m_target;

    public bool IsPolite => true;

    /// <summary>
    /// This stays true for Cooldown seconds after each Begin.
    /// </summary>
    public bool IsCoolingDown => m_nextAvailableTime > Time.time;

    #endregion
	#region ICombatEffectContainer

	public Targetable Source => m_targetable;

	public Model Model => m_controller.Model;

	public EffectSet EffectSet => m_controller.EffectSet;

	public CombatSourceInfo CombatSourceInfo => CombatUtils.GetCombatSourceInfo(Source, m_combatSource);

	CombatCategory ICombatEffectContainer.Category => CombatCategory.LightMelee;

	CombatStage ICombatEffectContainer.Stage => CombatStage.Start;

	public bool IsBlockable => m_isBlockable;

	public bool IsInterceptable => m_isInterceptable;

    public bool IgnoreBlock => false;

	/// <summary>
	/// The array is built on first access, so CombatEffect children added later are not seen.
	/// </summary>
	public CombatEffect[] CombatEffects
	{
		get
		{
			if (m_cachedCombatEffects == null)
			{
				m_cachedCombatEffects = (m_effects != null) ? m_effects.GetChildren<CombatEffect>().ToArray() : transform.GetChildren<CombatEffect>().ToArray();
			}
			return m_cachedCombatEffects;
		}
	}

	#endregion

	/// <summary>
	/// The exit is ignored while the animator is still in, or moving into, the main state.
	/// Otherwise the action either completes or starts the loop, and a hit event that never fired
	/// is forced first.
	/// </summary>
	void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        if (a_stateInfo.HasValue)
        {
			Animator animator = Animator.Animator;
			AnimatorStateInfo info = (!animator.IsInTransition(0)) ? animator.GetCurrentAnimatorStateInfo(0) : animator.GetNextAnimatorStateInfo(0);

            if (info.IsName(m_animation))
            {
                return;
            }
        }

        if (string.IsNullOrEmpty(m_animationLoopEnd))
        {
            Complete();
        }
        else
        {
            m_isLooping = true;
            Invoke("AnimationLoopEnd", m_animationLoopDuration);
            if (!m_hasHit) { OnHit(); }
        }
    }

	void OnAnimationLoopEndExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }

	/// <summary>
	/// Only events coming from the main attack state are handled, and unknown names are ignored.
	/// </summary>
	void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent)) { return; }

        switch (a_animationEvent.stringParameter)
        {
            case "hit": OnHit(); break;
            case "parry_open": OnParryWindowOpen(); break;
            case "parry_close": OnParryWindowClose(); break;
            case "ponr": break;
            case "antic_start": OnStartAntic(); break;
            case "antic_stop": OnStopAntic(); break;
            case "trail_start": OnTrailStart(); break;
            case "trail_stop": OnTrailStop(); break;
            case "ideal_separation_off": m_ignoreIdealSeparation = true; break;
            case "ideal_separation_on": m_ignoreIdealSeparation = false; break;
            case"prop_attach_on": OnHeldPropAttachOn(); break;
            case "prop_attach_off": OnHeldPropAttachOff(); break;
            default: break;
        }
	}

	/// <summary>
	/// This shows the held prop node and hides the other node, and OnHeldPropAttachOff does the
	/// reverse.
	/// </summary>
	void OnHeldPropAttachOn()
	{
        if (!string.IsNullOrEmpty(m_heldPropAttachment))
        {
            Transform attach = Model.FindAttachNode(m_heldPropAttachment);
            attach.gameObject.SetActive(true);
        }

        if (!string.IsNullOrEmpty(m_propAttachment))
        {
            Transform attach = Model.FindAttachNode(m_propAttachment);
            attach.gameObject.SetActive(false);
        }
    }

	void OnHeldPropAttachOff()
	{
        if (!string.IsNullOrEmpty(m_heldPropAttachment))
        {
            Transform attach = Model.FindAttachNode(m_heldPropAttachment);
            attach.gameObject.SetActive(false);
        }

        if (!string.IsNullOrEmpty(m_propAttachment))
        {
            Transform attach = Model.FindAttachNode(m_propAttachment);
            attach.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// Only the first hit of an attack can land. A miss on an unblockable attack still counts as a
	/// hit, as explained below, and the parry window closes either way.
	/// </summary>
	void OnHit()
    {
        m_hasReachedPONR = true;

        if (!m_hasHit)
        {
            if (CanHit)
            {
                m_hasHit = true;
                CombatEffect.Apply(this, new CombatTarget(m_target), ActorTransform);
                m_result = true;
            }
            else
            {
                // If the attack was unblockable we'll still mark it as having hit so the combo
                // will continue, otherwise it will get interrupted.
                m_hasHit = !m_wasBlockable;
            }

            OnParryWindowClose();
        }

        if (m_clearIgnoreHitsOnHit)
        {
            ClearIgnoreHits();
        }
    }

    /// <summary>
    /// The HasValue guard opens the window at most once, so the parry offset is never added twice.
    /// </summary>
    void OnParryWindowOpen()
    {
        if (m_parryTime.HasValue) { return; }

        // Only want player parry windows for now
        if (m_target != Player.Instance.PlayerController.Targetable) { return; }

        m_parryTime = Time.time;
        CombatUtils.StartMeleeEffect(this.EffectSet, this.Model, m_wasBlockable);

        if (m_wasBlockable)
        {
            DoUIHint(InputHintsUI.HintType.Defend);
        }
        else
        {
            DoUIHint(InputHintsUI.HintType.Evade);
        }

        var pos = Model.FindAttachNode("parry");

        pos.localPosition = pos.localPosition + new Vector3(0, m_parryOffset, 0);
    }

    /// <summary>
    /// Closing the window does nothing if it is not open. Otherwise it stops the effect and the
    /// hint, sets the priority of the CameraTarget under the model's parent to 1, and removes the
    /// offset.
    /// </summary>
    void OnParryWindowClose()
    {
        if (m_parryTime.HasValue) 
        {
            CombatUtils.StopMeleeEffect(this.EffectSet, this.Model, m_wasBlockable);

            if (m_wasBlockable)
            {
                InputHintsUI.StopHint(InputHintsUI.HintType.Defend);
            }
            else
            {
                InputHintsUI.StopHint(InputHintsUI.HintType.Evade);
            }

            m_parryTime = null;

            var n = Model.gameObject.transform.parent.gameObject;
            var cameraTarget = n.GetComponentInChildren<CameraTarget>();
            cameraTarget.Priority = 1.0f;

            var pos = Model.FindAttachNode("parry");

            pos.localPosition = pos.localPosition - new Vector3(0, m_parryOffset, 0);
        }
    }

    /// <summary>
    /// The hint is anchored to the model's parry node, and nothing is shown if there is no model.
    /// </summary>
    void DoUIHint(InputHintsUI.HintType a_hintType)
    {
        Model model = Model;

        if (model == null) { return; }

        Transform attach = model.FindAttachNode("parry");
        Transform transform = model.transform;

        InputHintsUI.Hint(a_hintType, attach, transform, 3f);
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

	void OnTrailStart()
	{
        m_trail = true;
		this.EffectSet.Trigger(m_trailStart, this.Model);
	}

	void OnTrailStop()
	{
        m_trail = false;
		this.EffectSet.Trigger(m_trailStop, this.Model);
	}

	/// <summary>
	/// The slowed speed is held until antic_stop arrives and for as long as the attack is
	/// countered. If the attack is already countered when this starts, the speed is left unchanged.
	/// </summary>
	private IEnumerator PlayAntic()
	{
        if (!m_countered)
        {
            Animator.SetGlobalSpeed(m_anticSpeed);

            while (m_isPlayingAntic || m_countered) { yield return null; }

            Animator.SetGlobalSpeed(1);
        }
	}
	
    /// <summary>
    /// The global speed ramps down linearly from its current value to 0 over 0.1 s. For example,
    /// 0.05 s in, a speed of 1 has dropped to 0.5.
    /// </summary>
    IEnumerator PlayPause()
    {
        float startSpeed = Animator.GetGlobalSpeed();
        float startTime = Time.time;

        while ((Time.time - startTime) < 0.1f)
        {
            float t = (Time.time - startTime) / 0.1f;
            Animator.SetGlobalSpeed(startSpeed * (1f - t));
            yield return null;
        }
        Animator.SetGlobalSpeed(0f);
    }

    /// <summary>
    /// The global speed ramps linearly from 0 up to 1 over 0.1 s.
    /// </summary>
    IEnumerator PlayUnpause()
    {
        float startTime = Time.time;

        while ((Time.time - startTime) < 0.1f)
        {
            float t = (Time.time - startTime) / 0.1f;
            Animator.SetGlobalSpeed(t);
            yield return null;
        }
        Animator.SetGlobalSpeed(1f);
    }

    /// <summary>
    /// Root-motion position is applied unchanged, while the rotation angle is scaled. For example,
    /// a 2 degree frame rotation with a scale of 1.5 becomes 3 degrees.
    /// </summary>
    void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        a_deltaRotation.ToAngleAxis(out float angle, out Vector3 axis);
        Quaternion rotation = Quaternion.AngleAxis(angle * m_rotationScale, axis);
		Transform transform = ActorTransform;
		transform.SetPositionAndRotation(transform.position + a_deltaPosition, transform.rotation * rotation);
    }
}
