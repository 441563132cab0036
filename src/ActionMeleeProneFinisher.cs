/*
 * Runs a melee finisher against a downed enemy. Begin picks a target, locks its prone state,
 * chooses a finisher attack, and subscribes animator callbacks. Each frame, Process then moves and
 * turns the actor toward the target until the first hit lands. Animation events apply the hit,
 * start and stop trails, run time dilation, hide and reveal the actor, and open transition
 * windows. State-exit callbacks end the action through Complete, which releases the counters,
 * navmesh changes and subscriptions set up earlier. Begin must run first because it fills
 * m_target, m_attack and m_combatProne, which every later method reads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Fentera;

/// <summary>
/// As an ICombatEffectContainer this action supplies the neutral CombatEffects applied to
/// bystanders swept during the approach. As an IActionRepel it reports a Repellent of 2 while
/// invulnerable and 0 otherwise.
/// </summary>
public class ActionMeleeProneFinisher : Action, IActionMove, IActionTransition, IActionTarget, ICombatEffectContainer, IActionRepel
{
	public enum State
	{
		Finisher
	}

	private delegate void SetStateDelegate();

	#region Members

	/// <summary>
	/// Parent whose CombatEffect children are applied to neutral targets in HitNeutralTarget; when
	/// unset, this object's own children are used.
	/// </summary>
	[SerializeField] private Transform m_neutralEffects;
	/// <summary>
	/// Parent of the CombatFilter children that every candidate must pass during target search.
	/// </summary>
	[SerializeField] private Transform m_targetFilters;
	/// <summary>
	/// Effect names triggered on the actor when hiding and reappearing; an empty name skips the
	/// effect but not the hiding.
	/// </summary>
	[SerializeField] private string m_disappearEffect = "disappear";
	[SerializeField] private string m_reappearEffect = "reappear";

	private Controller m_controller;
	/// <summary>
	/// m_target is the finisher victim; m_targetable is the actor's own Targetable and serves as
	/// the combat source.
	/// </summary>
	private Targetable m_target;
	private Targetable m_targetable;
	private NavMeshAgent m_navMeshAgent;

	private Vector3 m_direction;
	private Quaternion m_turnFrom;

	private float? m_holdTime;
	/// <summary>
	/// Planned approach distance along m_direction, adjusted each frame by how far the target moved
	/// along that direction.
	/// </summary>
	private float m_distanceToTravel;
	/// <summary>
	/// Cumulative distance already moved, so each frame applies only the new increment.
	/// </summary>
	private float m_lastDistance;
	/// <summary>
	/// Absolute Time.time values at which the scripted approach and turn begin.
	/// </summary>
	private float m_moving;
	private float m_turning;
	/// <summary>
	/// Angle between the actor's facing and the target direction at Begin; above 60 degrees the
	/// turn is a timed slerp.
	/// </summary>
	private float m_turningAngle;
	/// <summary>
	/// Scale on animation root motion, reduced when the clip's own travel would overshoot the ideal
	/// separation and reset to 1 at the hit.
	/// </summary>
	private float m_deltaMotionScale = 1.0f;

	private bool m_trail;
	private bool m_canTransition;
	private bool m_hasReachedPointOfNoReturn;

	private Vector3 m_origin;
	private Vector3 m_lastTargetPosition;
	private float m_idealSeparation;

	private bool m_hasReachedHit;
	/// <summary>
	/// Guards against unsubscribing OnDeltaMove twice, since both DoLocomotion and Complete remove
	/// it.
	/// </summary>
	private bool m_animatorMoveCallRemoved;
	/// <summary>
	/// Each flag records that this action holds one count on IgnoreHits or Invulnerable, so that
	/// count is released exactly once.
	/// </summary>
	private bool m_ignoreHitsActive;
	private bool m_invulnerableActive;
	private CombatFilter[] m_cachedTargetFilters;
	private CombatEffect[] m_cachedCombatEffects;

	private PlayerCombatProne m_combatProne;
	private FinisherAttack m_attack;
	/// <summary>
	/// Agent baseOffset saved by OnDisappear and restored by OnReappear.
	/// </summary>
	private float m_navBaseOffset;
	private bool m_hasDisappeared;
	/// <summary>
	/// Locomotion state: the locomotion window has opened, the switch to locomotion has happened,
	/// and the attack state has exited.
	/// </summary>
	private bool m_transToLocoDone;
	private bool m_locomotionActive;
	private bool m_attackAnimationDone;

	private AnimatorProxy Animator { get { return m_controller.Animator; } }
	private PlayerCombatAttack Attack { get { return m_attack.attack; } }
	/// <summary>
	/// False when the target has no Destroyable.
	/// </summary>
	private bool TargetIsDead { get { var targetDestroyable = m_target.GetComponent<Destroyable>(); return targetDestroyable != null && targetDestroyable.IsDead; } }
	/// <summary>
	/// Built lazily and cached; with no filter parent it is an empty array, so CheckTargetFilters
	/// accepts every candidate.
	/// </summary>
	private CombatFilter[] TargetFilters { get { if (m_cachedTargetFilters == null) { if (m_targetFilters != null) { m_cachedTargetFilters = m_targetFilters.GetChildren<CombatFilter>().ToArray(); } else { m_cachedTargetFilters = new CombatFilter[0]; } } return m_cachedTargetFilters; } }
	CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.LightMelee; } }
	public Targetable Target { get { return m_target; } }
	public int Repellent { get { return m_invulnerableActive ? 2 : 0; } }
	public bool Moving { get { return true; } }
	public Targetable Source { get { return m_targetable; } }
	public Model Model { get { return m_controller.Model; } }
	public EffectSet EffectSet { get { return m_controller.EffectSet; } }
	public CombatSourceInfo CombatSourceInfo { get { return CombatUtils.GetCombatSourceInfo(this.Source, CombatSource.Primary); } }
	public CombatStage Stage { get { return CombatStage.Start; } }
	public bool IsBlockable { get { return false; } }
	public bool IsInterceptable { get { return false; } }
	public bool IgnoreBlock { get { return false; } }
	public bool CanTransition { get { return m_canTransition; } }
	public bool HasReachedPointOfNoReturn { get { return m_hasReachedPointOfNoReturn; } }
	/// <summary>
	/// Cached on first read, so CombatEffect children added later are not seen.
	/// </summary>
	public CombatEffect[] CombatEffects { get { if (m_cachedCombatEffects == null) { m_cachedCombatEffects = (m_neutralEffects != null ? m_neutralEffects : transform).GetChildren<CombatEffect>().ToArray(); } return m_cachedCombatEffects; } }


	#endregion

	#region Monobehaviour

	protected override void Start()
	{
		base.Start();

		m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
		m_controller = Actor.GetComponent<Controller>();
		m_targetable = Actor.GetComponent<Targetable>();

		// Non-player controllers get their PlayerCombatProne once here; players fetch it from
		// Combat.Prone on every Begin.
		var playerController = m_controller as PlayerController;
		if (playerController == null)
		{
			m_combatProne = m_controller.transform.GetChild<PlayerCombatProne>();
		}
	}

	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}

		var playerController = m_controller as PlayerController;
		if (playerController != null)
		{
			m_combatProne = playerController.Combat.Prone;
		}

		// Per-run flags are reset here because the same component is reused across finishers.
		m_hasReachedHit = false;
		m_transToLocoDone = false;
		m_attackAnimationDone = false;
		m_locomotionActive = false;

		m_combatProne.Use();

		// The IgnoreHits count is released by ClearIgnoreHits, either at the transition event or
		// in Complete.
		m_ignoreHitsActive = true;
		m_controller.IgnoreHits += 1;

		if (playerController != null)
		{
			// Players aim with the move stick flattened onto the XZ plane; AI starts with a zero
			// direction.
			var inputDir = InputManager.Instance.GetRelativeAxis(InputAxis.Move);
			m_direction = new Vector3(inputDir.x, 0, inputDir.y).normalized;
		}
		else
		{
			m_direction = Vector3.zero;
		}
		var searchAngle = 0.0f;
		// With little or no input (always the case for AI), the search uses the actor's facing and
		// widens the cone by 360 degrees, so a target in any direction qualifies.
		if (m_direction.sqrMagnitude < 0.1f)
		{
			m_direction = Actor.transform.forward;
			searchAngle = 360.0f;
		}

		m_target = TargetUtils.FindTarget(m_targetable, m_direction, m_combatProne.Range, m_combatProne.Angle + searchAngle, true, CheckTargetFilters, ActionMelee.Mode.Attack);

		// The direction is recomputed from the actor's aim point to the target's aim point,
		// flattened and normalized, and used for placement and turning.
		m_direction = m_target.AimTransform.position - m_targetable.AimTransform.position;
		m_direction.y = 0;
		m_direction.Normalize();

		// The target keeps its prone time and duration but is locked; Complete writes it back
		// unlocked if the target survives.
		var targetController = m_target.GetComponent<Controller>();
		var targetProne = targetController.Prone.Value;
		targetController.Prone = new Disabled()
		{
			Time = targetProne.Time,
			Duration = targetProne.Duration,
			Locked = true
		};
		// The finisher variant depends on the actor, the target and the target's FinisherData.
		m_attack = m_combatProne.GetFinisherAttack(m_targetable, m_target, targetController.FinisherData);
		m_idealSeparation = m_attack.attack.IdealSeparation;

		m_origin = Actor.transform.position;

		// The stand point lies idealSeparation short of the target along the direction.
		var targetPosition = m_target.transform.position - (m_direction * m_idealSeparation);
		m_distanceToTravel = Vector3.Distance(m_origin, targetPosition);
		var targetDistance = Vector3.Distance(m_targetable.transform.position, m_target.transform.position);
		// If the clip's own root motion would bring the actor inside the ideal separation, root
		// motion is scaled and the scripted approach is dropped. Example: target 3 away,
		// AnimMoveDistance 2, separation 1.5: remaining 1 <= 1.5, desiredMove 1.5, so the scale is
		// 0.75 and m_distanceToTravel becomes 0.
		var remainingDistance = targetDistance - m_attack.attack.AnimMoveDistance;
		if (m_idealSeparation >= remainingDistance)
		{
			var desiredMove = targetDistance - m_idealSeparation;
			this.m_deltaMotionScale = Mathf.Max(0.0f, desiredMove) / m_attack.attack.AnimMoveDistance;
			m_distanceToTravel = Mathf.Min(m_distanceToTravel, 0.0f);
		}

		// Baseline for the per-frame target displacement tracked in MoveToProgress.
		m_lastTargetPosition = m_target.transform.position;

		// The agent is pinned to its start and stopped, so motion comes only from Move calls and
		// root motion. The avoidance priority number drops by 10, which makes it more important in
		// Unity; Complete adds the 10 back.
		m_navMeshAgent.SetDestination(m_origin);
		m_navMeshAgent.avoidancePriority -= 10;
		m_navMeshAgent.isStopped = true;

		var animator = this.Animator;
		m_animatorMoveCallRemoved = false;
		var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		// Root motion is routed through OnDeltaMove so it can be scaled; the subscription is
		// removed by RemoveAnimMoveCallback.
		animatorMove.OnMove += OnDeltaMove;

		// AttackSpeed is also read back in OnHit and passed to the target's animator.
		animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());

		if (playerController != null)
		{
			// Out starts at 0 for players; DoLocomotion raises it to 1 when blending to
			// locomotion.
			animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 0);
			animator.SetFloat(UnityEngine.Animator.StringToHash("OutWalkRun"), 0);
		}

		// These exit callbacks are what end the action; the out animation callback is registered
		// only when one exists.
		animator.SetStateExitedDelegate(m_attack.attack.Animation, OnAnimationExit);
		if (!string.IsNullOrEmpty(m_attack.attack.OutAnimation))
		{
			animator.SetStateExitedDelegate(m_attack.attack.OutAnimation, OnOutAnimationExit);
		}
	
		var animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent += OnAnimationEvent;

		// Frame counts are converted at 30 frames per second; for example, MoveStartFrame 6 starts
		// the approach 0.2 seconds after Begin.
		m_moving = Time.time + (m_attack.attack.MoveStartFrame / 30.0f);
		m_turning = Time.time + (m_attack.attack.TurnStartFrame / 30.0f);

		var forward = new Vector3(m_direction.x, 0.0f, m_direction.z).normalized;
		m_turningAngle = MathUtils.QuickAngle(Actor.transform.forward, forward);

		m_turnFrom = Actor.transform.rotation;

		m_canTransition = false;
		m_hasReachedPointOfNoReturn = false;
		// Enum fields are cast to int and sent as floats to select the finisher clip in the
		// animator.
		animator.SetFloat(UnityEngine.Animator.StringToHash("FinisherFaction"), (int)m_attack.faction);
		animator.SetFloat(UnityEngine.Animator.StringToHash("FinisherDirection"), (int)m_attack.direction);
		animator.SetFloat(UnityEngine.Animator.StringToHash("FinisherDistance"), (int)m_attack.distance);
		animator.SetFloat(UnityEngine.Animator.StringToHash("FinisherVariant"), m_attack.variant);
		Attack.Use();
		animator.Trigger(m_attack.attack.Animation);

		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}

		// The direction is refreshed every frame so the approach and turn follow a moving target.
		m_direction = (m_target.transform.position - ActorTransform.position).normalized;

		// The scripted approach and turn stop once the first hit has landed.
		if (!m_hasReachedHit)
		{
			var moveDuration = m_combatProne.MoveFrames / 30.0f;
			// Progress is the time since the start divided by the duration, clamped to 0..1, and
			// is 0 before the start time. For example, MoveFrames 15 gives 0.5 seconds, so 0.25
			// seconds in yields 0.5.
			var moveProgress = Mathf.Clamp01((Time.time - m_moving) / moveDuration);
			MoveToProgress(moveProgress);

			var turnDuration = m_combatProne.TurnFrames / 30.0f;
			var turnProgress = Mathf.Clamp01((Time.time - m_turning) / turnDuration);
			TurnToProgress(turnProgress);
		}

		// A player who pushes the stick after the locomotion window opened, but before the attack
		// state exits, switches to locomotion here.
		if (m_controller is PlayerController && !m_attackAnimationDone && m_transToLocoDone && !m_locomotionActive)
		{
			var horizontalAxis = InputManager.Instance.GetAxis(InputAxis.Move);
			if (horizontalAxis.sqrMagnitude > 0.0f)
			{
				DoLocomotion(true);
			}
		}
		return true;
	}

	/// <summary>
	/// Releases the IgnoreHits count only if this action still holds it, so repeated calls are
	/// harmless.
	/// </summary>
	private void ClearIgnoreHits()
	{
		if (m_ignoreHitsActive)
		{
			m_ignoreHitsActive = false;
			m_controller.IgnoreHits -= 1;
		}
	}

	private void ClearInvulnerable()
	{
		if (m_invulnerableActive)
		{
			m_invulnerableActive = false;
			m_controller.GetComponent<Destroyable>().Invulnerable -= 1;
		}
	}

	/// <summary>
	/// Taken at the hit and released at the transition event or in Complete.
	/// </summary>
	private void SetInvulnerable()
	{
		if (!m_invulnerableActive)
		{
			m_invulnerableActive = true;
			m_controller.GetComponent<Destroyable>().Invulnerable += 1;
		}
	}

	public override void Complete()
	{
		// Restores visibility first in case the action ends while the actor is hidden.
		OnReappear();
		
		m_navMeshAgent.avoidancePriority += 10;

		ClearIgnoreHits();
		ClearInvulnerable();

		// Only a surviving target gets its prone lock released and its obstacle avoidance
		// restored.
		if (m_target != null && !this.TargetIsDead)
		{
			var targetController = m_target.GetComponent<Controller>();
			var targetProne = targetController.Prone;
			if (targetProne != null)
			{
				var prone = targetProne.Value;
				targetController.Prone = new Disabled()
				{
					Time = prone.Time,
					Duration = prone.Duration,
					Locked = false
				};
			}

			var targetNavmeshAgent = m_target.GetComponent<NavMeshAgent>();
			if (targetNavmeshAgent != null)
			{
				targetNavmeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
			}
		}

		var animator = this.Animator;
		// Global speed is reset because StopAllCoroutines below can cut HitPause off while the
		// animator is frozen.
		RemoveAnimMoveCallback();
		animator.SetGlobalSpeed(1.0f);
		animator.SetStateExitedDelegate(m_attack.attack.Animation, null);
		if (!string.IsNullOrEmpty(m_attack.attack.OutAnimation))
		{
			animator.SetStateExitedDelegate(m_attack.attack.OutAnimation, null);
		}
		var animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent -= OnAnimationEvent;
		// A trail still running when the action ends is stopped here.
		if (m_trail)
		{
			OnTrailStop();
		}

		var attack = this.Attack;
		if (attack != null)
		{
			// Cancels any time dilation started by the time_dilation event.
			var timeDilation = attack.GetComponent<TimeDilation>();
			if (timeDilation != null)
			{
				timeDilation.Cancel();
			}
		}

		m_lastDistance = 0.0f;
		m_deltaMotionScale = 1.0f;
		m_canTransition = false;
		m_hasReachedPointOfNoReturn = false;

		this.StopAllCoroutines();
		base.Complete();
	}

	/// <summary>
	/// Runs once per action; if the stick is idle at that moment, Process performs the switch
	/// later. a_fromEvent is true only for the locomotion event, which needs the explicit trigger.
	/// </summary>
	private void OnLocomotion(bool a_fromEvent)
	{
		if (m_transToLocoDone)
		{
			return;
		}
		m_transToLocoDone = true;

		var horizontalAxis = InputManager.Instance.GetAxis(InputAxis.Move);
		if (horizontalAxis.sqrMagnitude > 0.0f)
		{
			DoLocomotion(a_fromEvent);
		}
	}

	private void DoLocomotion(bool a_fromEvent)
	{
		m_locomotionActive = true;
		// Once this runs, root motion no longer moves the actor through OnDeltaMove.
		this.CurrentCategories &= ~Action.Category.Movement;

		Animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 1.0f);
		this.RemoveAnimMoveCallback();
		if (a_fromEvent)
		{
			Animator.Trigger("ExitToLocomotion");
		}
	}

	private void RemoveAnimMoveCallback()
	{
		if (m_animatorMoveCallRemoved == false)
		{
			m_animatorMoveCallRemoved = true;
			var animatorMove = Animator.Animator.GetComponent<AnimatorMove>();
			animatorMove.OnMove -= OnDeltaMove;
		}
	}

	#endregion

	#region Movement

	/// <summary>
	/// The target's displacement projected onto the direction extends or shortens the planned
	/// distance. The curve value times that distance gives the cumulative distance, and the
	/// difference from last frame is this frame's step, which can be negative if the target closes
	/// in.
	/// </summary>
	private void MoveToProgress(float a_progress)
	{
		var targetDelta = m_target.transform.position - m_lastTargetPosition;
		m_lastTargetPosition = m_target.transform.position;
		var deltaDot = Vector3.Dot(m_direction, targetDelta);

		m_distanceToTravel += deltaDot;

		var progressDistance = Mathf.Clamp01(m_combatProne.LerpCurve.Evaluate(a_progress)) * m_distanceToTravel;
		var difference = progressDistance - m_lastDistance;

		var actor = ActorTransform;
		var currentDistance = (m_target.transform.position - actor.position).magnitude;
		// The step is capped at the ideal separation: current 2.0, separation 1.5 and step 0.8
		// would leave 1.2, so the step becomes 0.5.
		if (difference > 0.0f && currentDistance - difference < m_idealSeparation)
		{
			difference = currentDistance - m_idealSeparation;
		}

		if (difference != 0.0f)
		{
			if (m_target != null)
			{
				// The step also sweeps ahead for neutral targets before moving.
				HitNeutralTarget(m_direction, difference, true);
			}
			var move = m_direction * difference;
			// NavMeshAgent.Move keeps the actor on the navmesh.
			m_navMeshAgent.Move(move);
		}

		m_lastDistance = progressDistance;
	}

	private void TurnToProgress(float a_progress)
	{
		var actor = Actor.transform;
		var forward = new Vector3(m_direction.x, 0.0f, m_direction.z).normalized;
		Quaternion goal = Quaternion.LookRotation(forward);
		// Wide turns use a timed slerp from the rotation saved at Begin and reach the goal at
		// progress 1; narrow turns rotate up to 360 degrees per second.
		if (m_turningAngle > 60.0f)
		{
			actor.rotation = Quaternion.Slerp(m_turnFrom, goal, a_progress);
		}
		else
		{
			actor.rotation = Quaternion.RotateTowards(actor.rotation, goal, 360.0f * Time.deltaTime);
		}
	}

	#endregion

	#region Discrete Events

	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		// If the animator is still in the attack state, or transitioning into it again, this exit
		// is ignored.
		if (a_stateInfo.HasValue)
		{
			var animator = Animator.Animator;
			var animatorStateInfo = animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0);
			if (animatorStateInfo.IsName(m_attack.attack.Animation))
			{
				return;
			}
		}
		m_attackAnimationDone = true;
		m_canTransition = true;

		if (m_controller is PlayerController)
		{
			OnLocomotion(false);
		}
		// Without an out animation the action ends here; otherwise OnOutAnimationExit ends it.
		if (string.IsNullOrEmpty(m_attack.attack.OutAnimation))
		{
			Complete();
		}
	}

	private void OnOutAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		if (a_stateInfo.HasValue)
		{
			var animator = Animator.Animator;
			var animatorStateInfo = animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0);
			// Ignored while the animator is still in or entering either the attack or the out
			// state.
			if (animatorStateInfo.IsName(m_attack.attack.Animation) || animatorStateInfo.IsName(m_attack.attack.OutAnimation))
			{
				return;
			}
		}
		Complete();
	}

	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Only events fired from the attack or out animation states are handled.
		if (!a_animatorEvents.IsEventFromState(this.m_attack.attack.Animation, a_animationEvent))
		{
			if (string.IsNullOrEmpty(m_attack.attack.OutAnimation) || !a_animatorEvents.IsEventFromState(this.m_attack.attack.OutAnimation, a_animationEvent))
			{
				return;
			}
		}

		switch (a_animationEvent.stringParameter)
		{
			case "hit":
				OnHit(a_animationEvent.intParameter, a_animationEvent.floatParameter);
				break;
			case "transition":
				OnTransition();
				break;
			case "locomotion":
				OnTransition();
				OnLocomotion(true);
				break;
			// The point of no return is set in OnHit rather than by this event.
			case "ponr":
				break;
			case "trail_start":
				OnTrailStart();
				break;
			case "trail_stop":
				OnTrailStop();
				break;
			case "time_dilation":
				OnTimeDilation();
				break;
			case "disappear":
				OnDisappear();
				break;
			case "reappear":
				OnReappear();
				break;
		}

		// Both prefixes are 17 characters long, so show_attach_node_blade yields the node name
		// blade. These strings match no switch case.
		if (a_animationEvent.stringParameter.StartsWith("show_attach_node_"))
		{
			var nodeName = a_animationEvent.stringParameter.Remove(0, 17);
			this.ActivateAttachNode(nodeName, true);
		}
		else if (a_animationEvent.stringParameter.StartsWith("hide_attach_node_"))
		{
			var nodeName = a_animationEvent.stringParameter.Remove(0, 17);
			this.ActivateAttachNode(nodeName, false);
		}
	}

	private void ActivateAttachNode(string a_attachNode, bool a_isActive)
	{
		var node = this.Model.FindAttachNode(a_attachNode);
		if (node != null)
		{
			node.gameObject.SetActive(a_isActive);
		}
	}

	private void OnHit(int a_hitId, float a_weaponHand)
	{
		// Every hit event sets the point of no return, grants invulnerability and ends root motion
		// scaling.
		OnPointOfNoReturn();
		SetInvulnerable();

		var attack = Attack;
		var player = m_controller as PlayerController;

		m_deltaMotionScale = 1.0f;

		// Only one of the hits in the animation should do damage at a time.
		if (!m_hasReachedHit)
		{
			m_hasReachedHit = true;
			if (m_target != null)
			{
				var targetController = m_target.GetComponent<Controller>();
				if (targetController != null)
				{
					// The target's animator receives the finisher's direction, variant and speed
					// so its reaction matches; handedness is -1 for non-players.
					targetController.FinisherHideRenderersTime = m_attack.targetHideRenderersTime;
					Animator animator = targetController.Animator.Animator;
					if (animator != null)
					{
						animator.SetBool("LastHitWasFinisher", true);
						animator.SetFloat("FinisherHandedness", player != null ? GetHandednessAnimatorValue(player.WeaponHandedness) : -1.0f);
						animator.SetFloat("FinisherDirection", (int)m_attack.direction);
						animator.SetFloat("FinisherVariant", (int)m_attack.variant);
						animator.SetFloat("FinisherAttackSpeed", Animator.GetFloat("AttackSpeed"));
					}
				}

				// Effects are applied before Hit, and the target's AI prone state is cleared
				// afterwards.
				CombatEffect.Apply(attack, new CombatTarget(m_target), Actor.transform);
				attack.Hit(m_target, true);

				var targetAIController = m_target.AIController;
				if (targetAIController != null)
				{
					targetAIController.Prone = null;
				}

				StartCoroutine(HitPause());

				var targetNavmeshAgent = m_target.GetComponent<NavMeshAgent>();
				if (targetNavmeshAgent != null)
				{
					// The target stops avoiding obstacles while being finished; Complete restores
					// low-quality avoidance if it survives.
					targetNavmeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
				}
			}
			else
			{
				// With no target, the effects are applied at the actor's own position.
				CombatEffect.Apply(attack, new CombatTarget(Actor.transform.position), Actor.transform);
			}
		}

		if (player != null)
		{
			// The event's float parameter selects the hand: when dual wielding, -1 or below means
			// the off hand.
			var isOffHand = player.WeaponHandedness == Handedness.DualWielding && a_weaponHand <= -1.0f;
			if (isOffHand)
			{
				TriggerOffhandWeaponEffect(attack.EffectHitEvent);
			}
			else
			{
				TriggerMainHandWeaponEffect(attack.EffectHitEvent, attack.UseShieldForTrail);
			}
		}
		else
		{
			TriggerHitEffect(attack.EffectHitEvent);
		}
	}

	private void TriggerMainHandWeaponEffect(string a_effect, bool a_useShield = false)
	{
		if (string.IsNullOrEmpty(a_effect))
		{
			return;
		}

		if (a_useShield)
		{
			var shield = (m_controller as PlayerController).Inventory.Shield;
			shield.EffectSet.Trigger(a_effect, shield.Model);
		}
		else
		{
			var weapon = (m_controller as PlayerController).Inventory.Weapon;
			var models = weapon.AllModels;
			// Uses the first model, falling back to weapon.Model when the list is empty.
			weapon.EffectSet.Trigger(a_effect, models.Count < 1 ? weapon.Model : models[0]);
		}
	}

	private void TriggerOffhandWeaponEffect(string a_effect)
	{
		if (string.IsNullOrEmpty(a_effect))
		{
			return;
		}

		var weapon = (m_controller as PlayerController).Inventory.Weapon;
		var models = weapon.AllModels;
		// Uses the second model for the off hand, falling back to weapon.Model when fewer than two
		// exist.
		weapon.EffectSet.Trigger(a_effect, models.Count < 2 ? weapon.Model : models[1]);
	}

	private void TriggerHitEffect(string a_effect)
	{
		if (string.IsNullOrEmpty(a_effect))
		{
			return;
		}

		m_controller.EffectSet.Trigger(a_effect, m_controller.Model);
	}

	private void OnTransition()
	{
		m_canTransition = true;

		ClearIgnoreHits();
		ClearInvulnerable();
	}

	private void OnPointOfNoReturn()
	{
		m_hasReachedPointOfNoReturn = true;
	}

	private void OnTrailStart()
	{
		// m_trail lets Complete stop a trail the animation never closed.
		m_trail = true;

		var attack = Attack;
		if (!string.IsNullOrEmpty(attack.TrailStart))
		{
			var player = m_controller as PlayerController;
			if (player != null)
			{
				if (attack.UseShieldForTrail)
				{
					var shield = player.Inventory.Shield;
					shield.EffectSet.Trigger(attack.TrailStart, shield.Model);
				}
				else
				{
					var weapon = player.Inventory.Weapon;
					weapon.EffectSet.Trigger(attack.TrailStart, weapon.Model);
				}
			}
			else
			{
				m_controller.EffectSet.Trigger(attack.TrailStart, m_controller.Model);
			}
		}
	}

	private void OnTrailStop()
	{
		m_trail = false;

		var attack = Attack;
		// These null checks matter because Complete can call this after the equipment has changed.
		if (attack != null && !string.IsNullOrEmpty(attack.TrailStop))
		{
			var player = m_controller as PlayerController;
			if (player != null)
			{
				if (attack.UseShieldForTrail)
				{
					var shield = player.Inventory.Shield;
					if (shield != null && shield.EffectSet != null && shield.Model != null)
					{
						shield.EffectSet.Trigger(attack.TrailStop, shield.Model);
					}
				}
				else
				{
					var weapon = player.Inventory.Weapon;
					if (weapon != null && weapon.EffectSet != null && weapon.Model != null)
					{
						weapon.EffectSet.Trigger(attack.TrailStop, player.Inventory.Weapon.Model);
					}
				}
			}
			else
			{
				m_controller.EffectSet.Trigger(attack.TrailStop, m_controller.Model);
			}
		}
	}

	private void OnTimeDilation()
	{
		var attack = Attack;
		if (attack != null)
		{
			var timeDilation = attack.GetComponent<TimeDilation>();
			if (timeDilation != null)
			{
				// Started here and cancelled in Complete.
				timeDilation.Process();
			}
		}
	}

	private void OnDisappear()
	{
		// The guard makes repeated disappear events a no-op, so the saved baseOffset is not
		// overwritten with -1000.
		if (m_hasDisappeared)
		{
			return;
		}

		m_hasDisappeared = true;

		if (!string.IsNullOrEmpty(m_disappearEffect))
		{
			m_controller.EffectSet.Trigger(m_disappearEffect, m_controller.Model);
		}
		m_controller.Targetable.Hidden = true;
		m_navBaseOffset = m_navMeshAgent.baseOffset;
		// A baseOffset of -1000 drops the visible body far below the agent without moving the
		// agent itself.
		m_navMeshAgent.baseOffset = -1000.0f;
		m_controller.SetIndicatorsVisible(false);
	}

	private void OnReappear()
	{
		// OnReappear is a no-op unless the actor is hidden, which makes the call from Complete
		// harmless.
		if (!m_hasDisappeared)
		{
			return;
		}

		m_hasDisappeared = false;

		m_controller.Targetable.Hidden = false;
		m_navMeshAgent.baseOffset = m_navBaseOffset;
		m_controller.SetIndicatorsVisible(true);
		if (!string.IsNullOrEmpty(m_reappearEffect))
		{
			m_controller.EffectSet.Trigger(m_reappearEffect, m_controller.Model);
		}
	}

	#endregion

	#region Target

	void HitNeutralTarget(Vector3 a_direction, float a_distance, bool a_hitMultiple)
	{
		// Sweeps a volume sized by the agent's radius and height along this frame's step, over
		// Neutral-team targetables.
		var targets = m_targetable.EnumerateWithinCast(a_direction, a_distance, m_navMeshAgent.radius, m_navMeshAgent.height, TeamType.Neutral);
		// With a_hitMultiple, every attackable, targetable hit receives this container's effects;
		// otherwise only the nearest does. MoveToProgress always passes true.
		if (a_hitMultiple)
		{
			for (var i = 0; i < targets.size; ++i)
			{
				var target = targets[i];
				if (!m_targetable.CanAttack(target) || target.IgnoreTargeting)
					continue;
				CombatEffect.Apply(this, new CombatTarget(target), Actor.transform);
			}
		}
		else
		{
			Targetable bestTarget = null;
			var bestDistance = float.MaxValue;
			for (var i = 0; i < targets.size; ++i)
			{
				var target = targets[i];
				if (!m_targetable.CanAttack(target) || target.IgnoreTargeting)
					continue;
				var distance = m_targetable.Distance(target);
				if (distance < bestDistance)
				{
					bestTarget = target;
					bestDistance = distance;
				}
			}
			if (bestTarget != null)
			{
				CombatEffect.Apply(this, new CombatTarget(bestTarget), Actor.transform);
			}
		}
	}

	#endregion

	#region Effects

	/// <summary>
	/// Freezes the animator for a number of fixed updates, using the longer pause when the hit has
	/// killed the target.
	/// </summary>
	IEnumerator HitPause()
	{
		var isTargetDead = false;
		var targetDestroyable = m_target.GetComponent<Destroyable>();
		if (targetDestroyable != null && targetDestroyable.IsDead)
		{
			isTargetDead = true;
		}
		this.Animator.SetGlobalSpeed(0.0f);
		var combatManager = CombatManager.Instance;
		var pauseFrames = isTargetDead ? combatManager.LargeHitPause : combatManager.SmallHitPause;
		for (var i = 0; i < pauseFrames; ++i)
			yield return new WaitForFixedUpdate();
		this.Animator.SetGlobalSpeed(1.0f);
	}

	/// <summary>
	/// Root motion position is scaled by m_deltaMotionScale; rotation is applied unscaled.
	/// </summary>
	void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		var transform = ActorTransform;
		transform.SetPositionAndRotation(transform.position + (a_deltaPosition * m_deltaMotionScale), transform.rotation * a_deltaRotation);
	}

	int GetHandednessAnimatorValue(Handedness a_handedness)
	{
		switch (a_handedness)
		{
			case Handedness.TwoHanded: return 0;
			case Handedness.DualWielding: return 1;
			case Handedness.OneHanded: return 2;
		}
		// Any other handedness maps to 2, the same as one-handed.
		return 2;
	}

	#endregion

	#region Filters

	/// <summary>
	/// Every filter must accept the candidate; an empty filter list accepts all.
	/// </summary>
	bool CheckTargetFilters(Targetable a_target)
	{
		var filters = this.TargetFilters;
		for (var i = 0; i < filters.Length; ++i)
		{
			var filter = filters[i];
			if (!filter.DoCheck(m_targetable, a_target))
			{
				return false;
			}
		}
		return true;
	}

	#endregion
}
