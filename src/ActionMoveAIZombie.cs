/*
 * Drives an AI actor's movement relative to its controller's target as a single-valued state
 * machine (idle, idle turn, move, move turn, flee, flee turn, the stop transitions, sidestep and
 * taunt), advanced once per Process call. Begin hooks animator state-exit callbacks and, when an
 * AnimatorMove component exists, root-motion deltas, and then enters Idle; Complete stops the
 * NavMeshAgent and unhooks all of it. Each Process call first refreshes m_processCache from the
 * AIManager, and the Process*, Conditional* and Set* methods all read that snapshot during the
 * same tick. Animator turn, speed and direction are set as targets and smoothed at the end of
 * Process. A counter fed by ActionBlock events holds the actor still while blocking.
 */
using Fentera;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class ActionMoveAIZombie : Fentera.Action
{
	/// <summary>
	/// Although marked as flags, m_currentState is only ever assigned one of these values at a
	/// time, and Process switches on exact values, so a combination would throw.
	/// </summary>
	[System.Flags]
	public enum State
	{
		Idle				= 0x0001,
		IdleTurn			= 0x0002,
		IdleToMove			= 0x0004,
		IdleToFlee			= 0x0008,
		Move				= 0x0010,
		MoveTurn			= 0x0020,
		MoveToIdle			= 0x0040,
		Flee				= 0x0080,
		FleeTurn			= 0x0100,
		FleeToIdle			= 0x0200,
		Step				= 0x0400,
		Taunt				= 0x0800
	}

	/// <summary>
	/// The next five values scale m_processCache.MoveSpeed. ProcessMoveInternal checks them in this
	/// priority: destination, then looking to attack, then approach (inside OuterRadius), then
	/// move-in as the default. ProcessFleeInternal uses the flee value.
	/// </summary>
	[SerializeField] private float m_moveToDestinationSpeed = 1.0f;
	[SerializeField] private float m_moveToAttackSpeed = 1.0f;
	[SerializeField] private float m_moveInSpeed = 0.8f;
	[SerializeField] private float m_approachSpeed = 0.4f;
	[SerializeField] private float m_fleeSpeed = 0.4f;
	/// <summary>
	/// SmoothDamp time for m_lastSpeed while in Move or Flee; the turn states use the raw
	/// multiplier instead.
	/// </summary>
	[SerializeField] private float m_moveSmoothTime = 0.2f;

	/// <summary>
	/// Degrees per second, converted with Deg2Rad for RotateTowards. The idle rate is used only
	/// while taunting.
	/// </summary>
	[SerializeField] private float m_rotationRate = 180.0f;
	[SerializeField] private float m_rotationRateIdle = 120.0f;

	/// <summary>
	/// In Idle, the turn blend is angle / m_turnAngle clamped to ±1, so 30° gives 0.667. Any angle
	/// beyond this value starts a TurnShuffle.
	/// </summary>
	[SerializeField] private float m_turnAngle = 45.0f;

	/// <summary>
	/// Base seconds between flee destination refreshes, jittered to between 90% and 110% of this
	/// value.
	/// </summary>
	[SerializeField] private float m_fleeUpdateDelay = 1.0f;

	/// <summary>
	/// Seconds (min, max) spent in Idle before a step may be chosen; it is re-rolled on every
	/// SetIdle.
	/// </summary>
	[SerializeField] private Vector2 m_stepInterval = new Vector2(3.0f, 4.0f);

	/// <summary>
	/// Direction is a local axis rotated by the actor's rotation in CanStep, Distance is the length
	/// of the nav raycast, and Animation is used both as the trigger name and as the animator state
	/// name.
	/// </summary>
	[SerializeField] private ActionMoveAI.StepInfo m_stepInfoLeft = new ActionMoveAI.StepInfo { Direction = Vector3.left, Distance = 1.0f, Animation = "StepLeft", Curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f), Frames = 20 };
	[SerializeField] private ActionMoveAI.StepInfo m_stepInfoRight = new ActionMoveAI.StepInfo { Direction = Vector3.right, Distance = 1.0f, Animation = "StepRight", Curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f), Frames = 20 };
	[SerializeField] private ActionMoveAI.StepInfo m_stepInfoForward = new ActionMoveAI.StepInfo { Direction = Vector3.forward, Distance = 1.0f, Animation = "StepForward", Curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f), Frames = 20 };
	[SerializeField] private ActionMoveAI.StepInfo m_stepInfoBackward = new ActionMoveAI.StepInfo { Direction = Vector3.back, Distance = 1.0f, Animation = "StepBackward", Curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f), Frames = 20 };

	/// <summary>
	/// Attach node names looked up by CalculateFoot to decide which foot is ahead.
	/// </summary>
	[SerializeField] private string m_footLeft = "left_foot";
	[SerializeField] private string m_footRight = "right_foot";

	/// <summary>
	/// Maps the turn-phase fraction to both the nav speed multiplier and the slerp weight from
	/// m_fromRotation.
	/// </summary>
	[SerializeField] private AnimationCurve m_moveTurnCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);

	/// <summary>
	/// Frame counts are converted to seconds at 30 per second. 20 frames gives a 0.667 s move turn;
	/// 60 gives a 2 s IdleTurn timeout and a (60+30)/30 = 3 s MoveToIdle timeout.
	/// </summary>
	[SerializeField] private int m_moveTurnFrames = 20;
	[SerializeField] private int m_idleTurnFrameMax = 60;

	/// <summary>
	/// When false, SetMoveToIdle and SetFleeToIdle go straight to Idle instead of entering a
	/// transition state.
	/// </summary>
	[SerializeField] private bool m_useTransitions = false;
	/// <summary>
	/// Enables reversal detection, which starts a MoveTurn or FleeTurn, and the slerped turn, and
	/// makes flee face its path instead of the target.
	/// </summary>
	[SerializeField] private bool m_faceDestinations = false;

	[SerializeField] private bool m_canTaunt = false;
	[SerializeField] private Vector2 m_tauntInterval = new Vector2(8.0f, 12.0f);

	/// <summary>
	/// Relax checks roll m_relaxChance, and the next check comes after x + Random(0, y) seconds;
	/// with 4 and 8 that is 4 to 12 s.
	/// </summary>
	[SerializeField] private bool m_canRelax = false;
	[SerializeField] private float m_relaxChance = 0.8f;
	[SerializeField] private Vector2 m_relaxCheckInterval = new Vector2(4.0f, 8.0f);
	
	private AIController m_controller = null;
	private NavMeshAgent m_navMeshAgent = null;
	private Targetable m_targetable = null;
	/// <summary>
	/// Allocated once in Awake and reused for every CalculatePath call.
	/// </summary>
	private NavMeshPath m_navMeshPath = null;

	/// <summary>
	/// Fixed buffer for GetCornersNonAlloc, so at most 16 corners are read back.
	/// </summary>
	private Vector3[] m_navMeshPathCorners = new Vector3[16];

	/// <summary>
	/// Static scratch list shared by all instances. ConditionalSetStep fills it and clears it
	/// within a single call.
	/// </summary>
	private static List<ActionMoveAI.Step> m_stepIndices = new List<ActionMoveAI.Step>();

	/// <summary>
	/// Per-tick snapshot written at the start of Process, before the state is dispatched.
	/// </summary>
	private struct ProcessCache
	{
		public float MoveSpeed;
		public float DistanceToTarget;
		public bool IsCombatantInMeleeInner;
		public bool IsCombatantLookingToAttack;
		public bool CanCombatantAttack;
	}

	private ProcessCache m_processCache = new ProcessCache();

	private State m_currentState = State.Idle;

	/// <summary>
	/// m_fleeDestination is the nav point picked by UpdateFleeDestination. m_lastSteeringTarget is
	/// the previous tick's steering target, used to detect a path reversal.
	/// </summary>
	private Vector3 m_fleeDestination = Vector3.zero;
	private Vector3 m_lastSteeringTarget = Vector3.zero;

	/// <summary>
	/// m_fromRotation is the facing at the start of a turn. m_toRotation is captured on the first
	/// turning frame, and null means normal steering; while it is set, MoveDirection reports the
	/// total turn angle.
	/// </summary>
	private Quaternion m_fromRotation = Quaternion.identity;
	private Quaternion? m_toRotation = null;

	/// <summary>
	/// m_stateTime is the Time.time at which the current state was entered. m_stateFraction is a
	/// random 0..1 value, re-rolled on entering Move or Flee, that picks where between the radii a
	/// Move stops.
	/// </summary>
	private float m_stateTime = 0.0f;
	private float m_stateFraction = 0.0f;

	private float m_stepTime = 0.0f;
	/// <summary>
	/// Earliest Time.time at which ConditionalSetStep may pick a random step.
	/// </summary>
	private float m_nextStepTime = 0.0f;

	private float m_nextTauntTime = 0.0f;

	private float m_nextFleeUpdate = 0.0f;

	/// <summary>
	/// m_lastSpeed is the smoothed speed fraction and m_speedVelocity is its SmoothDamp velocity;
	/// SetIdle zeroes both.
	/// </summary>
	private float m_lastSpeed = 0.0f;
	private float m_speedVelocity = 0.0f;

	/// <summary>
	/// Animator parameter hashes computed once for all instances.
	/// </summary>
	private static int TurnId = UnityEngine.Animator.StringToHash("Turn");
	private static int TurnDirectionId = UnityEngine.Animator.StringToHash("TurnDirection");
	private static int MoveSpeedId = UnityEngine.Animator.StringToHash("MoveSpeed");
	private static int MoveSpeedTransitionId = UnityEngine.Animator.StringToHash("MoveSpeedTransition");
	private static int MoveSpeedMultiplierId = UnityEngine.Animator.StringToHash("MoveSpeedMultiplier");
	private static int MoveDirectionId = UnityEngine.Animator.StringToHash("MoveDirection");
	private static int FootId = UnityEngine.Animator.StringToHash("Foot");
	private static int AttackMoveId = UnityEngine.Animator.StringToHash("AttackMove");

	/// <summary>
	/// Last values sent to the animator, so each SetAnimatorVariable* call skips writes that would
	/// not change the parameter; a value equal to the cached one, including the initial zero or
	/// false, is not sent.
	/// </summary>
	private float m_animatorVariableTurn = 0.0f;
	private float m_animatorVariableTurnDirection = 0.0f;
	private float m_animatorVariableMoveSpeed = 0.0f;
	private float m_animatorVariableMoveSpeedTransition = 0.0f;
	private float m_animatorVariableMoveSpeedMultiplier = 0.0f;
	private float m_animatorVariableMoveDirection = 0.0f;
	private float m_animatorVariableFoot = 0.0f;
	private bool m_animatorVariableAttackMove = false;

	/// <summary>
	/// True when OnDeltaMove is subscribed. In that case the agent is left stopped and root motion
	/// moves the actor, while the agent is still used for paths and steering.
	/// </summary>
	private bool m_hasAnimatorMove = false;

	/// <summary>
	/// Targets set by SetTurn, SetMoveSpeed and SetMoveDirection. The current values below are
	/// smoothed toward them at the end of Process unless a setter is called with a_instant.
	/// </summary>
	private float m_targetMoveDirection = 0.0f;
	private float m_targetMoveSpeed = 0.0f;
	private float m_targetTurn = 0.0f;

	private float m_currentMoveDirection = 0.0f;
	private float m_currentMoveSpeed = 0.0f;
	private float m_currentTurn = 0.0f;

	private float m_currentMoveSpeedVelocity = 0.0f;
	private float m_currentMoveDirectionVelocity = 0.0f;
	private float m_currentTurnVelocity = 0.0f;

	/// <summary>
	/// Number of ActionBlock actions that have begun but not yet completed; any value above zero
	/// counts as blocking.
	/// </summary>
	private int m_isBlocking = 0;

	/// <summary>
	/// isRelaxing keeps the result of the last relax roll until nextRelaxCheck passes.
	/// </summary>
	private float nextRelaxCheck;
	private bool isRelaxing;

	public bool IsStepping { get { return m_currentState == State.Step; } }
	public State CurrentState { get { return m_currentState; } }

	private AnimatorProxy Animator { get { return m_controller.Animator; } }

	/// <summary>
	/// The step Directions are reassigned here, so whatever the inspector holds, the four steps
	/// point along the local axes.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_navMeshPath = new NavMeshPath();

		m_stepInfoLeft.Direction = Vector3.left;
		m_stepInfoRight.Direction = Vector3.right;
		m_stepInfoForward.Direction = Vector3.forward;
		m_stepInfoBackward.Direction = Vector3.back;
	}
	
	/// <summary>
	/// Resolves sibling components on the actor and subscribes to every ActionBlock so m_isBlocking
	/// tracks blocking.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		
		Actor actor = Actor;
		m_controller = actor.GetComponent<AIController>();
		m_navMeshAgent = actor.GetComponent<NavMeshAgent>();
		m_targetable = actor.GetComponent<Targetable>();

		foreach (ActionBlock action in actor.AllActions.OfType<ActionBlock>())
		{
			action.OnBegin += OnActionBlockBegin;
			action.OnComplete += OnActionBlockComplete;
		}
	}

	/// <summary>
	/// Mirrors the subscriptions made in Start, skipping actions that are already destroyed.
	/// </summary>
	protected override void OnDestroy()
	{
		Actor actor = Actor;
		if (actor != null)
		{
			foreach (ActionBlock action in actor.AllActions.OfType<ActionBlock>())
			{
				if (action != null)
				{
					action.OnBegin -= OnActionBlockBegin;
					action.OnComplete -= OnActionBlockComplete;
				}
			}
		}

		base.OnDestroy();
	}

	/// <summary>
	/// Turns off agent rotation so that only this code and root motion set the actor's facing.
	/// </summary>
	public override bool Begin()
	{
		if (base.Begin() == false)
		{
			return false;
		}

		m_navMeshAgent.updateRotation = false;

		m_hasAnimatorMove = false;

		AnimatorProxy animator = Animator;
		if (animator.Animator != null)
		{
			AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
			if (animatorMove != null)
			{
				// Complete removes this subscription; without that, root motion would keep moving
				// the actor after the action ends.
				animatorMove.OnMove += OnDeltaMove;

				m_hasAnimatorMove = true;
			}
		}

		// Each animated state returns to Idle when it exits. Both the normal and the attack
		// variants of the move transitions share a handler.
		animator.SetStateExitedDelegate("Taunt", OnTauntExit);
		animator.SetStateExitedDelegate(m_stepInfoLeft.Animation, OnStepExit);
		animator.SetStateExitedDelegate(m_stepInfoRight.Animation, OnStepExit);
		animator.SetStateExitedDelegate(m_stepInfoForward.Animation, OnStepExit);
		animator.SetStateExitedDelegate(m_stepInfoBackward.Animation, OnStepExit);
		animator.SetStateExitedDelegate("Move_To_Idle", OnMoveToIdleExit);
		animator.SetStateExitedDelegate("MoveAttack_To_Idle", OnMoveToIdleExit);
		animator.SetStateExitedDelegate("Idle_To_Move", OnIdleToMoveExit);
		animator.SetStateExitedDelegate("Idle_To_MoveAttack", OnIdleToMoveExit);
		animator.SetStateExitedDelegate("TurnShuffle", OnTurnShuffleExit);

		// Begin always starts in Idle, with the taunt timer re-rolled.
		SetIdle(true);

		return true;
	}
	
	public override bool Process()
	{
		if (base.Process() == false)
		{
			return false;
		}

		// Ends the action when there is no target, or when a non-passive controller can no longer
		// attack it.
		Targetable target = m_controller.Target;
		if (target == null || (m_controller.Passive == false && m_controller.CanAttackTarget == false))
		{
			Complete();

			return false;
		}

		float distance = m_targetable.Distance(target);
		
		AIManager aiManager = AIManager.Instance;
		AITarget aiTarget = target.AITarget;
		bool isCombatantInMeleeInner = aiManager.IsCombatantInMeleeInner(aiTarget, m_controller);
		bool isCombatantLookingToAttack = aiManager.IsCombatantLookingToAttack(aiTarget, m_controller);
		bool canCombatantAttack = aiManager.CanCombatantAttack(aiTarget, m_controller, false);
		
		// Gathered before dispatch so every check in this tick sees the same distance and
		// combatant flags.
		m_processCache = new ProcessCache
		{
			MoveSpeed = m_controller.CalculateMoveSpeed(),

			DistanceToTarget = distance,
			IsCombatantInMeleeInner = isCombatantInMeleeInner,
			IsCombatantLookingToAttack = isCombatantLookingToAttack,
			CanCombatantAttack = canCombatantAttack,
		};

		// AttackMove is true only in melee mode when this combatant both wants to and may attack.
		SetAnimatorVariableAttackMove(Animator, m_controller.Mode == AIMode.Melee && m_processCache.IsCombatantLookingToAttack && m_processCache.CanCombatantAttack);
		// Ratio of the computed speed to the base speed; for example, 3 over a base of 4 gives
		// 0.75.
		SetAnimatorVariableMoveSpeedMultiplier(Animator, m_processCache.MoveSpeed / m_controller.MoveSpeed.BaseValue);

		// Only one state's handler runs per tick. A handler may switch state, and the new state is
		// processed from the next tick.
		switch (m_currentState)
		{
			case State.Idle					: ProcessIdle(); break;
			case State.IdleTurn				: ProcessIdleTurn(); break;
			case State.IdleToMove			: ProcessIdleToMove(); break;
			case State.IdleToFlee			: ProcessIdleToFlee(); break;
			case State.Move					: ProcessMove(); break;
			case State.MoveTurn				: ProcessMoveTurn(); break;
			case State.MoveToIdle			: ProcessMoveToIdle(); break;
			case State.Flee					: ProcessFlee(); break;
			case State.FleeTurn				: ProcessFleeTurn(); break;
			case State.FleeToIdle			: ProcessFleeToIdle(); break;
			case State.Step					: ProcessStep(); break;
			case State.Taunt				: ProcessTaunt(); break;

			default							: throw new System.NotSupportedException();
		}
		
		AnimatorProxy animator = Animator;

		// Smoothing times of 0.075 s for speed, 0.4 s for direction and 0.2 s for turn. Speed
		// under 0.001 is snapped to zero so the animator sees an exact stop.
		m_currentMoveSpeed = Mathf.SmoothDamp(m_currentMoveSpeed, m_targetMoveSpeed, ref m_currentMoveSpeedVelocity, 0.075f);
		m_currentMoveDirection = MathUtils.SignedSmoothDamp(m_currentMoveDirection, m_targetMoveDirection, ref m_currentMoveDirectionVelocity, 0.4f);
		m_currentTurn = MathUtils.SignedSmoothDamp(m_currentTurn, m_targetTurn, ref m_currentTurnVelocity, 0.2f);

		if (m_currentMoveSpeed < 0.001f)
		{
			m_currentMoveSpeed = 0.0f;
		}
		
		SetAnimatorVariableMoveSpeed(animator, m_currentMoveSpeed);
		// After the line above, the cached MoveSpeed equals the value just sent, so the transition
		// parameter follows it.
		SetAnimatorVariableMoveSpeedTransition(animator, m_animatorVariableMoveSpeed);
		SetAnimatorVariableMoveDirection(animator, m_currentMoveDirection);
		SetAnimatorVariableTurn(animator, m_currentTurn);

		return true;
	}
	
	/// <summary>
	/// Sets the destination to the current position and stops the agent, then unhooks root motion,
	/// clears the exit delegates and resets the triggers so none fires after the action has ended.
	/// </summary>
	public override void Complete()
	{
		m_navMeshAgent.SetDestination(ActorTransform.position);
		m_navMeshAgent.isStopped = true;

		AnimatorProxy anim = Animator;
		if (anim != null)
		{
			if (anim.Animator != null)
			{
				AnimatorMove animatorMove = anim.Animator.GetComponent<AnimatorMove>();
				if (animatorMove != null)
				{
					animatorMove.OnMove -= OnDeltaMove;
				}
			}

			SetAnimatorVariableMoveSpeedTransition(anim, m_animatorVariableMoveSpeed);
			SetAnimatorVariableAttackMove(anim, false);

			anim.SetStateExitedDelegate("Taunt", null);
			anim.SetStateExitedDelegate(m_stepInfoLeft.Animation, null);
			anim.SetStateExitedDelegate(m_stepInfoRight.Animation, null);
			anim.SetStateExitedDelegate(m_stepInfoForward.Animation, null);
			anim.SetStateExitedDelegate(m_stepInfoBackward.Animation, null);
			anim.SetStateExitedDelegate("Move_To_Idle", null);
			anim.SetStateExitedDelegate("MoveAttack_To_Idle", null);
			anim.SetStateExitedDelegate("Idle_To_Move", null);
			anim.SetStateExitedDelegate("Idle_To_MoveAttack", null);
			anim.SetStateExitedDelegate("TurnShuffle", null);

			anim.ResetTrigger("Taunt");
			anim.ResetTrigger(m_stepInfoBackward.Animation);
			anim.ResetTrigger(m_stepInfoForward.Animation);
			anim.ResetTrigger(m_stepInfoLeft.Animation);
			anim.ResetTrigger(m_stepInfoRight.Animation);
			anim.ResetTrigger("MoveTurn");
			anim.ResetTrigger("TurnShuffle");
		}

		base.Complete();
	}

	/// <summary>
	/// a_resetTauntTime is false when coming back from a step or a turn shuffle, so the taunt timer
	/// keeps running. Speed and turn are zeroed instantly, not smoothed.
	/// </summary>
	private void SetIdle(bool a_resetTauntTime)
	{
		m_currentState = State.Idle;
		m_stateTime = Time.time;

		m_navMeshAgent.isStopped = true;
		m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;

		m_nextStepTime = Time.time + Random.Range(m_stepInterval.x, m_stepInterval.y);

		m_lastSpeed = 0.0f;
		m_speedVelocity = 0.0f;

		AnimatorProxy animator = Animator;

		SetMoveSpeed(0.0f, true);
		SetTurn(0.0f, true);

		if (a_resetTauntTime)
		{
			m_nextTauntTime = Time.time + Random.Range(m_tauntInterval.x, m_tauntInterval.y);
		}
	}
	
	/// <summary>
	/// TurnDirection is +1 for positive angles and -1 otherwise. The caller only passes angles
	/// larger than m_turnAngle in magnitude.
	/// </summary>
	private void SetIdleTurn(float a_angle)
	{
		m_currentState = State.IdleTurn;
		m_stateTime = Time.time;

		AnimatorProxy animator = Animator;

		SetAnimatorVariableTurnDirection(animator, a_angle > 0.0f ? 1.0f : -1.0f);

		animator.Trigger("TurnShuffle");
	}

	/// <summary>
	/// The agent is released only when there is no root motion; the state then goes directly to
	/// Move, not IdleToMove.
	/// </summary>
	private void SetIdleToMove()
	{
		if (m_hasAnimatorMove == false)
		{
			m_navMeshAgent.isStopped = false;
		}

		SetMove();
	}

	private void SetIdleToFlee()
	{
		if (m_hasAnimatorMove == false)
		{
			m_navMeshAgent.isStopped = false;
		}

		SetFlee();
	}

	private void SetMove()
	{
		m_currentState = State.Move;
		m_stateTime = Time.time;

		m_toRotation = null;

		// Fresh random fraction, so each Move stops at a different distance within the radius
		// band.
		m_stateFraction = Random.value;
	}

	private void SetMoveTurn()
	{
		m_currentState = State.MoveTurn;
		m_stateTime = Time.time;

		// ProcessMoveTurn slerps from this rotation as the curve advances.
		m_fromRotation = ActorTransform.rotation;
		m_toRotation = null;

		AnimatorProxy animator = Animator;

		animator.Trigger("MoveTurn");
	}

	/// <summary>
	/// With transitions on, speed is set to zero smoothly and Foot selects the stop animation. The
	/// Move_To_Idle exit delegate or the ProcessMoveToIdle timeout then enters Idle.
	/// </summary>
	private void SetMoveToIdle()
	{
		if (m_useTransitions == true)
		{
			m_currentState = State.MoveToIdle;
			m_stateTime = Time.time;

			m_fromRotation = ActorTransform.rotation;
			m_toRotation = null;

			m_navMeshAgent.isStopped = true;
			m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;

			AnimatorProxy animator = Animator;

			SetMoveSpeed(0.0f);
			SetAnimatorVariableFoot(animator, CalculateFoot());
		}
		else
		{
			SetIdle(true);
		}
	}

	private void SetFlee()
	{
		m_currentState = State.Flee;
		m_stateTime = Time.time;

		m_toRotation = null;

		m_stateFraction = Random.value;
	}

	private void SetFleeTurn()
	{
		m_currentState = State.FleeTurn;
		m_stateTime = Time.time;

		m_fromRotation = ActorTransform.rotation;
		m_toRotation = null;

		AnimatorProxy animator = Animator;

		animator.Trigger("MoveTurn");
	}

	private void SetFleeToIdle()
	{
		if (m_useTransitions == true)
		{
			m_currentState = State.FleeToIdle;
			m_stateTime = Time.time;

			m_fromRotation = ActorTransform.rotation;
			m_toRotation = null;

			m_navMeshAgent.isStopped = true;
			m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;

			AnimatorProxy animator = Animator;

			SetMoveSpeed(0.0f);
			SetAnimatorVariableFoot(animator, CalculateFoot());
		}
		else
		{
			SetIdle(true);
		}
	}

	/// <summary>
	/// Speed and turn are zeroed instantly before the step animation is triggered. OnStepExit
	/// returns to Idle without resetting the taunt timer.
	/// </summary>
	private void SetStep(ActionMoveAI.Step a_step)
	{
		m_currentState = State.Step;
		m_stateTime = Time.time;

		AnimatorProxy animator = Animator;

		SetMoveSpeed(0.0f, true);
		SetTurn(0.0f, true);

		ActionMoveAI.StepInfo stepInfo = GetStepInfo(a_step);
		animator.Trigger(stepInfo.Animation);
	}

	private void SetTaunt()
	{
		m_currentState = State.Taunt;
		m_stateTime = Time.time;

		AnimatorProxy animator = Animator;

		animator.Trigger("Taunt");
	}

	/// <summary>
	/// While not blocking (or allowed to move while blocking), checks in order: the relax roll,
	/// then move, then step, then taunt; the first that changes state returns. Otherwise it turns
	/// in place toward the target.
	/// </summary>
	private void ProcessIdle()
	{
		Targetable target = m_controller.Target;

		if (m_isBlocking == 0 || m_controller.CanMoveWhileBlocking == true)
		{

			bool canRelax = false;

			if (m_canRelax)
			{
				canRelax = CanRelax();
				if (canRelax && nextRelaxCheck < Time.time)
				{
					isRelaxing = UnityEngine.Random.Range(0f, 1) < m_relaxChance;
					// Check interval is x plus Random(0, y), not Random(x, y).
					nextRelaxCheck = Time.time + m_relaxCheckInterval.x + UnityEngine.Random.Range(0f, m_relaxCheckInterval.y);
				}

				// Relaxing needs both the current conditions and the last roll.
				canRelax &= isRelaxing;
			}


			// Relaxing suppresses moving and stepping, but a taunt may still fire.
			if (!canRelax)
			{
				if (ConditionalSetMove() == true)
				{
					return;
				}

				if (ConditionalSetStep() == true)
				{
					return;
				}
			}

			if (ConditionalSetTaunt() == true)
			{
				return;
			}
		}

		// Turn to face target.
		Transform actorTransform = ActorTransform;
		Vector3 toTarget = target.transform.position - actorTransform.position;
		toTarget.y = 0.0f;
		toTarget.Normalize();

		// The direction is flattened to the horizontal plane, and the zero-length or
		// zero-deltaTime case is skipped. The negative dot with the actor's right side marks the
		// target as being on the left, so the angle is negated.
		if (toTarget.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			Vector3 forward = actorTransform.forward;

			float angle = MathUtils.QuickAngle(forward, toTarget);
			if (angle > 1.0f)
			{
				if (Vector3.Dot(actorTransform.right, toTarget) < 0.0f)
				{
					angle = -angle;
				}

				// Example with m_turnAngle 45: 30° gives a turn blend of 0.667; 60° clamps to 1
				// and also starts a TurnShuffle.
				SetTurn(Mathf.Clamp(angle / m_turnAngle, -1.0f, 1.0f));

				if (Mathf.Abs(angle) > m_turnAngle)
				{
					SetIdleTurn(angle);
				}
			}
			else
			{
				SetTurn(0.0f);
			}
		}
	}

	/// <summary>
	/// True only when the target is not about to attack this actor, this actor is not in the inner
	/// melee ring, and the distance is below RelaxRadius.
	/// </summary>
	private bool CanRelax()
	{
		return !(m_processCache.IsCombatantLookingToAttack || m_processCache.IsCombatantInMeleeInner || m_processCache.DistanceToTarget >= m_controller.AIData.RelaxRadius);
	}

	/// <summary>
	/// Fallback timeout of m_idleTurnFrameMax / 30 seconds (2 s with 60); TurnShuffle's exit
	/// delegate may return to Idle earlier.
	/// </summary>
	private void ProcessIdleTurn()
	{
		SetTurn(0.0f);

		float duration = m_idleTurnFrameMax / 30.0f;
		float fraction = Mathf.Clamp01((Time.time - m_stateTime) / duration);

		if (fraction == 1.0f)
		{
			SetIdle(false);
		}
	}

	private void ProcessIdleToMove()
	{
		SetTurn(0.0f);
		UpdateFacing(m_rotationRate);
	}

	private void ProcessIdleToFlee()
	{
		SetTurn(0.0f);
		UpdateFacing(m_rotationRate);
	}

	/// <summary>
	/// The idle check runs first so that blocking or arriving always stops the move; a successful
	/// relax roll also ends the move.
	/// </summary>
	private void ProcessMove()
	{
		if (ConditionalSetIdle() == true)
		{
			return;
		}

		bool canRelax = false;

		if (m_canRelax)
		{
			canRelax = CanRelax();
			if (canRelax && nextRelaxCheck < Time.time)
			{
				isRelaxing = UnityEngine.Random.Range(0f, 1) < m_relaxChance;
				nextRelaxCheck = Time.time + m_relaxCheckInterval.x + UnityEngine.Random.Range(0f, m_relaxCheckInterval.y);
			}

			canRelax &= isRelaxing;

			if (canRelax)
			{
				SetMoveToIdle();
				return;
			}
		}



		SetTurn(0.0f);

		ProcessMoveInternal(1.0f, true);
	}

	/// <summary>
	/// Example: 20 frames is 0.667 s; at 0.333 s the fraction is 0.5, so with a linear curve the
	/// speed is halved and the slerp is halfway. At fraction 1 the state returns to Move.
	/// </summary>
	private void ProcessMoveTurn()
	{
		float duration = m_moveTurnFrames / 30.0f;
		float fraction = Mathf.Clamp01((Time.time - m_stateTime) / duration);
		float multiplier = Mathf.Clamp01(m_moveTurnCurve.Evaluate(fraction));

		ProcessMoveInternal(multiplier, false);

		if (fraction == 1.0f)
		{
			SetMove();
		}
	}

	/// <summary>
	/// Picks the goal and speed fraction, paths toward it while stopping short of the target, and
	/// then either turns or steers. a_allowUpdate is false during MoveTurn so the turn cannot
	/// restart itself.
	/// </summary>
	private void ProcessMoveInternal(float a_speedMultiplier, bool a_allowUpdate)
	{
		ObstacleAvoidanceType obstacleAvoidance = ObstacleAvoidanceType.LowQualityObstacleAvoidance;

		float speedAdjust = m_moveInSpeed;

		Targetable target = m_controller.Target;
		Transform targetTransform = target.transform;

		if (object.ReferenceEquals(m_controller.Destination, null) == false)
		{
			targetTransform = m_controller.Destination;

			speedAdjust = m_moveToDestinationSpeed;
			obstacleAvoidance = ObstacleAvoidanceType.NoObstacleAvoidance;
		}
		else if (m_processCache.IsCombatantLookingToAttack)
		{
			speedAdjust = m_moveToAttackSpeed;
			obstacleAvoidance = ObstacleAvoidanceType.NoObstacleAvoidance;
		}
		else if (m_processCache.DistanceToTarget < m_controller.AIData.OuterRadius)
		{
			speedAdjust = m_approachSpeed;
		}

		// Smooth move speed and adjust by move speed.
		m_lastSpeed = m_currentState == State.Move ? Mathf.SmoothDamp(m_lastSpeed, speedAdjust, ref m_speedVelocity, m_moveSmoothTime, Mathf.Infinity, Time.deltaTime < 0.001f ? 0.02f : Time.deltaTime) : speedAdjust;
		// Example: computed speed 4 and fraction 0.8 give an agent speed of 3.2, before
		// a_speedMultiplier is applied.
		float moveSpeed = m_processCache.MoveSpeed * m_lastSpeed;

		// Calculate the nav mesh path and adjust the speed accordingly.
		m_navMeshAgent.CalculatePath(targetTransform.position, m_navMeshPath);
		m_navMeshAgent.speed = moveSpeed * a_speedMultiplier;
		m_navMeshAgent.obstacleAvoidanceType = obstacleAvoidance;

		// Adjust to never go directly to target.
		if (object.ReferenceEquals(m_controller.Destination, null) == true)
		{
			// The new goal is the target's position offset back along the last path segment by the
			// smaller of that segment's length and the sum of the radii. For example, radii 0.5 +
			// 0.5 with a 3 m last segment puts the goal 1 m short.
			int cornerCount = m_navMeshPath.GetCornersNonAlloc(m_navMeshPathCorners);
			if (cornerCount >= 2)
			{
				Vector3 last = m_navMeshPathCorners[cornerCount - 2] - m_navMeshPathCorners[cornerCount - 1];

				Vector3 lastDirection = last.normalized;

				Vector3 destination = targetTransform.position + lastDirection * Mathf.Min(last.magnitude, target.Radius + m_targetable.Radius);

				m_navMeshAgent.CalculatePath(destination, m_navMeshPath);
			}
		}

		// Use the new path.
		m_navMeshAgent.SetPath(m_navMeshPath);

		Transform actorTransform = ActorTransform;

		Vector3 position = actorTransform.position;
		Vector3 nextPosition = m_navMeshAgent.steeringTarget;
		Vector3 next = nextPosition - position;

		// A negative dot means the new steering target lies behind the previous one. In that case
		// a MoveTurn starts and the agent halts this frame.
		if (a_allowUpdate == true && m_faceDestinations == true && Vector3.Dot(next.normalized, (m_lastSteeringTarget - position).normalized) < 0.0f)
		{
			SetMoveTurn();
			m_navMeshAgent.speed = 0.0f;
			return;
		}

		m_lastSteeringTarget = nextPosition;
		Vector3 deltaNormalized = next;
		deltaNormalized.y = 0.0f;
		deltaNormalized.Normalize();

		Vector3 direction = deltaNormalized;
		// If the steering target is at the actor's horizontal position, the actor faces the goal
		// directly.
		if (direction.sqrMagnitude == 0.0f)
		{
			direction = targetTransform.position - position;
			direction.y = 0.0f;
			direction.Normalize();
		}

		if (direction.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			// During a turn phase the actor slerps from m_fromRotation by the curve value.
			// Otherwise it rotates at m_rotationRate, and changes of 1 or less in QuickAngle are
			// ignored.
			if (a_speedMultiplier < 1.0f && m_faceDestinations == true)
			{
				Quaternion targetRotation = Quaternion.LookRotation(direction);
				if (m_toRotation.HasValue == false)
				{
					m_toRotation = targetRotation;
				}

				actorTransform.rotation = Quaternion.Slerp(m_fromRotation, targetRotation, a_speedMultiplier);
			}
			else
			{
				Vector3 forward = actorTransform.forward;
				Vector3 newForward = Vector3.RotateTowards(forward, direction, m_rotationRate * Time.deltaTime * Mathf.Deg2Rad, 0.0f).normalized;

				float angle = MathUtils.QuickAngle(forward, newForward);
				if (angle > 1.0f)
				{
					actorTransform.rotation = Quaternion.LookRotation(newForward);
				}
			}


		}

		AnimatorProxy animator = m_controller.Animator;
		// The animator gets the speed fraction (m_lastSpeed), not the absolute agent speed.
		float animSpeed = m_lastSpeed;

		SetMoveSpeed(animSpeed);

		if (m_toRotation.HasValue == false)
		{
			// The signed angle is scaled by 1/180, so 90° becomes 0.5. During a turn the unsigned
			// total turn angle is used instead.
			float direction2 = MathUtils.SignedAngle(actorTransform.forward, deltaNormalized) / 180.0f;
			SetMoveDirection(direction2);
		}
		else
		{
			float direction2 = Quaternion.Angle(m_fromRotation, m_toRotation.Value) / 180.0f;
			SetMoveDirection(direction2);
		}
		
	}

	private void ProcessMoveToIdle()
	{
		SetTurn(0.0f);
		UpdateFacing(m_rotationRate);

		// Fallback timeout of (m_idleTurnFrameMax + 30) / 30 seconds, 3 s with 60; the animator
		// exit delegate normally ends this state first.
		float duration = (m_idleTurnFrameMax + 30.0f) / 30.0f;
		float fraction = Mathf.Clamp01((Time.time - m_stateTime) / duration);

		if (fraction == 1.0f)
		{
			SetIdle(true);
		}
	}

	/// <summary>
	/// Flee gives way to Move when there is a destination, when this actor may attack and is at or
	/// beyond OuterRadius, or when a melee actor looking to attack is at least TargetRadius + 1
	/// away.
	/// </summary>
	private void ProcessFlee()
	{
		bool conditionalIdle = ConditionalSetIdle();

		if (conditionalIdle == true)
		{
			return;
		}

		if (object.ReferenceEquals(m_controller.Destination, null) == false)
		{
			SetMove();
			return;
		}

		float distance = m_processCache.DistanceToTarget;
		if (m_processCache.CanCombatantAttack && distance >= m_controller.AIData.OuterRadius)
		{
			SetMove();
			return;
		}
		else if ((m_controller.Mode == AIMode.Melee && m_processCache.IsCombatantLookingToAttack == true && distance >= (m_controller.AIData.TargetRadius + 1.0f)))
		{
			SetMove();
			return;
		}

		SetTurn(0.0f);

		ProcessFleeInternal(1.0f, true);
	}

	private void ProcessFleeTurn()
	{
		float duration = m_moveTurnFrames / 30.0f;
		float fraction = Mathf.Clamp01((Time.time - m_stateTime) / duration);
		float multiplier = Mathf.Clamp01(m_moveTurnCurve.Evaluate(fraction));

		ProcessFleeInternal(multiplier, false);

		if (fraction == 1.0f)
		{
			SetFlee();
		}
	}

	/// <summary>
	/// Like ProcessMoveInternal but heading to m_fleeDestination. The destination is refreshed on a
	/// timer only when a_allowUpdate is true, and the path is assigned before the speed is set.
	/// </summary>
	private void ProcessFleeInternal(float a_speedMultiplier, bool a_allowUpdate)
	{
		Targetable target = m_controller.Target;

		if (a_allowUpdate == true && Time.time >= m_nextFleeUpdate)
		{
			UpdateFleeDestination();
		}

		// Smooth move speed and adjust by move speed.
		m_lastSpeed = m_currentState == State.Flee ? Mathf.SmoothDamp(m_lastSpeed, m_fleeSpeed, ref m_speedVelocity, m_moveSmoothTime, Mathf.Infinity, Time.deltaTime < 0.001f ? 0.02f : Time.deltaTime) : m_fleeSpeed;
		float moveSpeed = m_processCache.MoveSpeed * m_lastSpeed;
		
		// Calculate the nav mesh path and adjust the speed accordingly.
		m_navMeshAgent.CalculatePath(m_fleeDestination, m_navMeshPath);
		m_navMeshAgent.SetPath(m_navMeshPath);
		m_navMeshAgent.speed = moveSpeed * a_speedMultiplier;

		Transform actorTransform = ActorTransform;

		Vector3 position = actorTransform.position;
		Vector3 nextPosition = m_navMeshAgent.steeringTarget;
		Vector3 next = nextPosition - position;

		// Need to do this check before we update our last steering target. Flee needs to face the target at the beginning of the move.
		if (a_allowUpdate == true && m_faceDestinations == true)
		{
			if (Vector3.Dot(next.normalized, (m_lastSteeringTarget - position).normalized) < 0.0f)
			{
				SetFleeTurn();
				m_navMeshAgent.speed = 0.0f;
				return;
			}
		}

		m_lastSteeringTarget = nextPosition;
		Vector3 deltaNormalized = next;
		deltaNormalized.y = 0.0f;
		deltaNormalized.Normalize();

		Vector3 direction = deltaNormalized;
		// Without m_faceDestinations, the actor faces the target while its path leads away from
		// it.
		if (m_faceDestinations == false || direction.sqrMagnitude == 0.0f)
		{
			// This ensures he is always facing towards the target.
			direction = target.transform.position - position;
			direction.y = 0.0f;
			direction.Normalize();
		}

		if (direction.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			if (a_speedMultiplier < 1.0f && m_faceDestinations == true)
			{
				Quaternion targetRotation = Quaternion.LookRotation(direction);
				if (m_toRotation.HasValue == false)
				{
					m_toRotation = targetRotation;
				}

				actorTransform.rotation = Quaternion.Slerp(m_fromRotation, targetRotation, a_speedMultiplier);
			}
			else
			{
				Vector3 forward = actorTransform.forward;
				Vector3 newForward = Vector3.RotateTowards(forward, direction, m_rotationRate * Time.deltaTime * Mathf.Deg2Rad, 0.0f).normalized;

				float angle = MathUtils.QuickAngle(forward, newForward);
				if (angle > 1.0f)
				{
					actorTransform.rotation = Quaternion.LookRotation(newForward);
				}
			}


		}

		AnimatorProxy animator = m_controller.Animator;
		// Example: computed speed 4, flee fraction 0.4 and base 4 give 1.6 / 4 = 0.4.
		float animSpeed = moveSpeed / m_controller.MoveSpeed.BaseValue;

		SetMoveSpeed(animSpeed);

		if (m_toRotation.HasValue == false)
		{
			float direction2 = MathUtils.SignedAngle(actorTransform.forward, deltaNormalized) / 180.0f;
			SetMoveDirection(direction2);
		}
		else
		{
			float direction2 = Quaternion.Angle(m_fromRotation, m_toRotation.Value) / 180.0f;
			SetMoveDirection(direction2);
		}
	}

	private void ProcessFleeToIdle()
	{
		SetTurn(0.0f);
		UpdateFacing(m_rotationRate);
	}

	private void ProcessStep()
	{
		SetTurn(0.0f);
		UpdateFacing(m_rotationRate);
	}

	/// <summary>
	/// Example: at 180 degrees per second and a 0.02 s frame, the actor turns at most 3.6° toward
	/// the target; changes of 1 or less in QuickAngle are not applied.
	/// </summary>
	private void UpdateFacing(float a_rotationRate)
	{
		Targetable target = m_controller.Target;
		Transform actorTransform = ActorTransform;

		Vector3 toTarget = target.transform.position - actorTransform.position;
		toTarget.y = 0.0f;
		toTarget.Normalize();

		if (toTarget.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			Vector3 forward = actorTransform.forward;
			Vector3 newForward = Vector3.RotateTowards(forward, toTarget, a_rotationRate * Time.deltaTime * Mathf.Deg2Rad, 0.0f).normalized;

			float angle = MathUtils.QuickAngle(forward, newForward);
			if (angle > 1.0f)
			{
				actorTransform.rotation = Quaternion.LookRotation(newForward);
			}
		}
	}

	private void ProcessTaunt()
	{
		SetTurn(0.0f);

		UpdateFacing(m_rotationRateIdle);
	}

	/// <summary>
	/// Returns true after switching toward Idle. Checks in order: blocking, then destination, then
	/// non-polite combat, then the melee or ranged distance rules.
	/// </summary>
	private bool ConditionalSetIdle()
	{
		Targetable target = m_controller.Target;

		bool isBlocking = (m_isBlocking > 0);
		
		if (isBlocking == true && m_controller.CanMoveWhileBlocking == false)
		{
			SetMoveToIdle();
			return true;
		}

		// If we have a destination don't idle.
		if (object.ReferenceEquals(m_controller.Destination, null) == false)
		{
			return false;
		}
		
		// else if we are too close or too far try to idle.
		float distance = m_processCache.DistanceToTarget;
		if (m_controller.PoliteCombat == false)
		{
			// Don't idle until within the target radius.
			if (distance > (target.Radius + m_targetable.Radius + 1.0f))
			{
				return false;
			}

			SetMoveToIdle();
			return true;
		}

		if (m_controller.Mode == AIMode.Melee)
		{
			// Keeps moving while the actor may attack and is at or beyond OuterRadius, or is
			// looking to attack and is beyond the radii plus 0.5.
			if (m_processCache.CanCombatantAttack && distance >= m_controller.AIData.OuterRadius)
			{
				return false;
			}
			else if (m_processCache.IsCombatantLookingToAttack && distance > (target.Radius + m_targetable.Radius + 0.5f))
			{
				return false;
			}
			else if (m_currentState == State.Move)
			{
				// Example: inner 2, outer 4 and fraction 0.25 stop the Move at 2.5 or closer.
				if (distance <= Mathf.Lerp(m_controller.AIData.InnerRadius, m_controller.AIData.OuterRadius, m_stateFraction))
				{
					SetMoveToIdle();
					return true;
				}
			}
			else if (distance >= m_controller.AIData.OuterRadius)
			{
				SetMoveToIdle();
				return true;
			}
		}
		else
		{
			if (m_currentState == State.Move)
			{
				// Example: outer 4, ranged 10 and fraction 0.5 stop the Move at lerp(5, 9, 0.5) =
				// 7 or closer.
				if (distance <= Mathf.Lerp((m_controller.AIData.OuterRadius + 1.0f), (m_controller.AIData.RangedRadius - 1.0f), m_stateFraction))
				{
					SetMoveToIdle();
					return true;
				}
			}
			else
			{
				// Check for attack radius.
				if (m_processCache.CanCombatantAttack == true && distance > (target.Radius + m_targetable.Radius))
				{
					return false;
				}

				// Check for too close.
				if (distance >= (m_controller.AIData.OuterRadius + 1.0f))
				{
					SetMoveToIdle();
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The mirror of ConditionalSetIdle for the Idle state. A destination always starts a move;
	/// otherwise the distance rules for the mode and politeness decide.
	/// </summary>
	private bool ConditionalSetMove()
	{
		Targetable target = m_controller.Target;

		// If we have a destination enter move.
		if (object.ReferenceEquals(m_controller.Destination, null) == false)
		{
			SetIdleToMove();
			return true;
		}

		// else if we are too far try to move.
		float distance = m_processCache.DistanceToTarget;
		if (m_controller.Mode == AIMode.Melee)
		{
			if (m_controller.PoliteCombat == false)
			{
				// Begin moving only when proper distance away.
				if (distance > (target.Radius + m_targetable.Radius + 1.0f))
				{
					SetIdleToMove();
					return true;
				}

				return false;
			}

			// Check for attack radius.
			if (m_processCache.CanCombatantAttack == true && distance > (target.Radius + m_targetable.Radius))
			{
				SetIdleToMove();
				return true;
			}

			// Move when outside the outer radius.
			if (distance > m_controller.AIData.OuterRadius)
			{
				SetIdleToMove();
				return true;
			}

			// Check for looking radius.
			if (m_processCache.CanCombatantAttack == true && m_processCache.IsCombatantLookingToAttack == true && distance >= m_controller.AIData.TargetRadius)
			{
				SetIdleToMove();
				return true;
			}
		}
		else
		{
			// Ranged actors move only when beyond RangedRadius.
			if (distance > m_controller.AIData.RangedRadius)
			{
				SetIdleToMove();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Only for polite combat. Starts with all four steps and removes each one that a nearby actor,
	/// the distance band or the nav mesh blocks. A melee actor that is too close steps back at
	/// once; otherwise a random remaining step is taken once the step timer has passed.
	/// </summary>
	private bool ConditionalSetStep()
	{
		if (m_controller.PoliteCombat == false)
		{
			return false;
		}

		Transform actorTransform = ActorTransform;
		Targetable target = m_controller.Target;
		ActionMoveAI.Step steps = ActionMoveAI.Step.All;

		// Cull down the steps depending on obstructions.
		Vector3 actorPosition = actorTransform.position;
		Vector3 actorForward = actorTransform.forward;
		Vector3 actorRight = actorTransform.right;

		// Neighbours within twice this actor's radius plus 1 are checked; each one removes at most
		// one direction, tested in the order left, right, forward, backward.
		BetterList<Targetable> targetables = m_targetable.EnumerateWithinRadius((m_targetable.Radius * 2.0f) + 1.0f, TeamType.All);
		for (int i = 0; i < targetables.size; ++i)
		{
			Targetable targetable = targetables[i];
			Vector3 direction = targetable.transform.position - actorPosition;
			direction.y = 0.0f;
			direction.Normalize();
			
			float dotX = Vector3.Dot(direction, actorRight);
			float dotZ = Vector3.Dot(direction, actorForward);

			// A dot below -0.5 puts the neighbour within about 60° of the actor's left side.
			if (dotX < -0.5f)
			{
				steps &= ~ActionMoveAI.Step.Left;
			}
			else if (dotX > 0.5f)
			{
				steps &= ~ActionMoveAI.Step.Right;
			}
			else if (dotZ > 0.5f)
			{
				steps &= ~ActionMoveAI.Step.Forward;
			}
			else if (dotZ < -0.5f)
			{
				steps &= ~ActionMoveAI.Step.Backward;
			}
		}

		Vector2 combatDistances = new Vector2(m_controller.AIData.InnerRadius, m_controller.AIData.OuterRadius);
		if (m_controller.Mode == AIMode.Ranged)
		{
			combatDistances = new Vector2(m_controller.AIData.OuterRadius, m_controller.AIData.RangedRadius);
		}

		float distance = m_processCache.DistanceToTarget;
		// With a 0.5 slack, forward is dropped when already too close and backward when already
		// too far; for ranged mode the band is OuterRadius..RangedRadius.
		if (distance < (combatDistances.x - 0.5f))
		{
			steps &= ~ActionMoveAI.Step.Forward;
		}
		if (distance > (combatDistances.y + 0.5f))
		{
			steps &= ~ActionMoveAI.Step.Backward;
		}


		// Check for raycasts to exit level geo.
		if ((steps & ActionMoveAI.Step.Left) != 0 && CanStep(ActionMoveAI.Step.Left) == false)
		{
			steps &= ~ActionMoveAI.Step.Left;
		}
		if ((steps & ActionMoveAI.Step.Right) != 0 && CanStep(ActionMoveAI.Step.Right) == false)
		{
			steps &= ~ActionMoveAI.Step.Right;
		}
		if ((steps & ActionMoveAI.Step.Forward) != 0 && CanStep(ActionMoveAI.Step.Forward) == false)
		{
			steps &= ~ActionMoveAI.Step.Forward;
		}
		if ((steps & ActionMoveAI.Step.Backward) != 0 && CanStep(ActionMoveAI.Step.Backward) == false)
		{
			steps &= ~ActionMoveAI.Step.Backward;
		}

		// Ignores m_nextStepTime: a melee actor inside the combined radii backs off immediately
		// when backward is open.
		if (m_controller.Mode == AIMode.Melee && distance < target.Radius + m_targetable.Radius && (steps & ActionMoveAI.Step.Backward) != 0)
		{
			SetStep(ActionMoveAI.Step.Backward);
			return true;
		}

		if (steps != 0 && Time.time >= m_nextStepTime)
		{
			if ((steps & ActionMoveAI.Step.Left) != 0)
			{
				m_stepIndices.Add(ActionMoveAI.Step.Left);
			}
			if ((steps & ActionMoveAI.Step.Right) != 0)
			{
				m_stepIndices.Add(ActionMoveAI.Step.Right);
			}
			if ((steps & ActionMoveAI.Step.Forward) != 0)
			{
				m_stepIndices.Add(ActionMoveAI.Step.Forward);
			}
			if ((steps & ActionMoveAI.Step.Backward) != 0)
			{
				m_stepIndices.Add(ActionMoveAI.Step.Backward);
			}

			// The integer Random.Range excludes its upper bound, so each remaining step is equally
			// likely.
			int index = Random.Range(0, m_stepIndices.Count);
			SetStep(m_stepIndices[index]);

			m_stepIndices.Clear();
			return true;
		}

		return false;
	}

	private bool ConditionalSetTaunt()
	{
		if (m_canTaunt == true && Time.time >= m_nextTauntTime)
		{
			SetTaunt();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Casts a nav mesh ray toward a point 0.1 m farther from the target; any hit means no room to
	/// back away.
	/// </summary>
	private bool CanFlee()
	{
		Transform actorTransform = ActorTransform;
		Targetable target = m_controller.Target;

		Vector3 direction;
		// Adjust away from target.
		Vector3 dir = actorTransform.position - target.transform.position;
		direction = dir.normalized;
		
		NavMeshHit navMeshHit;
		if (m_navMeshAgent.Raycast(actorTransform.position + direction * 0.1f, out navMeshHit))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// The step's local direction is rotated into world space, and the step is refused if the nav
	/// mesh ray to the landing point hits anything.
	/// </summary>
	private bool CanStep(ActionMoveAI.Step a_step)
	{
		Transform actorTransform = ActorTransform;
		ActionMoveAI.StepInfo stepInfo = GetStepInfo(a_step);
		Vector3 direction = actorTransform.rotation * stepInfo.Direction;
		NavMeshHit hit;
		if (m_navMeshAgent.Raycast(actorTransform.position + direction * stepInfo.Distance, out hit))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Accepts a single step value; All or any other combination throws.
	/// </summary>
	private ActionMoveAI.StepInfo GetStepInfo(ActionMoveAI.Step a_step)
	{
		switch (a_step)
		{
			case ActionMoveAI.Step.Left			: return m_stepInfoLeft;
			case ActionMoveAI.Step.Right		: return m_stepInfoRight;
			case ActionMoveAI.Step.Forward		: return m_stepInfoForward;
			case ActionMoveAI.Step.Backward		: return m_stepInfoBackward;

			default								: throw new System.NotSupportedException();
		}
	}

	/// <summary>
	/// Picks the nav point nearest to the actor within a ring around the target:
	/// TargetRadius..OuterRadius for melee, OuterRadius + 1..RangedRadius for ranged, with a closer
	/// ranged fallback when that ring is empty. With no points, the destination is the actor's own
	/// position.
	/// </summary>
	private void UpdateFleeDestination()
	{
		Targetable target = m_controller.Target;
		Vector2 combatDistances = new Vector2(m_controller.AIData.TargetRadius, m_controller.AIData.OuterRadius);
		if (m_controller.Mode == AIMode.Ranged)
		{
			combatDistances = new Vector2(m_controller.AIData.OuterRadius + 1.0f, m_controller.AIData.RangedRadius);
		}

		List<Vector3> navPoints = Level.Instance.GetNavPointsInRange(target.transform.position, combatDistances);
		if (navPoints.Count == 0 && m_controller.Mode == AIMode.Ranged)
		{
			combatDistances = new Vector2(m_controller.AIData.TargetRadius + 1.0f, m_controller.AIData.OuterRadius + 5.0f);
			navPoints = Level.Instance.GetNavPointsInRange(target.transform.position, combatDistances);
		}

		Transform actorTransform = ActorTransform;
		Vector3 actorPosition = actorTransform.position;
		m_fleeDestination = actorPosition;

		float distance = float.MaxValue;
		for (int i = 0; i < navPoints.Count; ++i)
		{
			Vector3 point = navPoints[i];
			Vector3 delta = point - actorPosition;
			float deltaDistance = delta.sqrMagnitude;
			if (deltaDistance < distance)
			{
				m_fleeDestination = point;
				distance = deltaDistance;
			}
		}

		// Example: a 1 s delay gives a next refresh 0.9 to 1.1 s later.
		m_nextFleeUpdate = Time.time + Random.Range(m_fleeUpdateDelay * 0.9f, m_fleeUpdateDelay * 1.1f);
	}
	
	/// <summary>
	/// Returns 0 when the left foot is farther ahead along the actor's facing, and 1 otherwise,
	/// including ties.
	/// </summary>
	private float CalculateFoot()
	{
		Transform left = m_controller.Model.FindAttachNode(m_footLeft);
		Transform right = m_controller.Model.FindAttachNode(m_footRight);

		Transform actorTransform = ActorTransform;
		Vector3 actorPosition = actorTransform.position;
		Vector3 actorForward = actorTransform.forward;

		float leftOffset = Vector3.Dot(actorForward, left.position - actorPosition);
		float rightOffset = Vector3.Dot(actorForward, right.position - actorPosition);

		return (leftOffset > rightOffset) ? 0.0f : 1.0f;
	}

	private void OnTauntExit(AnimatorStateInfo? a_stateInfo)
	{
		SetIdle(true);
	}

	private void OnStepExit(AnimatorStateInfo? a_stateInfo)
	{
		SetIdle(false);
	}

	private void OnMoveToIdleExit(AnimatorStateInfo? a_stateInfo)
	{
		SetIdle(true);
	}

	/// <summary>
	/// Only when state info is supplied, reads layer 0's current state, or its next state during a
	/// transition, and returns to Idle only if that state is Idle.
	/// </summary>
	private void OnIdleToMoveExit(AnimatorStateInfo? a_stateInfo)
	{
		if (a_stateInfo.HasValue == true)
		{
			Animator animator = Animator.Animator;

			// Check to return to idle.
			AnimatorStateInfo currentAnimatorStateInfo = animator.IsInTransition(0) == false ? animator.GetCurrentAnimatorStateInfo(0) : animator.GetNextAnimatorStateInfo(0);
			if (currentAnimatorStateInfo.IsName("Idle"))
			{
				SetIdle(true);
			}
		}
	}

	private void OnTurnShuffleExit(AnimatorStateInfo? a_stateInfo)
	{
		SetIdle(false);
	}

	/// <summary>
	/// A non-instant value is reached by smoothing at the end of Process; an instant one is sent to
	/// the animator now.
	/// </summary>
	private void SetTurn(float a_turn, bool a_instant = false)
	{
		m_targetTurn = a_turn;

		if (a_instant == true)
		{
			m_currentTurn = m_targetTurn;
			SetAnimatorVariableTurn(Animator, m_currentTurn);
		}
	}

	private void SetAnimatorVariableTurn(AnimatorProxy a_animator, float a_value)
	{
		if (m_animatorVariableTurn != a_value)
		{
			m_animatorVariableTurn = a_value;
			a_animator.SetFloat(TurnId, a_value);
		}
	}

	private void SetAnimatorVariableTurnDirection(AnimatorProxy a_animator, float a_value)
	{
		if (m_animatorVariableTurnDirection != a_value)
		{
			m_animatorVariableTurnDirection = a_value;
			a_animator.SetFloat(TurnDirectionId, a_value);
		}
	}

	private void SetMoveSpeed(float a_moveSpeed, bool a_instant = false)
	{
		m_targetMoveSpeed = a_moveSpeed;

		if (a_instant == true)
		{
			m_currentMoveSpeed = m_targetMoveSpeed;
			SetAnimatorVariableMoveSpeed(Animator, m_currentMoveSpeed);
		}
	}

	private void SetAnimatorVariableMoveSpeed(AnimatorProxy a_animator, float a_value)
	{
		if (m_animatorVariableMoveSpeed != a_value)
		{
			m_animatorVariableMoveSpeed = a_value;
			a_animator.SetFloat(MoveSpeedId, a_value);
		}
	}

	private void SetAnimatorVariableMoveSpeedTransition(AnimatorProxy a_animator, float a_value)
	{
		if (m_animatorVariableMoveSpeedTransition != a_value)
		{
			m_animatorVariableMoveSpeedTransition = a_value;
			a_animator.SetFloat(MoveSpeedTransitionId, a_value);
		}
	}

	private void SetAnimatorVariableMoveSpeedMultiplier(AnimatorProxy a_animator, float a_value)
	{
		if (m_animatorVariableMoveSpeedMultiplier != a_value)
		{
			m_animatorVariableMoveSpeedMultiplier = a_value;
			a_animator.SetFloat(MoveSpeedMultiplierId, a_value);
		}
	}

	private void SetMoveDirection(float a_moveDirection, bool a_instant = false)
	{
		m_targetMoveDirection = a_moveDirection;

		if (a_instant == true)
		{
			m_currentMoveDirection = m_targetMoveDirection;
			SetAnimatorVariableMoveDirection(Animator, m_currentMoveDirection);
		}
	}

	private void SetAnimatorVariableMoveDirection(AnimatorProxy a_animator, float a_value)
	{
		if (m_animatorVariableMoveDirection != a_value)
		{
			m_animatorVariableMoveDirection = a_value;
			a_animator.SetFloat(MoveDirectionId, a_value);
		}
	}

	private void SetAnimatorVariableFoot(AnimatorProxy a_animator, float a_value)
	{
		if (m_animatorVariableFoot != a_value)
		{
			m_animatorVariableFoot = a_value;
			a_animator.SetFloat(FootId, a_value);
		}
	}

	private void SetAnimatorVariableAttackMove(AnimatorProxy a_animator, bool a_value)
	{
		if (m_animatorVariableAttackMove != a_value)
		{
			m_animatorVariableAttackMove = a_value;
			a_animator.SetBool(AttackMoveId, a_value);
		}
	}

	/// <summary>
	/// Applies root motion to the actor. In Move, a step longer than the distance to the next path
	/// corner (index 1) is replaced by a move exactly onto that corner. Example: a 0.3 m delta with
	/// the corner 0.2 m away moves the actor 0.2 m toward it. Tiny deltas apply only the rotation.
	/// </summary>
	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		Transform actorTransform = ActorTransform;

		float deltaSqrMagnitude = a_deltaPosition.sqrMagnitude;
		if (deltaSqrMagnitude > Mathf.Epsilon)
		{
			Vector3 position = actorTransform.position;
			if (m_currentState == State.Move && m_navMeshPath != null)
			{
				int cornerCount = m_navMeshPath.GetCornersNonAlloc(m_navMeshPathCorners);
				if (cornerCount > 1)
				{
					Vector3 tempEnd = m_navMeshPathCorners[1] - position;
					float tempEndSqrMagnitude = tempEnd.sqrMagnitude;
					if (deltaSqrMagnitude > tempEndSqrMagnitude)
					{
						a_deltaPosition = tempEnd.normalized * Mathf.Sqrt(tempEndSqrMagnitude);
					}
				}
			}

			actorTransform.SetPositionAndRotation(position + a_deltaPosition, actorTransform.rotation * a_deltaRotation);
		}
		else
		{
			actorTransform.rotation = actorTransform.rotation * a_deltaRotation;
		}
	}

	/// <summary>
	/// Begin increments and complete decrements, so overlapping blocks keep m_isBlocking above zero
	/// until the last one completes.
	/// </summary>
	private void OnActionBlockBegin(Fentera.Action a_action)
	{
		++m_isBlocking;
	}

	private void OnActionBlockComplete(Fentera.Action a_action)
	{
		--m_isBlocking;
	}
}
