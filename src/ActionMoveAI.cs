/*
 * Moves an AI actor around its current target with a state machine that advances once per Process
 * call while the action runs. Process rebuilds a per-tick ProcessCache from the controller and
 * AIManager, then calls the Process* method for m_currentState. Those methods change state through
 * the Set* methods, which reset m_stateTime and fire animator triggers. Movement goes through a
 * NavMeshAgent path, or through root-motion deltas when an AnimatorMove component is present, and
 * animator state-exit callbacks registered in Begin return the machine to Idle, Move or Flee.
 * Begin must run before Process, and Complete stops the agent and unhooks every callback.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class ActionMoveAI : Fentera.Action
{
	/// <summary>
	/// Each State value is a distinct bit, but every assignment to m_currentState sets exactly one
	/// value, and Process dispatches on equality.
	/// </summary>
	[System.Flags]
	public enum State
	{
		Idle				= 0x00001,
		IdleTurn			= 0x00002,
		IdleToMove			= 0x00004,
		IdleToFlee			= 0x00008,
		Move				= 0x00010,
		MoveTurn			= 0x00020,
		MovePivot			= 0x00040,
		MoveToIdle			= 0x00080,
		Flee				= 0x00100,
		FleeTurn			= 0x00200,
		FleePivot			= 0x00400,
		FleeToIdle			= 0x00800,
		Step				= 0x01000,
		Taunt				= 0x02000
	}

	/// <summary>
	/// These are bit flags: ConditionalSetStep starts from All and clears one bit for each
	/// direction that is blocked.
	/// </summary>
	public enum Step
	{
		None				= 0x0,
		Left				= 0x1,
		Right				= 0x2,
		Forward				= 0x4,
		Backward			= 0x8,
		All					= Left | Right | Forward | Backward
	}

	/// <summary>
	/// Holds the settings for a single sidestep direction; the four instances are chosen by
	/// GetStepInfo.
	/// </summary>
	[System.Serializable]
	public class StepInfo
	{
		/// <summary>
		/// This is a local-space unit vector. CanStep and MoveToProgress rotate it by the actor's
		/// rotation, and Awake assigns it again, so it never relies on serialized data.
		/// </summary>
		[System.NonSerialized]
		public Vector3 Direction;
		public float Distance;
		public string Animation;
		/// <summary>
		/// Maps progress from 0 to 1 onto a fraction of Distance; MoveToProgress clamps the result
		/// to 0..1.
		/// </summary>
		public AnimationCurve Curve;
		public int Frames;
	}

	/// <summary>
	/// Tracks a turn made while moving. The first Update after Create latches the starting angle
	/// and its sign, and later updates keep turning the latched way when the target swings behind
	/// the actor.
	/// </summary>
	private struct MoveTurn
	{
		private float m_animationAngle;
		private float m_sign;
		private bool m_hasTarget;

		public float AnimationAngle
		{
			get { return m_animationAngle; }
		}

		public bool HasTarget
		{
			get { return m_hasTarget; }
		}

		public static MoveTurn Create()
		{
			MoveTurn moveTurn = new MoveTurn();
			return moveTurn;
		}

		/// <summary>
		/// Each call rotates by the whole remaining angle times a_progress, not by an increment, so
		/// a_progress acts as the fraction of the remaining turn taken this tick.
		/// </summary>
		public void Update(Transform a_transform, Vector3 a_direction, float a_progress)
		{
			Vector3 currentDir = a_transform.forward;
			Vector3 targetDir = a_direction;
			float angleDelta = MathUtils.SignedAngle(currentDir, targetDir);

			if(!m_hasTarget)
			{
				// AnimationAngle is the angle divided by 180, so a 90 degree difference gives 0.5,
				// and it stays fixed until the next Create.
				m_animationAngle = angleDelta / 180.0f;
				m_sign = Mathf.Sign(m_animationAngle);
				m_hasTarget = true;
			}

			// When the target is more than 90 degrees away on the side opposite the latched sign,
			// the angle is remapped. For example, a positive latched sign with a current angle of
			// -120 gives 180 - (-120) = 300.
			if(Mathf.Abs(angleDelta) > 90.0f && Mathf.Sign(angleDelta) != m_sign)
			{
				if(m_sign > 0.0f)
				{
					angleDelta = 180.0f - angleDelta;
				}
				else
				{
					angleDelta = -180.0f + angleDelta;
				}
			}

			a_transform.Rotate(0.0f, angleDelta * a_progress, 0.0f);
		}
	}

	/// <summary>
	/// Rebuilt at the start of every Process tick, so all state methods in one tick read the same
	/// distance and the same AIManager answers.
	/// </summary>
	private struct ProcessCache
	{
		public float MoveSpeed;
		public float DistanceToTarget;
		public bool IsCombatantInMeleeInner;
		public bool IsCombatantLookingToAttack;
		public bool CanCombatantAttack;
	}
	
	
	/// <summary>
	/// The five speed fields are fractions multiplied by ProcessCache.MoveSpeed.
	/// ProcessMoveInternal picks one by priority: an explicit destination, then a combatant looking
	/// to attack, then m_approachSpeed inside OuterRadius, and otherwise m_moveInSpeed.
	/// </summary>
	[SerializeField] private float m_moveToDestinationSpeed = 1.0f;
	[SerializeField] private float m_moveToAttackSpeed = 1.0f;
	[SerializeField] private float m_moveInSpeed = 0.8f;
	[SerializeField] private float m_approachSpeed = 0.4f;
	[SerializeField] private float m_fleeSpeed = 0.4f;
	/// <summary>
	/// Smoothing time for m_lastSpeed; it applies only while the state is exactly Move or Flee,
	/// because the turn states snap to the maximum speed.
	/// </summary>
	[SerializeField] private float m_moveSmoothTime = 0.2f;
	/// <summary>
	/// Degrees per second passed to RotateTowards while moving and stepping; m_rotationRateIdle is
	/// used only while taunting.
	/// </summary>
	[SerializeField] private float m_rotationRate = 180.0f;
	[SerializeField] private float m_rotationRateIdle = 120.0f;
	/// <summary>
	/// In Idle, an angle to the target beyond this value starts an IdleTurn shuffle and also scales
	/// the Turn parameter: 22.5 degrees with the default 45 gives 0.5. In Move and Flee, a reversal
	/// beyond this value starts a pivot.
	/// </summary>
	[SerializeField] private float m_turnAngle = 45.0f;
	/// <summary>
	/// A pivot is flagged as a large turn (TurnAngleBlend 1) when the absolute angle exceeds this
	/// value.
	/// </summary>
	[SerializeField] private float m_halfTurnAngleThreshold = 110.0f;
	/// <summary>
	/// The flee destination is chosen again after a random delay between 0.9 and 1.1 times this
	/// value.
	/// </summary>
	[SerializeField] private float m_fleeUpdateDelay = 1.0f;
	[SerializeField] private bool m_canShuffleOnMove = false;
	[SerializeField] private bool m_canShuffleOnFlee = false;
	[SerializeField] private bool m_useTransitions = false;
	[SerializeField] private bool m_faceDestinations = false;
	[SerializeField] private bool m_canStep = true;
	/// <summary>
	/// After each SetIdle, the next sidestep becomes allowed after a random delay between x and y
	/// seconds.
	/// </summary>
	[SerializeField] private Vector2 m_stepInterval = new Vector2(3.0f, 4.0f);
	/// <summary>
	/// The Direction set in these initializers is overwritten in Awake.
	/// </summary>
	[SerializeField] private StepInfo m_stepInfoLeft = new StepInfo { Direction = Vector3.left, Distance = 1.0f, Animation = "StepLeft", Curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f), Frames = 20 };
	[SerializeField] private StepInfo m_stepInfoRight = new StepInfo { Direction = Vector3.right, Distance = 1.0f, Animation = "StepRight", Curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f), Frames = 20 };
	[SerializeField] private StepInfo m_stepInfoForward = new StepInfo { Direction = Vector3.forward, Distance = 1.0f, Animation = "StepForward", Curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f), Frames = 20 };
	[SerializeField] private StepInfo m_stepInfoBackward = new StepInfo { Direction = Vector3.back, Distance = 1.0f, Animation = "StepBackward", Curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f), Frames = 20 };
	/// <summary>
	/// These names are looked up with Model.FindAttachNode in CalculateFoot.
	/// </summary>
	[SerializeField] private string m_footLeft = "left_foot";
	[SerializeField] private string m_footRight = "right_foot";
	[SerializeField] private AnimationCurve m_moveTurnCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	/// <summary>
	/// MoveTurn and FleeTurn last m_moveTurnFrames / 30 seconds, so the default 20 gives about 0.67
	/// s, with speed scaled by m_moveTurnCurve over that time.
	/// </summary>
	[SerializeField] private int m_moveTurnFrames = 20;
	/// <summary>
	/// Shuffle states time out after m_idleTurnFrameMax / 30 seconds (2 s by default). MoveToIdle
	/// uses (m_idleTurnFrameMax + 30) / 30, which is 3 s.
	/// </summary>
	[SerializeField] private int m_idleTurnFrameMax = 60;
	[SerializeField] private bool m_canTaunt = false;
	[SerializeField] private Vector2 m_tauntInterval = new Vector2(8.0f, 12.0f);
	/// <summary>
	/// When this condition is set and passes, ConditionalSetTaunt taunts before m_nextTauntTime
	/// comes due.
	/// </summary>
	[SerializeField] private ConditionAND m_tauntCondition = null;
	[SerializeField] private bool m_canRelax = false;
	/// <summary>
	/// Adds COWARD_DISTANCE to OuterRadius and RangedRadius. It also sends the melee decisions down
	/// the ranged branch unless m_approachWhenAttacker applies.
	/// </summary>
	[SerializeField] private bool m_isCoward = false;
	[SerializeField] private float m_relaxChance = 0.8f;
	/// <summary>
	/// The next relax check is scheduled at x + Random(0, y), so the defaults give a delay of 4 to
	/// 12 s, not 4 to 8 s.
	/// </summary>
	[SerializeField] private Vector2 m_relaxCheckInterval = new Vector2(4.0f, 8.0f);
	/// <summary>
	/// When set, a combatant that is looking to attack uses the melee decision branch even in
	/// ranged mode or as a coward.
	/// </summary>
	[SerializeField] private bool m_approachWhenAttacker = false;

	/// <summary>
	/// Animator parameter hashes are computed once and shared by all instances.
	/// </summary>
	private static int AlliesPresentId = UnityEngine.Animator.StringToHash("AlliesPresent");
	private static int TurnId = UnityEngine.Animator.StringToHash("Turn");
	private static int TurnDirectionId = UnityEngine.Animator.StringToHash("TurnDirection");
	private static int TurnAngleBlendId = UnityEngine.Animator.StringToHash("TurnAngleBlend");
	private static int MoveSpeedId = UnityEngine.Animator.StringToHash("MoveSpeed");
	private static int MoveSpeedTransitionId = UnityEngine.Animator.StringToHash("MoveSpeedTransition");
	private static int MoveSpeedMultiplierId = UnityEngine.Animator.StringToHash("MoveSpeedMultiplier");
	private static int MoveDirectionId = UnityEngine.Animator.StringToHash("MoveDirection");
	private static int FootId = UnityEngine.Animator.StringToHash("Foot");
	private static int AttackMoveId = UnityEngine.Animator.StringToHash("AttackMove");
	private const float COWARD_DISTANCE = 8.0f;

	private AIController m_controller = null;
	private NavMeshAgent m_navMeshAgent = null;
	private Targetable m_targetable = null;
	/// <summary>
	/// Created in Awake and reused. It holds the last path set by move or flee, and OnDeltaMove
	/// reads its corners to clamp root motion.
	/// </summary>
	private NavMeshPath m_navMeshPath = null;
	private State m_currentState = State.Idle;
	/// <summary>
	/// Fixed buffer for GetCornersNonAlloc, so corner lookups do not allocate; only 16 corners fit.
	/// </summary>
	private Vector3[] m_navMeshPathCorners = new Vector3[16];
	private ProcessCache m_processCache;
	private Vector3 m_fleeDestination = Vector3.zero;
	/// <summary>
	/// The steering target from the previous tick. A dot product below zero between the old and new
	/// directions, more than 90 degrees apart, is treated as a path reversal.
	/// </summary>
	private Vector3 m_lastSteeringTarget = Vector3.zero;
	private MoveTurn m_moveTurn;
	/// <summary>
	/// Time.time when the current state was entered; the timed states measure their progress from
	/// it.
	/// </summary>
	private float m_stateTime = 0.0f;
	/// <summary>
	/// A random 0..1 value picked on entering Move or Flee. ConditionalSetIdle uses it to lerp the
	/// stopping distance, so each entry stops at a different point in the band.
	/// </summary>
	private float m_stateFraction = 0.0f;
	private float m_stepTime = 0.0f;
	private float m_nextStepTime = 0.0f;
	private float m_nextTauntTime = 0.0f;
	private float m_nextFleeUpdate = 0.0f;
	private float m_lastDistance = 0.0f;
	/// <summary>
	/// The smoothed speed fraction shared by move and flee; SetIdle resets it to zero.
	/// </summary>
	private float m_lastSpeed = 0.0f;
	private float m_speedVelocity = 0.0f;
	/// <summary>
	/// The m_animatorVariable* fields cache the last value written. The SetAnimatorVariable*
	/// methods call the animator only when the value changes, and since every cache starts at 0, an
	/// initial write of 0 is skipped.
	/// </summary>
	private float m_animatorVariableTurn = 0.0f;
	private float m_animatorVariableTurnDirection = 0.0f;
	private float m_animatorVariableMoveSpeed = 0.0f;
	private float m_animatorVariableMoveSpeedTransition = 0.0f;
	private float m_animatorVariableMoveSpeedMultiplier = 0.0f;
	private float m_animatorVariableMoveDirection = 0.0f;
	private float m_animatorVariableFoot = 0.0f;
	private bool m_animatorVariableAttackMove = false;
	private bool m_hasAnimatorMove = false;
	/// <summary>
	/// Set* methods write the target values. Process damps the current values toward them with
	/// smoothing times of 0.075 s for speed, 0.4 s for direction and 0.2 s for turn, using the
	/// matching velocity fields.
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
	/// Counts ActionBlock actions in progress; it is incremented on OnBegin and decremented on
	/// OnComplete, and any nonzero value means blocking.
	/// </summary>
	private int m_isBlocking = 0;
	/// <summary>
	/// The result of the last relax roll persists between checks and is shared by ProcessIdle and
	/// ProcessMove.
	/// </summary>
	private float nextRelaxCheck = 0.0f;
	private bool isRelaxing = false;
	/// <summary>
	/// A static scratch list shared by all instances; ConditionalSetStep fills it and clears it
	/// within a single call.
	/// </summary>
	private static List<Step> m_stepIndices = new List<Step>();


	public bool IsStepping
	{
		get { return m_currentState == State.Step; }
	}

	public State CurrentState
	{
		get { return m_currentState; }
	}

	private AnimatorProxy Animator
	{
		get { return m_controller.Animator; }
	}

	private float OuterRadius
	{
		// For a coward with an AIData.OuterRadius of 3, this returns 3 + 8 = 11.
		get { return m_controller.AIData.OuterRadius + (m_isCoward ? COWARD_DISTANCE : 0.0f); }
	}

	private float RangedRadius
	{
		get { return m_controller.AIData.RangedRadius + (m_isCoward ? COWARD_DISTANCE : 0.0f); }
	}
	

	/// <summary>
	/// Creates the reusable path and fixes the step directions before any other lifecycle method
	/// reads them.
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
	/// Caches the actor's components and subscribes to every ActionBlock in AllActions so that
	/// m_isBlocking tracks them. Begin relies on m_navMeshAgent being set here.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		Actor actor = Actor;
		m_controller = actor.GetComponent<AIController>();
		m_navMeshAgent = actor.GetComponent<NavMeshAgent>();
		m_targetable = actor.GetComponent<Targetable>();

		foreach(ActionBlock block in UnityEx.FindComponents<ActionBlock>(actor.AllActions))
		{
			block.OnBegin += OnActionBlockBegin;
			block.OnComplete += OnActionBlockComplete;
		}
	}

	protected override void OnDestroy()
	{
		Actor actor = Actor;
		// The actor and each block are checked with Unity's boolean test because they may already
		// be destroyed during teardown.
		if(actor)
		{
			foreach(ActionBlock block in UnityEx.FindComponents<ActionBlock>(actor.AllActions))
			{
				if(block)
				{
					block.OnBegin -= OnActionBlockBegin;
					block.OnComplete -= OnActionBlockComplete;
				}
			}
		}
		
		base.OnDestroy();
	}

	/// <summary>
	/// Turns off the agent's rotation, because this class rotates the transform itself. If an
	/// AnimatorMove is found, OnDeltaMove is hooked and m_hasAnimatorMove keeps the agent stopped
	/// while root motion moves the actor. It then registers the exit callbacks and enters Idle with
	/// a fresh taunt timer.
	/// </summary>
	public override bool Begin()
	{
		if(!base.Begin())
		{
			return false;
		}

		m_navMeshAgent.updateRotation = false;
		m_hasAnimatorMove = false;
		AnimatorProxy animator = Animator;
		if(animator.Animator != null)
		{
			AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
			if(animatorMove != null)
			{
				animatorMove.OnMove += OnDeltaMove;
				m_hasAnimatorMove = true;
			}
		}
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

		SetIdle(true);

		return true;
	}

	public override bool Process()
	{
		if(!base.Process())
		{
			return false;
		}

		// Sanity!
		Targetable target = m_controller.Target;
		// object.ReferenceEquals tests only for a real null reference, not for Unity's
		// destroyed-object equality. The action also completes when a non-passive controller can
		// no longer attack its target.
		if(object.ReferenceEquals(target, null) || (!m_controller.Passive && !m_controller.CanAttackTarget))
		{
			Complete();
			return false;
		}

		float distanceToTarget = m_targetable.Distance(target);
		AIManager aiManager = AIManager.Instance;
		AITarget aiTarget = target.AITarget;
		bool combatantInMeleeInner = aiManager.IsCombatantInMeleeInner(aiTarget, m_controller);
		bool combatantLookingToAttack = aiManager.IsCombatantLookingToAttack(aiTarget, m_controller);
		bool combatantCanAttack = aiManager.CanCombatantAttack(aiTarget, m_controller, false);

		m_processCache = new ProcessCache
		{
			MoveSpeed = m_controller.CalculateMoveSpeed(),
			DistanceToTarget = distanceToTarget,
			IsCombatantInMeleeInner = combatantInMeleeInner,
			IsCombatantLookingToAttack = combatantLookingToAttack,
			CanCombatantAttack = combatantCanAttack
		};

		AnimatorProxy animator = Animator;
		bool isAttackingMoving = false;

		// Passes the computed speed relative to the base speed: a computed speed of 6 with a base
		// of 5 gives 1.2.
		SetAnimatorVariableMoveSpeedMultiplier(animator, m_processCache.MoveSpeed / m_controller.MoveSpeed.BaseValue);

		// isAttackingMoving is raised in the Idle, IdleToMove, Move, MoveTurn, MovePivot,
		// MoveToIdle and FleeToIdle states.
		switch(m_currentState)
		{
			case State.Idle:
				ProcessIdle();
				isAttackingMoving = true;
				break;

			case State.IdleTurn:
				ProcessIdleTurn();
				break;

			case State.IdleToMove:
				ProcessIdleToMove();
				isAttackingMoving = true;
				break;

			case State.IdleToFlee:
				ProcessIdleToFlee();
				break;

			case State.Move:
				ProcessMove();
				isAttackingMoving = true;
				break;

			case State.MoveTurn:
				ProcessMoveTurn();
				isAttackingMoving = true;
				break;

			case State.MovePivot:
				ProcessMovePivot();
				isAttackingMoving = true;
				break;

			case State.MoveToIdle:
				ProcessMoveToIdle();
				isAttackingMoving = true;
				break;

			case State.Flee:
				ProcessFlee();
				break;

			case State.FleeTurn:
				ProcessFleeTurn();
				break;

			case State.FleePivot:
				ProcessFleePivot();
				break;

			case State.FleeToIdle:
				ProcessFleeToIdle();
				isAttackingMoving = true;
				break;
			
			case State.Step:
				ProcessStep();
				break;
			
			case State.Taunt:
				ProcessTaunt();
				break;

			default:
				throw new System.NotSupportedException();
		}

		// AttackMove is true only in those states, in melee mode, and when the combatant is both
		// looking to attack and allowed to.
		SetAnimatorVariableAttackMove(animator, isAttackingMoving && (m_controller.Mode == AIMode.Melee) && m_processCache.IsCombatantLookingToAttack && m_processCache.CanCombatantAttack);
		m_currentMoveSpeed = Mathf.SmoothDamp(m_currentMoveSpeed, m_targetMoveSpeed, ref m_currentMoveSpeedVelocity, 0.075f);
		m_currentMoveDirection = MathUtils.SignedSmoothDamp(m_currentMoveDirection, m_targetMoveDirection, ref m_currentMoveDirectionVelocity, 0.4f);
		m_currentTurn = MathUtils.SignedSmoothDamp(m_currentTurn, m_targetTurn, ref m_currentTurnVelocity, 0.2f);

		// Snaps the damped speed to zero once it falls below 0.001, so the animator does not
		// receive a long tail of tiny values.
		if(m_currentMoveSpeed < 0.001f)
		{
			m_currentMoveSpeed = 0.0f;
		}

		SetAnimatorVariableMoveSpeed(animator, m_currentMoveSpeed);
		// MoveSpeedTransition mirrors the MoveSpeed value just cached by the line above.
		SetAnimatorVariableMoveSpeedTransition(animator, m_animatorVariableMoveSpeed);
		SetAnimatorVariableMoveDirection(animator, m_currentMoveDirection);
		SetAnimatorVariableTurn(animator, m_currentTurn);

		return true;
	}

	/// <summary>
	/// Stops the agent where it stands and restores avoidance. It unhooks root motion, clears the
	/// exit callbacks and resets pending triggers so none fire after the action ends. Process calls
	/// it as well when the target is lost.
	/// </summary>
	public override void Complete()
	{
		m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
		m_navMeshAgent.SetDestination(ActorTransform.position);
		m_navMeshAgent.isStopped = true;

		AnimatorProxy animator = Animator;
		if(animator != null)
		{
			if(animator.Animator != null)
			{
				AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
				if(animatorMove != null)
				{
					animatorMove.OnMove -= OnDeltaMove;
				}
			}

			SetAnimatorVariableMoveSpeedTransition(animator, m_animatorVariableMoveSpeed);
			SetAnimatorVariableAttackMove(animator, false);
			animator.SetStateExitedDelegate("Taunt", null);
			animator.SetStateExitedDelegate(m_stepInfoLeft.Animation, null);
			animator.SetStateExitedDelegate(m_stepInfoRight.Animation, null);
			animator.SetStateExitedDelegate(m_stepInfoForward.Animation, null);
			animator.SetStateExitedDelegate(m_stepInfoBackward.Animation, null);
			animator.SetStateExitedDelegate("Move_To_Idle", null);
			animator.SetStateExitedDelegate("MoveAttack_To_Idle", null);
			animator.SetStateExitedDelegate("Idle_To_Move", null);
			animator.SetStateExitedDelegate("Idle_To_MoveAttack", null);
			animator.SetStateExitedDelegate("TurnShuffle", null);
			
			if(m_canTaunt)
			{
				animator.ResetTrigger("Taunt");
			}

			if(!string.IsNullOrEmpty(m_stepInfoBackward.Animation))
			{
				animator.ResetTrigger(m_stepInfoBackward.Animation);
			}

			if(!string.IsNullOrEmpty(m_stepInfoForward.Animation))
			{
				animator.ResetTrigger(m_stepInfoForward.Animation);
			}

			if(!string.IsNullOrEmpty(m_stepInfoLeft.Animation))
			{
				animator.ResetTrigger(m_stepInfoLeft.Animation);
			}

			if(!string.IsNullOrEmpty(m_stepInfoRight.Animation))
			{
				animator.ResetTrigger(m_stepInfoRight.Animation);
			}
			
			animator.ResetTrigger("MoveTurn");
			animator.ResetTrigger("TurnShuffle");
		}

		base.Complete();
	}


	/// <summary>
	/// These are the three states that play TurnShuffle; OnDeltaMove applies root rotation and
	/// skips path clamping while in them.
	/// </summary>
	private static bool TriggersShuffle(State a_state)
	{
		return a_state == State.IdleTurn || a_state == State.MovePivot || a_state == State.FleePivot;
	}

	/// <summary>
	/// TurnDirection is 1 for a positive angle and -1 otherwise, so an angle of 0 counts as a left
	/// turn. TurnAngleBlend selects the large-turn variant.
	/// </summary>
	private void InitShuffle(float a_angle, bool a_is180 = false)
	{
		AnimatorProxy animator = Animator;
		SetAnimatorVariableTurnDirection(animator, (a_angle > 0.0f) ? 1.0f : -1.0f);
		animator.SetFloat(TurnAngleBlendId, a_is180 ? 1.0f : 0.0f);
		animator.Trigger("TurnShuffle");
	}


	/// <summary>
	/// Stops the agent, schedules the next sidestep, and zeros speed and turn at once. Passing
	/// false keeps the running taunt timer, which is used after steps and shuffles.
	/// </summary>
	private void SetIdle(bool a_resetTauntTime)
	{
		m_currentState = State.Idle;
		m_stateTime = Time.time;


		m_navMeshAgent.isStopped = true;
		m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
		m_nextStepTime = Time.time + Random.Range(m_stepInterval.x, m_stepInterval.y);
		m_lastSpeed = 0.0f;
		m_speedVelocity = 0.0f;

		// Speed and turn snap instantly here, instead of being damped, so the idle pose starts
		// with no leftover motion.
		AnimatorProxy animator = Animator;
		SetMoveSpeed(0.0f, true);
		SetTurn(0.0f, true);

		if(a_resetTauntTime)
		{
			m_nextTauntTime = Time.time + Random.Range(m_tauntInterval.x, m_tauntInterval.y);
		}
	}

	private void SetIdleTurn(float a_angle, bool a_is180)
	{
		m_currentState = State.IdleTurn;
		m_stateTime = Time.time;
		InitShuffle(a_angle, a_is180);
	}

	/// <summary>
	/// The agent resumes only when there is no root motion; otherwise it stays stopped and
	/// OnDeltaMove moves the transform. Control then goes straight to Move.
	/// </summary>
	private void SetIdleToMove()
	{
		if(!m_hasAnimatorMove)
		{
			m_navMeshAgent.isStopped = false;
		}
		SetMove();
	}

	private void SetIdleToFlee()
	{
		if(!m_hasAnimatorMove)
		{
			m_navMeshAgent.isStopped = false;
		}
		SetFlee();
	}

	/// <summary>
	/// Picks a fresh stop fraction and clears MoveTurn, so the next ProcessMoveInternal measures
	/// the direction from scratch.
	/// </summary>
	private void SetMove()
	{
		m_currentState = State.Move;
		m_stateTime = Time.time;
		m_stateFraction = Random.value;
		m_moveTurn = MoveTurn.Create();
	}

	/// <summary>
	/// Fires the MoveTurn animation; ProcessMoveTurn then runs the speed curve and returns to Move
	/// when it ends.
	/// </summary>
	private void SetMoveTurn()
	{
		m_currentState = State.MoveTurn;
		m_stateTime = Time.time;
		m_moveTurn = MoveTurn.Create();
		AnimatorProxy animator = Animator;
		animator.Trigger("MoveTurn");
	}

	private void SetMovePivot(float a_angle, bool a_is180)
	{
		m_currentState = State.MovePivot;
		m_stateTime = Time.time;
		InitShuffle(a_angle, a_is180);
	}

	/// <summary>
	/// With transitions enabled, this stops the agent, eases the speed target to zero rather than
	/// snapping it, and sets Foot for the stop animation. Without transitions it enters Idle
	/// directly.
	/// </summary>
	private void SetMoveToIdle()
	{
		if(m_useTransitions)
		{
			m_currentState = State.MoveToIdle;
			m_stateTime = Time.time;
			m_moveTurn = MoveTurn.Create();

			m_navMeshAgent.isStopped = true;
			m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;

			AnimatorProxy animator = Animator;
			SetMoveSpeed(0.0f, false);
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
		m_stateFraction = Random.value;
		m_moveTurn = MoveTurn.Create();
	}

	private void SetFleeTurn()
	{
		m_currentState = State.FleeTurn;
		m_stateTime = Time.time;
		m_moveTurn = MoveTurn.Create();
		AnimatorProxy animator = Animator;
		animator.Trigger("MoveTurn");
	}

	private void SetFleePivot(float a_angle, bool a_is180)
	{
		m_currentState = State.FleePivot;
		m_stateTime = Time.time;
		InitShuffle(a_angle, a_is180);
	}

	/// <summary>
	/// Mirrors SetMoveToIdle for fleeing and ends in the same Foot and speed setup.
	/// </summary>
	private void SetFleeToIdle()
	{
		if(m_useTransitions)
		{
			m_currentState = State.FleeToIdle;
			m_stateTime = Time.time;
			m_moveTurn = MoveTurn.Create();

			m_navMeshAgent.isStopped = true;
			m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;

			AnimatorProxy animator = Animator;
			SetMoveSpeed(0.0f, false);
			SetAnimatorVariableFoot(animator, CalculateFoot());
		}
		else
		{
			SetIdle(true);
		}
	}

	/// <summary>
	/// Zeroes speed and turn, then fires the trigger named by the step's Animation; OnStepExit
	/// returns to Idle when that state exits.
	/// </summary>
	private void SetStep(Step a_step)
	{
		m_currentState = State.Step;
		m_stateTime = Time.time;

		AnimatorProxy animator = Animator;
		SetMoveSpeed(0.0f, true);
		SetTurn(0.0f, true);

		var stepInfo = GetStepInfo(a_step);
		animator.Trigger(stepInfo.Animation);
	}

	private void SetTaunt()
	{
		m_currentState = State.Taunt;
		m_stateTime = Time.time;
		// Subtracts one from the team's combatant count to exclude this actor before bucketing
		// allies.
		Animator.SetFloat(AlliesPresentId, CalculateAlliesPresent(AIManager.Instance.GetNumCombatants(m_controller.Targetable.Team) - 1));
		Animator.Trigger("Taunt");
	}


	/// <summary>
	/// Buckets the ally count: 0 or fewer gives 0, 1 or 2 gives 1, and 3 or more gives 2.
	/// </summary>
	private float CalculateAlliesPresent(int a_numAllies)
	{
		if (a_numAllies >= 3)
		{
			return 2;
		}
		if (a_numAllies > 0)
		{
			return 1;
		}
		return 0;
	}


	/// <summary>
	/// While not blocking, or when the controller can move while blocking, this tries move, flee,
	/// step and then taunt in that order, returning after the first that fires. Relaxing suppresses
	/// move, flee and step but not taunt. Otherwise it turns toward the target.
	/// </summary>
	private void ProcessIdle()
	{
		Targetable target = m_controller.Target;

		bool isBlocking = m_isBlocking != 0;
		if(!isBlocking || m_controller.CanMoveWhileBlocking)
		{
			// Relax
			bool isRelaxActive = false;
			if(m_canRelax)
			{
				isRelaxActive = CanRelax();

				// The relax chance is rolled only when relaxing is possible and the check time has
				// passed; the result holds until the next check.
				if(isRelaxActive && nextRelaxCheck < Time.time)
				{
					isRelaxing = Random.Range(0.0f, 1.0f) < m_relaxChance;
					nextRelaxCheck = Time.time + m_relaxCheckInterval.x + Random.Range(0.0f, m_relaxCheckInterval.y);
				}

				isRelaxActive = isRelaxActive && isRelaxing;
			}
			
			if(!isRelaxActive)
			{
				// Step towards positions
				if(ConditionalSetMove())
				{
					return;
				}
				else if(ConditionalSetFlee())
				{
					return;
				}
				else if(ConditionalSetStep())
				{
					return;
				}
			}

			if(ConditionalSetTaunt())
			{
				return;
			}
		}

		// Face the Target
		Transform actorTransform = ActorTransform;

		Vector3 desiredDir = target.transform.position - actorTransform.position;
		desiredDir.y = 0.0f;
		desiredDir.Normalize();
		// Normalize leaves a zero vector when the actor stands on the target, and a zero deltaTime
		// (paused) also skips turning.
		if(desiredDir.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			Vector3 currentDir = actorTransform.forward;
			// QuickAngle's result is treated as unsigned, and the sign comes from the side of the
			// actor's right vector: a target on the left makes it negative.
			float angle = MathUtils.QuickAngle(currentDir, desiredDir);
			if(angle > 1.0f)
			{
				if(Vector3.Dot(actorTransform.right, desiredDir) < 0.0f)
				{
					angle = -angle;
				}

				// The turn blend is the angle divided by m_turnAngle and clamped: -30 degrees with
				// 45 gives about -0.67.
				SetTurn(Mathf.Clamp(angle / m_turnAngle, -1.0f, 1.0f), false);

				if(Mathf.Abs(angle) > m_turnAngle)
				{
					SetIdleTurn(angle, angle > 90.0f);
					return;
				}
			}
			else
			{
				SetTurn(0.0f, false);
			}
		}
	}

	/// <summary>
	/// Relaxing is allowed only when the combatant is neither looking to attack nor in the inner
	/// melee ring, and the target is within RelaxRadius.
	/// </summary>
	private bool CanRelax()
	{
		return !m_processCache.IsCombatantLookingToAttack &&
		       !m_processCache.IsCombatantInMeleeInner &&
		       m_processCache.DistanceToTarget < m_controller.AIData.RelaxRadius;
	}

	/// <summary>
	/// This is the timeout for shuffle states. It returns true once m_idleTurnFrameMax / 30 seconds
	/// have passed; OnTurnShuffleExit can end the shuffle earlier.
	/// </summary>
	private bool ProcessShuffleState()
	{
		SetTurn(0.0f, false);

		float frameDuration = m_idleTurnFrameMax / 30.0f;
		float percent = Mathf.Clamp01((Time.time - m_stateTime) / frameDuration);
		if(percent == 1.0f)
		{
			return true;
		}

		return false;
	}

	private void ProcessIdleTurn()
	{
		if(ProcessShuffleState())
		{
			SetIdle(false);
		}
	}

	private void ProcessIdleToMove()
	{
		SetTurn(0.0f, false);
		UpdateFacing(m_rotationRate);
	}

	private void ProcessIdleToFlee()
	{
		SetTurn(0.0f, false);
		UpdateFacing(m_rotationRate);
	}

	/// <summary>
	/// Stop conditions come first. Then a relax roll can turn movement into MoveToIdle, and
	/// otherwise the actor steers at full multiplier with pivot checks allowed.
	/// </summary>
	private void ProcessMove()
	{
		if(ConditionalSetIdle())
		{
			return;
		}

		bool isRelaxActive = false;
		if(m_canRelax)
		{
			isRelaxActive = CanRelax();

			if(isRelaxActive && nextRelaxCheck < Time.time)
			{
				isRelaxing = Random.Range(0.0f, 1.0f) < m_relaxChance;
				nextRelaxCheck = Time.time + m_relaxCheckInterval.x + Random.Range(0.0f, m_relaxCheckInterval.y);
			}

			isRelaxActive = isRelaxActive && isRelaxing;

			if(isRelaxActive)
			{
				SetMoveToIdle();
				return;
			}
		}

		SetTurn(0.0f, false);
		ProcessMoveInternal(1.0f, true);
	}

	private void ProcessMovePivot()
	{
		if(ProcessShuffleState())
		{
			SetMove();
		}
	}

	/// <summary>
	/// Speed ramps along m_moveTurnCurve over the turn, and a_allowUpdate is false so no new pivot
	/// or turn can start mid-turn. When the time runs out, control returns to Move.
	/// </summary>
	private void ProcessMoveTurn()
	{
		float frameDuration = m_moveTurnFrames / 30.0f;
		float percent = Mathf.Clamp01((Time.time - m_stateTime) / frameDuration);
		float speedMultiplier = Mathf.Clamp01(m_moveTurnCurve.Evaluate(percent));
		ProcessMoveInternal(speedMultiplier, false);
		if(percent == 1.0f)
		{
			SetMove();
		}
	}

	/// <summary>
	/// Chooses the speed and obstacle avoidance, computes and sets the path, then checks for a
	/// reversal. A reversal can start a pivot or a turn and zero the agent speed. Otherwise it
	/// rotates the actor and sets the animator speed and direction targets.
	/// </summary>
	private void ProcessMoveInternal(float a_speedMultiplier, bool a_allowUpdate)
	{
		ObstacleAvoidanceType avoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
		float maxSpeed = m_moveInSpeed;
		Targetable target = m_controller.Target;
		Transform destinationTransform = target.transform;
		// An explicit controller Destination overrides the target and disables obstacle avoidance.
		if(!object.ReferenceEquals(m_controller.Destination, null))
		{
			destinationTransform = m_controller.Destination;
			maxSpeed = m_moveToDestinationSpeed;
			avoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		}
		else if(m_processCache.IsCombatantLookingToAttack)
		{
			maxSpeed = m_moveToAttackSpeed;
			avoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		}
		else if (m_processCache.DistanceToTarget < OuterRadius)
		{
			maxSpeed = m_approachSpeed;
		}

		Vector3 destinationPosition = destinationTransform.position;

		// In the turn states the speed snaps to maxSpeed; only in Move is it smoothed. A deltaTime
		// below 0.001 is replaced by 0.02 so SmoothDamp always gets a usable step.
		m_lastSpeed = m_currentState != State.Move ? maxSpeed : Mathf.SmoothDamp(m_lastSpeed, maxSpeed, ref m_speedVelocity, m_moveSmoothTime, Mathf.Infinity, Time.deltaTime >= 0.001f ? Time.deltaTime : 0.02f);
		float speed = m_processCache.MoveSpeed * m_lastSpeed;

		m_navMeshAgent.CalculatePath(destinationPosition, m_navMeshPath);
		m_navMeshAgent.speed = speed * a_speedMultiplier;
		m_navMeshAgent.obstacleAvoidanceType = avoidanceType;

		// When chasing the target, the path end is pulled back toward the second-to-last corner by
		// up to the combined radii. With radii 0.5 and 0.5 and a last segment of 3, the new end is
		// 1 unit from the target.
		if(object.ReferenceEquals(m_controller.Destination, null))
		{
			int numPoints = m_navMeshPath.GetCornersNonAlloc(m_navMeshPathCorners);
			if(numPoints >= 2)
			{
				Vector3 lastOffset = m_navMeshPathCorners[numPoints - 2] - m_navMeshPathCorners[numPoints - 1];
				Vector3 lastOffsetNormalized = lastOffset.normalized;
				Vector3 newDestination = destinationPosition + lastOffsetNormalized * Mathf.Min(lastOffset.magnitude, target.Radius + m_targetable.Radius);
				m_navMeshAgent.CalculatePath(newDestination, m_navMeshPath);
			}
		}

		m_navMeshAgent.SetPath(m_navMeshPath);

		Transform myTransform = ActorTransform;
		Vector3 myPosition = myTransform.position;
		Vector3 steeringTarget = m_navMeshAgent.steeringTarget;
		Vector3 desiredVelocity = steeringTarget - myPosition;
		Vector3 desiredDir = desiredVelocity;
		desiredDir.y = 0.0f;
		desiredDir.Normalize();
		Vector3 lastDesiredVelocity = m_lastSteeringTarget - myPosition;
		Vector3 lastDesiredDir = lastDesiredVelocity;
		lastDesiredDir.y = 0.0f;
		lastDesiredDir.Normalize();
		// On the first tick after entering the state, m_lastSteeringTarget may still be zero or
		// stale, so this comparison is made against that old value.
		bool shouldTurn = Vector3.Dot(desiredDir, lastDesiredDir) < 0.0f;

		float angle;

		if(a_allowUpdate && m_canShuffleOnMove)
		{
			if(shouldTurn)
			{
				angle = MathUtils.QuickAngle(myTransform.forward, desiredDir);
				if(Mathf.Abs(angle) > m_turnAngle)
				{
					if(Vector3.Dot(myTransform.right, desiredDir) < 0.0f)
					{
						angle = -angle;
					}

					// Zeroing the agent speed holds the actor in place while the shuffle animation
					// plays.
					SetMovePivot(angle, (Mathf.Abs(angle) > m_halfTurnAngleThreshold));
					m_navMeshAgent.speed = 0.0f;
					return;
				}
			}
		}

		if(a_allowUpdate && m_faceDestinations)
		{
			if(shouldTurn)
			{
				SetMoveTurn();
				m_navMeshAgent.speed = 0.0f;
				return;
			}
		}

		// This is stored only when no turn began, so after a pivot the old steering target is
		// compared again on resume.
		m_lastSteeringTarget = steeringTarget;

		Vector3 faceDir = desiredDir;
		if(faceDir.sqrMagnitude == 0.0f)
		{
			faceDir = destinationPosition - myPosition;
			faceDir.y = 0.0f;
			faceDir.Normalize();
		}

		if(faceDir.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			// During a MoveTurn with m_faceDestinations set, MoveTurn.Update performs the
			// rotation. Otherwise the actor rotates at m_rotationRate, and any step under 1 degree
			// is skipped: 180 degrees per second at 60 fps gives 3 degrees per frame.
			if(a_speedMultiplier < 1.0f && m_faceDestinations)
			{
				m_moveTurn.Update(myTransform, faceDir, a_speedMultiplier);
			}
			else
			{
				Vector3 currentDir = myTransform.forward;
				Vector3 nextDir = Vector3.RotateTowards(currentDir, faceDir, m_rotationRate * Time.deltaTime * Mathf.Deg2Rad, 0.0f).normalized;
				float angle2 = MathUtils.QuickAngle(currentDir, nextDir);
				if(angle2 > 1.0f)
				{
					myTransform.rotation = Quaternion.LookRotation(nextDir);
				}
			}
		}

		// Set speed
		AnimatorProxy animator = m_controller.Animator;
		// Move sends the speed fraction m_lastSpeed itself; flee instead divides the real speed by
		// the base speed.
		float animationSpeed = m_lastSpeed;
		SetMoveSpeed(animationSpeed, false);

		// Set move direction
		if(!m_moveTurn.HasTarget)
		{
			float animationAngle = MathUtils.SignedAngle(myTransform.forward, desiredDir) / 180.0f;
			SetMoveDirection(animationAngle);
		}
		else
		{
			SetMoveDirection(m_moveTurn.AnimationAngle);
		}
	}

	private void ProcessMoveToIdle()
	{
		SetTurn(0.0f, false);
		UpdateFacing(m_rotationRate);

		// This is a fallback timeout of (m_idleTurnFrameMax + 30) / 30 seconds; OnMoveToIdleExit
		// returns to Idle when the animation exits.
		float frameDuration = (m_idleTurnFrameMax + 30.0f) / 30.0f;
		float percent = Mathf.Clamp01((Time.time - m_stateTime) / frameDuration);
		if(percent == 1.0f)
		{
			SetIdle(true);
		}
	}

	/// <summary>
	/// Fleeing gives way to Move when there is a destination, when the combatant may attack from
	/// beyond OuterRadius, or, in the melee branch, when it is looking to attack and at least
	/// TargetRadius + 1 away.
	/// </summary>
	private void ProcessFlee()
	{
		if(ConditionalSetIdle())
		{
			return;
		}

		if(!object.ReferenceEquals(m_controller.Destination, null))
		{
			SetMove();
			return;
		}

		float distanceToTarget = m_processCache.DistanceToTarget;
		if(m_processCache.CanCombatantAttack && distanceToTarget >= OuterRadius)
		{
			SetMove();
			return;
		}
		if(m_controller.Mode == AIMode.Melee && !m_isCoward || (m_processCache.IsCombatantLookingToAttack && m_approachWhenAttacker))
		{
			if(m_processCache.IsCombatantLookingToAttack && distanceToTarget >= m_controller.AIData.TargetRadius + 1.0f)
			{
				SetMove();
				return;
			}
		}

		SetTurn(0.0f, false);
		ProcessFleeInternal(1.0f, true);
	}

	private void ProcessFleePivot()
	{
		if(ProcessShuffleState())
		{
			SetFlee();
		}
	}

	private void ProcessFleeTurn()
	{
		float frameDuration = m_moveTurnFrames / 30.0f;
		float percent = Mathf.Clamp01((Time.time - m_stateTime) / frameDuration);
		float speedMultiplier = Mathf.Clamp01(m_moveTurnCurve.Evaluate(percent));
		ProcessFleeInternal(speedMultiplier, false);
		if(percent == 1.0f)
		{
			SetFlee();
		}
	}

	/// <summary>
	/// Works like ProcessMoveInternal, but the destination comes from the timed
	/// UpdateFleeDestination, the path end is not adjusted, and the animator speed is relative to
	/// the base speed.
	/// </summary>
	private void ProcessFleeInternal(float a_speedMultiplier, bool a_allowUpdate)
	{
		if(a_allowUpdate && Time.time >= m_nextFleeUpdate)
		{
			UpdateFleeDestination();
		}

		m_lastSpeed = m_currentState != State.Flee ? m_fleeSpeed : Mathf.SmoothDamp(m_lastSpeed, m_fleeSpeed, ref m_speedVelocity, m_moveSmoothTime, Mathf.Infinity, Time.deltaTime >= 0.001f ? Time.deltaTime : 0.02f);
		float speed = m_processCache.MoveSpeed * m_lastSpeed;

		m_navMeshAgent.CalculatePath(m_fleeDestination, m_navMeshPath);

		m_navMeshAgent.SetPath(m_navMeshPath);
		m_navMeshAgent.speed = speed * a_speedMultiplier;

		Transform myTransform = ActorTransform;
		Vector3 myPosition = myTransform.position;
		Vector3 steeringTarget = m_navMeshAgent.steeringTarget;
		Vector3 desiredVelocity = steeringTarget - myPosition;
		Vector3 desiredDir = desiredVelocity;
		desiredDir.y = 0.0f;
		desiredDir.Normalize();
		Vector3 lastDesiredVelocity = m_lastSteeringTarget - myPosition;
		Vector3 lastDesiredDir = lastDesiredVelocity;
		lastDesiredDir.y = 0.0f;
		lastDesiredDir.Normalize();
		bool shouldTurn = Vector3.Dot(desiredDir, lastDesiredDir) < 0.0f;

		float angle;

		if(a_allowUpdate && m_canShuffleOnFlee)
		{
			if(shouldTurn)
			{
				angle = MathUtils.QuickAngle(myTransform.forward, desiredDir);
				if(Mathf.Abs(angle) > m_turnAngle)
				{
					if(Vector3.Dot(myTransform.right, desiredDir) < 0.0f)
					{
						angle = -angle;
					}

					SetFleePivot(angle, (Mathf.Abs(angle) > m_halfTurnAngleThreshold));
					m_navMeshAgent.speed = 0.0f;
					return;
				}
			}
		}

		if(a_allowUpdate && m_faceDestinations)
		{
			if(shouldTurn)
			{
				SetFleeTurn();
				m_navMeshAgent.speed = 0.0f;
				return;
			}
		}

		m_lastSteeringTarget = steeringTarget;

		Vector3 faceDir = desiredDir;
		// Unless m_faceDestinations is set, the actor keeps facing the target while backing away
		// from it.
		if(!m_faceDestinations || faceDir.sqrMagnitude == 0.0f)
		{
			Targetable target = m_controller.Target;
			faceDir = target.transform.position - myPosition;
			faceDir.y = 0.0f;
			faceDir.Normalize();
		}

		if(faceDir.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			if(a_speedMultiplier < 1.0f && m_faceDestinations)
			{
				m_moveTurn.Update(myTransform, faceDir, a_speedMultiplier);
			}
			else
			{
				Vector3 currentDir = myTransform.forward;
				Vector3 nextDir = Vector3.RotateTowards(currentDir, faceDir, m_rotationRate * Time.deltaTime * Mathf.Deg2Rad, 0.0f).normalized;
				float angle2 = MathUtils.QuickAngle(currentDir, nextDir);
				if(angle2 > 1.0f)
				{
					myTransform.rotation = Quaternion.LookRotation(nextDir);
				}
			}
		}

		// Set speed
		AnimatorProxy animator = m_controller.Animator;
		// For example, a MoveSpeed of 5 times m_fleeSpeed 0.4 gives 2, and dividing by a base of 5
		// sends 0.4; a turn multiplier does not affect this value.
		float animationSpeed = speed / m_controller.MoveSpeed.BaseValue;
		SetMoveSpeed(animationSpeed, false);

		// Set move direction
		if(!m_moveTurn.HasTarget)
		{
			float animationAngle = MathUtils.SignedAngle(myTransform.forward, desiredDir) / 180.0f;
			SetMoveDirection(animationAngle);
		}
		else
		{
			SetMoveDirection(m_moveTurn.AnimationAngle);
		}
	}

	private void ProcessFleeToIdle()
	{
		SetTurn(0.0f, false);
		UpdateFacing(m_rotationRate);
	}

	private void ProcessStep()
	{
		SetTurn(0.0f, false);
		UpdateFacing(m_rotationRate);
	}

	/// <summary>
	/// Rotates toward the target on the horizontal plane at a_rotationRate degrees per second,
	/// ignoring steps under 1 degree.
	/// </summary>
	private void UpdateFacing(float a_rotationRate)
	{
		// Face the Target
		Targetable target = m_controller.Target;
		Transform myTransform = ActorTransform;

		Vector3 desiredDir = target.transform.position - myTransform.position;
		desiredDir.y = 0.0f;
		desiredDir.Normalize();
		if(desiredDir.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			Vector3 currentDir = myTransform.forward;
			Vector3 nextDir = Vector3.RotateTowards(currentDir, desiredDir, a_rotationRate * Time.deltaTime * Mathf.Deg2Rad, 0.0f).normalized;
			float angle = MathUtils.QuickAngle(currentDir, nextDir);
			if(angle > 1.0f)
			{
				myTransform.rotation = Quaternion.LookRotation(nextDir);
			}
		}
	}

	private void ProcessTaunt()
	{
		SetTurn(0.0f, false);
		UpdateFacing(m_rotationRateIdle);
	}

	/// <summary>
	/// Called only from ProcessMove and ProcessFlee, and returns true after starting MoveToIdle or
	/// Idle. Blocking stops the actor first, and a Destination never stops it here. Without polite
	/// combat the actor stops within the combined radii plus 1.
	/// </summary>
	private bool ConditionalSetIdle()
	{
		Targetable target = m_controller.Target;
		bool isBlocking = m_isBlocking != 0;
		
		if(isBlocking && !m_controller.CanMoveWhileBlocking)
		{
			SetMoveToIdle();
			return true;
		}

		if(!object.ReferenceEquals(m_controller.Destination, null))
		{
			return false;
		}
		
		float distanceToTarget = m_processCache.DistanceToTarget;

		if(!m_controller.PoliteCombat)
		{
			if(distanceToTarget > target.Radius + m_targetable.Radius + 1.0f)
			{
				return false;
			}

			SetMoveToIdle();
			return true;
		}

		// This is the melee branch, also taken by non-cowards and by attackers when
		// m_approachWhenAttacker applies.
		if(m_controller.Mode == AIMode.Melee && !m_isCoward || (m_processCache.IsCombatantLookingToAttack && m_approachWhenAttacker))
		{
			if(m_processCache.CanCombatantAttack && distanceToTarget >= OuterRadius)
			{
				return false;
			}
			if(m_processCache.IsCombatantLookingToAttack && distanceToTarget > target.Radius + m_targetable.Radius + 0.5f)
			{
				return false;
			}

			if(m_currentState == State.Move)
			{
				// The stop distance lies between the inner and outer radius: an inner radius of 2,
				// an outer of 4 and a fraction of 0.25 give 2.5.
				if(distanceToTarget <= Mathf.Lerp(m_controller.AIData.InnerRadius, OuterRadius, m_stateFraction))
				{
					SetMoveToIdle();
					return true;
				}
			}
			else
			{
				// In Flee the actor stops once it is at least InnerRadius away.
				if(distanceToTarget >= m_controller.AIData.InnerRadius || distanceToTarget >= OuterRadius)
				{
					SetMoveToIdle();
					return true;
				}
			}
		}
		else
		{
			if (m_currentState == State.Move)
			{
				// In ranged Move the stop distance is lerped between OuterRadius + 1 and
				// RangedRadius - 1 using m_stateFraction.
				if(distanceToTarget <= Mathf.Lerp(OuterRadius + 1.0f, RangedRadius - 1.0f, m_stateFraction))
				{
					SetMoveToIdle();
					return true;
				}
			}
			else
			{
				if(m_processCache.CanCombatantAttack && distanceToTarget > target.Radius + m_targetable.Radius)
				{
					return false;
				}
				if(distanceToTarget >= OuterRadius + 1.0f)
				{
					SetMoveToIdle();
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Returns true after starting movement. A Destination always moves. In the melee branch the
	/// actor moves when it is outside the combined radii, or beyond OuterRadius, or looking to
	/// attack and allowed to from TargetRadius or more. In the ranged branch it moves only beyond
	/// RangedRadius.
	/// </summary>
	private bool ConditionalSetMove()
	{
		Targetable target = m_controller.Target;

		if(!object.ReferenceEquals(m_controller.Destination, null))
		{
			SetIdleToMove();
			return true;
		}

		float distanceToTarget = m_processCache.DistanceToTarget;
		if(m_controller.Mode == AIMode.Melee && !m_isCoward || (m_processCache.IsCombatantLookingToAttack && m_approachWhenAttacker))
		{
			if(!m_controller.PoliteCombat)
			{
				if (distanceToTarget > target.Radius + m_targetable.Radius + 1.0f)
				{
					SetIdleToMove();
					return true;
				}

				return false;
			}

			if(m_processCache.CanCombatantAttack && distanceToTarget > target.Radius + m_targetable.Radius)
			{
				SetIdleToMove();
				return true;
			}

			if(distanceToTarget > OuterRadius)
			{
				SetIdleToMove();
				return true;
			}

			if (m_processCache.CanCombatantAttack && m_processCache.IsCombatantLookingToAttack && distanceToTarget >= m_controller.AIData.TargetRadius)
			{
				SetIdleToMove();
				return true;
			}
		}
		else
		{
			if(distanceToTarget > RangedRadius)
			{
				SetIdleToMove();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Without polite combat the actor never flees. Melee actors flee inside TargetRadius, and
	/// ranged or coward actors flee inside OuterRadius.
	/// </summary>
	private bool ConditionalSetFlee()
	{
		if(!m_controller.PoliteCombat)
		{
			return false;
		}

		float distanceToTarget = m_processCache.DistanceToTarget;
		if(m_controller.Mode == AIMode.Melee && !m_isCoward || (m_processCache.IsCombatantLookingToAttack && m_approachWhenAttacker))
		{
			if(distanceToTarget < m_controller.AIData.TargetRadius)
			{
				SetIdleToFlee();
				return true;
			}
		}
		else
		{
			if(distanceToTarget < OuterRadius)
			{
				SetIdleToFlee();
				return true;
			}
		}

		return false;
	}

	private bool ConditionalSetStep()
	{
		if (!m_controller.PoliteCombat || !m_canStep)
		{
			return false;
		}

		Transform actorTransform = ActorTransform;
		Targetable target = m_controller.Target;
		float distanceToTarget = m_processCache.DistanceToTarget;

		// A step back is wanted when a melee actor overlaps the target's combined radius; a step
		// away is wanted once the step timer has passed.
		bool wantsToStepBack = (m_controller.Mode == AIMode.Melee && distanceToTarget < target.Radius + m_targetable.Radius);
		bool wantsToStepAway = UnityEngine.Time.time >= m_nextStepTime;

		if ((wantsToStepBack == false) && (wantsToStepAway == false))
		{
			return false;
		}

		Step steps = Step.All;

		Vector3 myPosition = actorTransform.position;
		Vector3 forward = actorTransform.forward;
		Vector3 right = actorTransform.right;

		// Each neighbour within twice the radius plus 1 closes at most one direction. Sides are
		// tested before front and back, so a diagonal neighbour at dotRight 0.7 removes only
		// Right.
		var nearbyTargets = m_targetable.EnumerateWithinRadius((m_targetable.Radius * 2.0f) + 1, TeamType.All);

		for (int targetIndex = 0; targetIndex < nearbyTargets.size; targetIndex++)
		{
			Targetable nearbyTargetable = nearbyTargets[targetIndex];
			Vector3 direction = (nearbyTargetable.transform.position - myPosition);
			direction.y = 0.0f;
			direction.Normalize();
			float dotRight = Vector3.Dot(direction, right);
			float dotFwd = Vector3.Dot(direction, forward);
			if (dotRight < -0.5f)
			{
				steps &= ~Step.Left;
			}
			else if (dotRight > 0.5f)
			{
				steps &= ~Step.Right;
			}
			else if (dotFwd > 0.5f)
			{
				steps &= ~Step.Forward;
			}
			else if (dotFwd < -0.5f)
			{
				steps &= ~Step.Backward;
			}
		}

		// This is the preferred distance band for the mode. Forward is removed when the actor is
		// more than 0.5 inside the band's minimum, and Backward when it is more than 0.5 beyond
		// the maximum.
		var distanceRange = new Vector2(m_controller.AIData.InnerRadius, OuterRadius);
		if (m_controller.Mode == AIMode.Ranged)
		{
			distanceRange = new Vector2(OuterRadius, RangedRadius);
		}

		if (distanceToTarget < distanceRange.x - 0.5f)
		{
			if ((steps & Step.Forward) != 0)
			{
				steps &= ~Step.Forward;
			}
		}
		if (distanceToTarget > distanceRange.y + 0.5f)
		{
			if ((steps & Step.Backward) != 0)
			{
				steps &= ~Step.Backward;
			}
		}

		// Each remaining direction is checked with a NavMesh raycast to the step's end point.
		if((steps & Step.Left) != 0 && !CanStep(Step.Left))
		{
			steps &= ~Step.Left;
		}
		if((steps & Step.Right) != 0 && !CanStep(Step.Right))
		{
			steps &= ~Step.Right;
		}
		if((steps & Step.Forward) != 0 && !CanStep(Step.Forward))
		{
			steps &= ~Step.Forward;
		}
		if((steps & Step.Backward) != 0 && !CanStep(Step.Backward))
		{
			steps &= ~Step.Backward;
		}

		// A step back takes priority; otherwise one of the remaining directions is picked at
		// random with equal odds.
		if(wantsToStepBack && (steps & Step.Backward) != 0)
		{
			SetStep(Step.Backward);
			return true;
		}
		if(wantsToStepAway && steps != Step.None)
		{
			if((steps & Step.Left) != 0)
			{
				m_stepIndices.Add(Step.Left);
			}
			if((steps & Step.Right) != 0)
			{
				m_stepIndices.Add(Step.Right);
			}
			if((steps & Step.Forward) != 0)
			{
				m_stepIndices.Add(Step.Forward);
			}
			if((steps & Step.Backward) != 0)
			{
				m_stepIndices.Add(Step.Backward);
			}

			int randomIndex = Random.Range(0, m_stepIndices.Count);
			SetStep(m_stepIndices[randomIndex]);
			m_stepIndices.Clear();
			return true;
		}

		return false;
	}

	private bool ConditionalSetTaunt()
	{
		if(m_canTaunt)
		{
			if(Time.time >= m_nextTauntTime || CheckTauntConditions())
			{
				SetTaunt();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Moves the agent by the change in curve distance since the last call: a linear curve with a
	/// Distance of 1, going from progress 0.2 to 0.5, moves 0.3 along the rotated direction. It
	/// does nothing when root motion is active.
	/// </summary>
	private void MoveToProgress(float a_progress, StepInfo a_stepInfo)
	{
		if(m_hasAnimatorMove)
		{
			return;
		}

		float distance = Mathf.Clamp01(a_stepInfo.Curve.Evaluate(a_progress)) * a_stepInfo.Distance;
		float deltaDistance = distance - m_lastDistance;
		if(deltaDistance != 0.0f)
		{
			Vector3 move = ActorTransform.rotation * a_stepInfo.Direction * deltaDistance;
			m_navMeshAgent.Move(move);
		}
		m_lastDistance = distance;
	}

	/// <summary>
	/// Raycasts along the NavMesh to a point 0.1 units further from the target, and returns false
	/// if an edge is hit.
	/// </summary>
	private bool CanFlee()
	{
		Transform myTransform = ActorTransform;
		Targetable target = m_controller.Target;
		Vector3 dir = myTransform.position - target.transform.position;
		dir = dir.normalized;
		NavMeshHit navMeshHit;
		bool hit = m_navMeshAgent.Raycast(myTransform.position + dir * 0.1f, out navMeshHit);
		if(hit)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns false when the NavMesh raycast to the step's end point hits an edge.
	/// </summary>
	private bool CanStep(Step a_step)
	{
		Transform transform = ActorTransform;
		StepInfo stepInfo = GetStepInfo(a_step);
		Vector3 stepDir = transform.rotation * stepInfo.Direction;
		NavMeshHit navMeshHit;
		bool hit = m_navMeshAgent.Raycast(transform.position + stepDir * stepInfo.Distance, out navMeshHit);
		if(hit)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Only the four single directions are accepted; None, All or any combination throws.
	/// </summary>
	private StepInfo GetStepInfo(Step a_step)
	{
		switch(a_step)
		{
			case Step.Left:
				return m_stepInfoLeft;
			case Step.Right:
				return m_stepInfoRight;
			case Step.Forward:
				return m_stepInfoForward;
			case Step.Backward:
				return m_stepInfoBackward;
		}
		throw new System.NotSupportedException();
	}

	/// <summary>
	/// Searches for NavMesh points in a ring around the target: TargetRadius to OuterRadius for
	/// melee, or further out for ranged and cowards, retrying a nearer ring if none are found. It
	/// picks the point closest to the actor, and if no points exist the actor's own position is
	/// used.
	/// </summary>
	private void UpdateFleeDestination()
	{
		Targetable target = m_controller.Target;
		Vector2 navSearchRange = new Vector2(m_controller.AIData.TargetRadius, OuterRadius);
		if (m_controller.Mode == AIMode.Ranged || m_isCoward)
		{
			navSearchRange = new Vector2(m_controller.AIData.OuterRadius + 1.0f, RangedRadius + 2.0f);
		}
		List<Vector3> navPoints = Level.Instance.GetNavPointsInRange(target.transform.position, navSearchRange);
		if(navPoints.Count == 0)
		{
			if (m_controller.Mode == AIMode.Ranged || m_isCoward)
			{
				navSearchRange = new Vector2(m_controller.AIData.TargetRadius + 1.0f, OuterRadius + 5.0f);
				navPoints = Level.Instance.GetNavPointsInRange(target.transform.position, navSearchRange);
			}
		}

		Transform actorTransform = ActorTransform;
		Vector3 actorPosition = actorTransform.position;
		m_fleeDestination = actorPosition;
		float closestDistance = float.MaxValue;
		for(int pointIndex = 0; pointIndex < navPoints.Count; ++pointIndex)
		{
			Vector3 pointPosition = navPoints[pointIndex];
			Vector3 offset = pointPosition - actorPosition;
			float distanceSquared = offset.sqrMagnitude;
			if(distanceSquared < closestDistance)
			{
				m_fleeDestination = pointPosition;
				closestDistance = distanceSquared;
			}
		}

		m_nextFleeUpdate = Time.time + Random.Range(m_fleeUpdateDelay * 0.9f, m_fleeUpdateDelay * 1.1f);
	}

	/// <summary>
	/// Returns 0 when the left foot is further forward along the actor's facing, and 1 otherwise,
	/// including on a tie.
	/// </summary>
	private float CalculateFoot()
	{
		Transform leftFoot = m_controller.Model.FindAttachNode(m_footLeft);
		Transform rightFoot = m_controller.Model.FindAttachNode(m_footRight);
		Transform myTransform = ActorTransform;
		Vector3 myPosition = myTransform.position;
		Vector3 fwd = myTransform.forward;
		float leftDot = Vector3.Dot(fwd, leftFoot.position - myPosition);
		float rightDot = Vector3.Dot(fwd, rightFoot.position - myPosition);
		if(leftDot > rightDot)
		{
			return 0.0f;
		}
		else
		{
			return 1.0f;
		}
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
	/// Returns to Idle only if layer 0 has reached the Idle state, reading the next state when the
	/// animator is in a transition.
	/// </summary>
	private void OnIdleToMoveExit(AnimatorStateInfo? a_stateInfo)
	{
		if(a_stateInfo.HasValue)
		{
			Animator animator = Animator.Animator;
			AnimatorStateInfo stateInfo = animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0);
			if(stateInfo.IsName("Idle"))
			{
				SetIdle(true);
			}
		}
	}

	/// <summary>
	/// Ends the shuffle in whichever state began it; if the state has already changed, for example
	/// through the timeout, it does nothing.
	/// </summary>
	private void OnTurnShuffleExit(AnimatorStateInfo? a_stateInfo)
	{
		switch(m_currentState)
		{
			case State.IdleTurn:
				SetIdle(false);
				break;
			case State.MovePivot:
				SetMove();
				break;
			case State.FleePivot:
				SetFlee();
				break;
		}
	}


	/// <summary>
	/// A non-instant call changes only the target, which Process then damps toward.
	/// </summary>
	private void SetTurn(float a_turn, bool a_instant = false)
	{
		m_targetTurn = a_turn;
		if(a_instant)
		{
			m_currentTurn = m_targetTurn;
			SetAnimatorVariableTurn(Animator, m_currentTurn);
		}
	}

	/// <summary>
	/// Each SetAnimatorVariable* method writes to the animator only when the value differs from its
	/// cache.
	/// </summary>
	private void SetAnimatorVariableTurn(AnimatorProxy a_animator, float a_value)
	{
		if(m_animatorVariableTurn != a_value)
		{
			m_animatorVariableTurn = a_value;
			a_animator.SetFloat(TurnId, a_value);
		}
	}

	private void SetAnimatorVariableTurnDirection(AnimatorProxy a_animator, float a_value)
	{
		if(m_animatorVariableTurnDirection != a_value)
		{
			m_animatorVariableTurnDirection = a_value;
			a_animator.SetFloat(TurnDirectionId, a_value);
		}
	}

	private void SetMoveSpeed(float a_moveSpeed, bool a_instant = false)
	{
		m_targetMoveSpeed = a_moveSpeed;
		if(a_instant)
		{
			m_currentMoveSpeed = m_targetMoveSpeed;
			SetAnimatorVariableMoveSpeed(Animator, m_currentMoveSpeed);
		}
	}

	private void SetAnimatorVariableMoveSpeed(AnimatorProxy a_animator, float a_value)
	{
		if(m_animatorVariableMoveSpeed != a_value)
		{
			m_animatorVariableMoveSpeed = a_value;
			a_animator.SetFloat(MoveSpeedId, a_value);
		}
	}

	private void SetAnimatorVariableMoveSpeedTransition(AnimatorProxy a_animator, float a_value)
	{
		if(m_animatorVariableMoveSpeedTransition != a_value)
		{
			m_animatorVariableMoveSpeedTransition = a_value;
			a_animator.SetFloat(MoveSpeedTransitionId, a_value);
		}
	}

	private void SetAnimatorVariableMoveSpeedMultiplier(AnimatorProxy a_animator, float a_value)
	{
		if(m_animatorVariableMoveSpeedMultiplier != a_value)
		{
			m_animatorVariableMoveSpeedMultiplier = a_value;
			a_animator.SetFloat(MoveSpeedMultiplierId, a_value);
		}
	}

	private void SetMoveDirection(float a_moveDirection, bool a_instant = false)
	{
		m_targetMoveDirection = a_moveDirection;
		if(a_instant)
		{
			m_currentMoveDirection = m_targetMoveDirection;
			SetAnimatorVariableMoveDirection(Animator, m_currentMoveDirection);
		}
	}

	private void SetAnimatorVariableMoveDirection(AnimatorProxy a_animator, float a_value)
	{
		if(m_animatorVariableMoveDirection != a_value)
		{
			m_animatorVariableMoveDirection = a_value;
			a_animator.SetFloat(MoveDirectionId, a_value);
		}
	}

	private void SetAnimatorVariableFoot(AnimatorProxy a_animator, float a_value)
	{
		if(m_animatorVariableFoot != a_value)
		{
			m_animatorVariableFoot = a_value;
			a_animator.SetFloat(FootId, a_value);
		}
	}

	private void SetAnimatorVariableAttackMove(AnimatorProxy a_animator, bool a_value)
	{
		if(m_animatorVariableAttackMove != a_value)
		{
			m_animatorVariableAttackMove = a_value;
			a_animator.SetBool(AttackMoveId, a_value);
		}
	}


	/// <summary>
	/// Applies root-motion deltas. Outside idle, step, taunt and shuffle states, a move longer than
	/// the distance to the next path corner is cut to that distance: a delta of 0.5 toward a corner
	/// 0.3 away moves 0.3. Root rotation is applied only when m_faceDestinations is off or during a
	/// shuffle.
	/// </summary>
	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		Transform actorTransform = ActorTransform;

		float distanceSquared = a_deltaPosition.sqrMagnitude;
		if(distanceSquared > Mathf.Epsilon)
		{
			// Corner 0 is the path start, so corner 1 is the next point the actor is heading for.
			if(m_currentState != State.Idle &&
			   m_currentState != State.Step &&
			   m_currentState != State.Taunt &&
			   !TriggersShuffle(m_currentState))
			{
				Vector3 position = actorTransform.position;

				int numPoints = m_navMeshPath.GetCornersNonAlloc(m_navMeshPathCorners);
				if(numPoints > 1)
				{
					Vector3 nextPosition = m_navMeshPathCorners[1];
					Vector3 difference = nextPosition - position;
					float nextDistanceSqr = difference.sqrMagnitude;
					if(distanceSquared > nextDistanceSqr)
					{
						a_deltaPosition = difference.normalized * Mathf.Sqrt(nextDistanceSqr);
					}
				}
			}

			if(m_faceDestinations && !TriggersShuffle(m_currentState))
			{
				actorTransform.position += a_deltaPosition;
			}
			else
			{
				Vector3 position = actorTransform.position;
				Quaternion rotation = actorTransform.rotation;
				actorTransform.SetPositionAndRotation(position + a_deltaPosition, rotation * a_deltaRotation);
			}
		}
		else
		{
			// With no positional delta, only rotation is applied, and under the same condition as
			// above.
			if(!m_faceDestinations || TriggersShuffle(m_currentState))
			{
				actorTransform.rotation *= a_deltaRotation;
			}
		}
	}

	/// <summary>
	/// Every OnBegin must pair with an OnComplete; otherwise the counter stays nonzero and the
	/// actor keeps treating itself as blocking.
	/// </summary>
	private void OnActionBlockBegin(Fentera.Action a_action)
	{
		++m_isBlocking;
	}

	private void OnActionBlockComplete(Fentera.Action a_action)
	{
		--m_isBlocking;
	}

	/// <summary>
	/// With no condition assigned, taunting depends only on the timer.
	/// </summary>
	private bool CheckTauntConditions()
	{
		if(m_tauntCondition != null)
		{
			return m_tauntCondition.Check();
		}

		return false;
	}
}
