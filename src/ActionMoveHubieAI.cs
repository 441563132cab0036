/*
 * Runs an AI action that moves the actor between nav points picked around its target and, on a
 * random timer, stops to face the target and taunt, while the animator's root motion is held to
 * the nav mesh path. Begin hooks the root-motion event and two animator state-exit callbacks,
 * Process runs each update and dispatches on a four-value state, and Complete unhooks them. Flee
 * steers along a nav mesh path and switches to FleeTurn when the steering direction reverses;
 * FleeTurn turns over a fixed time and returns to Flee. When the taunt timer expires Flee becomes
 * FleeToTaunt, and the exit callbacks then move it to Taunt and back to Flee. State code only sets
 * a target speed and direction, which Process smooths and writes to the animator.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionMoveHubieAI : Fentera.Action {
	#region Static Members
	/// <summary>
	/// Animator parameter hashes are computed once so the SetFloat calls below skip string hashing
	/// every frame.
	/// </summary>
	private static int MoveSpeedId = UnityEngine.Animator.StringToHash("MoveSpeed");
	private static int MoveSpeedMultiplierId = UnityEngine.Animator.StringToHash("MoveSpeedMultiplier");
	private static int MoveDirectionId = UnityEngine.Animator.StringToHash("MoveDirection");
	private static int FootId = UnityEngine.Animator.StringToHash("Foot");

	/// <summary>
	/// Factor that m_lastSpeed eases toward in Flee and is set to directly in other states; it
	/// scales the cached move speed.
	/// </summary>
	private static float FleeSpeed = 1f;
	#endregion

	#region Types
	/// <summary>
	/// Turn used while FleeTurn's curve multiplier is below 1. Create returns a default value with
	/// HasTarget false, so each state change starts a fresh turn.
	/// </summary>
	private struct MoveTurn {
		private float m_animationAngle;
		private float m_sign;
		private bool m_hasTarget;

		public float AnimationAngle { get { return m_animationAngle; } }
		public bool HasTarget { get { return m_hasTarget; } }

		public static MoveTurn Create() {
			return new MoveTurn();
		}

		/// <summary>
		/// The first call after Create fixes AnimationAngle as the signed angle divided by 180,
		/// giving -1..1, and stores its sign; later calls reuse both, so the animation direction
		/// stays fixed for the whole turn.
		/// </summary>
		public void Update(Transform a_transform, Vector3 a_direction, float a_progress) {
			Vector3 forward = a_transform.forward;
			Vector3 direction = a_direction;
			float angle = MathUtils.SignedAngle(forward, direction);
			if(m_hasTarget == false) {
				m_animationAngle = angle / 180f;
				m_sign = Mathf.Sign(m_animationAngle);
				m_hasTarget = true;
			}

			// Once the remaining angle is past 90 degrees on the side opposite the first sign, it
			// is remapped to carry that first sign, so the turn keeps going the way it started.
			// Example: first sign negative, angle 120 gives -180 + 120 = -60.
			if(Mathf.Abs(angle) > 90f && Mathf.Sign(angle) != m_sign) {
				if(m_sign > 0f) {
					angle = 180f - angle;
				} else {
					angle = -180f + angle;
				}
			}

			// a_progress is not cumulative: each call rotates by that fraction of the remaining
			// angle, so with progress 0 nothing turns but the target is still recorded.
			a_transform.Rotate(0f, angle * a_progress, 0f);
		}
	}

	/// <summary>
	/// Filled once at the top of each Process call so the state functions reuse these values
	/// instead of querying the controller and AIManager again.
	/// </summary>
	private struct ProcessCache {
		public float MoveSpeed;
		public float DistanceToTarget;
		public bool IsCombatantInMeleeInner;
		public bool IsCombatantLookingToAttack;
		public bool CanCombatantAttack;
	}

	/// <summary>
	/// Each value is a single bit, but m_currentState holds exactly one at a time; Process throws
	/// on any other value.
	/// </summary>
	[System.Flags]
	public enum State {
		Flee = (1 << 0),
		FleeTurn = (1 << 1),
		FleeToTaunt = (1 << 2),
		Taunt = (1 << 3),
	}
	#endregion

	#region Editor Data
	[SerializeField]
	private float m_moveSmoothTime = 0.2f;
	[SerializeField]
	private float m_rotationRate = 180f;
	[SerializeField]
	private float m_rotationRateIdle = 120f;
	[SerializeField]
	private float m_fleeUpdateDelay = 1f;
	[SerializeField]
	private string m_footLeft = "left_foot";
	[SerializeField]
	private string m_footRight = "right_foot";
	[SerializeField]
	private AnimationCurve m_moveTurnCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	[SerializeField]
	private int m_moveTurnFrames = 20;
	[SerializeField]
	private Vector2 m_tauntInterval = new Vector2(8f, 12f);
	#endregion

	#region Member Data
	private AIController m_controller = null;
	private UnityEngine.AI.NavMeshAgent m_navMeshAgent = null;
	private Targetable m_targetable = null;
	private UnityEngine.AI.NavMeshPath m_navMeshPath = null;

	private ProcessCache m_processCache = new ProcessCache();

	private State m_currentState = State.Flee;
	private Vector3 m_fleeDestination = Vector3.zero;
	/// <summary>
	/// Steering target from the last frame that did not start a turn; compared with the new one to
	/// detect a reversal.
	/// </summary>
	private Vector3 m_lastSteeringTarget = Vector3.zero;
	private MoveTurn m_moveTurn = new MoveTurn();
	private float m_stateTime = 0f;
	private float m_nextTauntTime = 0f;
	private float m_nextFleeUpdate = 0f;
	private float m_lastSpeed = 0f;
	private float m_speedVelocity = 0f;

	/// <summary>
	/// Last values sent to the animator, so SetFloat runs only on change. They start at 0, so a
	/// first value of 0 is not sent.
	/// </summary>
	private float m_animatorVariableMoveSpeed = 0f;
	private float m_animatorVariableMoveSpeedMultiplier = 0f;
	private float m_animatorVariableMoveDirection = 0f;
	private float m_animatorVariableFoot = 0f;

	/// <summary>
	/// State code writes the targets; Process smooths the current values toward them each frame
	/// with their velocities.
	/// </summary>
	private float m_targetMoveDirection = 0f;
	private float m_targetMoveSpeed = 0f;
	private float m_currentMoveDirection = 0f;
	private float m_currentMoveSpeed = 0f;
	private float m_currentMoveDirectionVelocity = 0f;
	private float m_currentMoveSpeedVelocity = 0f;

	/// <summary>
	/// GetCornersNonAlloc writes at most this many corners.
	/// </summary>
	private Vector3[] m_navMeshPathCorners = new Vector3[16];
	#endregion

	#region Interface
	private AnimatorProxy Animator { get { return m_controller.Animator; } }
	private float OuterRadius { get { return m_controller.AIData.OuterRadius; } }
	private float RangedRadius { get { return m_controller.AIData.RangedRadius; } }
	#endregion

	#region MonoBehaviour Functions
	protected override void Awake() {
		base.Awake();
		// Created once and refilled by CalculatePath every flee frame, and read again by
		// OnDeltaMove.
		m_navMeshPath = new UnityEngine.AI.NavMeshPath();
	}

	protected override void Start() {
		base.Start();
		Actor actor = Actor;
		m_controller = actor.GetComponent<AIController>();
		m_navMeshAgent = actor.GetComponent<UnityEngine.AI.NavMeshAgent>();
		m_targetable = actor.GetComponent<Targetable>();
	}
	#endregion

	#region Action Functions
	public override bool Begin() {
		if(base.Begin() == false) {
			return false;
		}

		// The agent only supplies a path and steering target; position comes from root motion in
		// OnDeltaMove.
		m_navMeshAgent.isStopped = true;
		m_navMeshAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		// Rotation is set by this action, so the agent must not turn the transform itself.
		m_navMeshAgent.updateRotation = false;

		AnimatorProxy animator = Animator;
		AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		// Added on every Begin, so Complete has to remove it or a later Begin would add it a
		// second time.
		animatorMove.OnMove += OnDeltaMove;
		animator.SetStateExitedDelegate("Taunt", OnTauntExit);
		animator.SetStateExitedDelegate("Move_To_Idle", OnMoveToIdleExit);

		SetFlee();

		return true;
	}

	public override bool Process() {
		if(base.Process() == false) {
			return false;
		}

		Targetable target = m_controller.Target;
		// Ends the action when there is no target, or when the controller is not passive and
		// cannot attack the target.
		if(object.ReferenceEquals(target, null) || (m_controller.Passive == false && m_controller.CanAttackTarget == false)) {
			Complete();
			return false;
		}

		// Cache values that are calculated in numerous places
		float distanceToTarget = m_targetable.Distance(target);
		AIManager aiManager = AIManager.Instance;
		AITarget aiTarget = target.AITarget;
		bool isCombatantInMeleeInner = aiManager.IsCombatantInMeleeInner(aiTarget, m_controller);
		bool isCombatantLookingToAttack = aiManager.IsCombatantLookingToAttack(aiTarget, m_controller);
		bool isCombatantAttacking = aiManager.CanCombatantAttack(aiTarget, m_controller, false);
		m_processCache = new ProcessCache() {
			MoveSpeed = m_controller.CalculateMoveSpeed(),
			DistanceToTarget = distanceToTarget,
			IsCombatantInMeleeInner = isCombatantInMeleeInner,
			IsCombatantLookingToAttack = isCombatantLookingToAttack,
			CanCombatantAttack = isCombatantAttacking
		};

		AnimatorProxy animator = Animator;
		// Animation plays faster as the computed speed rises above the base: 6 against a base of 4
		// gives 1.5.
		SetAnimatorVariableMoveSpeedMultiplier(animator, m_processCache.MoveSpeed / m_controller.MoveSpeed.BaseValue);

		switch(m_currentState) {
			case State.Flee:
				ProcessFlee();
				break;
			case State.FleeTurn:
				ProcessFleeTurn();
				break;
			case State.FleeToTaunt:
				ProcessFleeToTaunt();
				break;
			case State.Taunt:
				ProcessTaunt();
				break;
			default:
				throw new System.NotSupportedException();
		}

		// Speed follows its target within about 0.075 seconds, direction more slowly over 0.4
		// seconds, which blends FleeTurn's fixed direction back into steering.
		m_currentMoveSpeed = Mathf.SmoothDamp(m_currentMoveSpeed, m_targetMoveSpeed, ref m_currentMoveSpeedVelocity, 0.075f);
		m_currentMoveDirection = MathUtils.SignedSmoothDamp(m_currentMoveDirection, m_targetMoveDirection, ref m_currentMoveDirectionVelocity, 0.4f);

		// Snaps tiny leftovers from SmoothDamp to exactly 0 so the animator sees a full stop.
		if(m_currentMoveSpeed < 0.001f) {
			m_currentMoveSpeed = 0f;
		}

		SetAnimatorVariableMoveSpeed(animator, m_currentMoveSpeed);
		SetAnimatorVariableMoveDirection(animator, m_currentMoveDirection);

		return true;
	}

	public override void Complete() {
		m_navMeshAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		// Clears the path toward the flee point so the agent does not keep it once the action
		// ends.
		m_navMeshAgent.SetDestination(ActorTransform.position);
		m_navMeshAgent.isStopped = true;

		AnimatorProxy animator = Animator;
		AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		animatorMove.OnMove -= OnDeltaMove;
		animator.SetStateExitedDelegate("Taunt", null);
		animator.SetStateExitedDelegate("Move_To_Idle", null);
		// Clears any trigger set but not yet consumed, so it does not fire after this action.
		animator.ResetTrigger("Taunt");
		animator.ResetTrigger("MoveTurn");

		base.Complete();
	}
	#endregion

	#region State Functions
	private void SetFlee() {
		m_currentState = State.Flee;
		m_stateTime = Time.time;
		m_moveTurn = MoveTurn.Create();
		m_lastSpeed = 0f;
		m_speedVelocity = 0f;

		// Random.Range with floats includes both ends, so the default gives 8 to 12 seconds.
		m_nextTauntTime = Time.time + Random.Range(m_tauntInterval.x, m_tauntInterval.y);
	}

	private void SetFleeTurn() {
		m_currentState = State.FleeTurn;
		m_stateTime = Time.time;
		m_moveTurn = MoveTurn.Create();

		AnimatorProxy animator = Animator;
		animator.Trigger("MoveTurn");
	}

	private void SetFleeToTaunt() {
		m_currentState = State.FleeToTaunt;
		m_stateTime = Time.time;
		m_moveTurn = MoveTurn.Create();
		// The agent stops here; the animator then leaves Move_To_Idle, which calls SetTaunt.
		m_navMeshAgent.isStopped = true;
		m_navMeshAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.LowQualityObstacleAvoidance;

		AnimatorProxy animator = Animator;
		SetMoveSpeed(0f);
		// Tells the animator which foot is ahead at the moment of stopping.
		SetAnimatorVariableFoot(animator, CalculateFoot());
	}

	private void SetTaunt() {
		m_currentState = State.Taunt;
		m_stateTime = Time.time;

		AnimatorProxy animator = Animator;
		animator.Trigger("Taunt");
	}

	private void ProcessFlee() {
		if(ConditionalSetTaunt()) {
			return;
		}

		ProcessFleeInternal(1f, true);
	}

	private void ProcessFleeTurn() {
		// Example: 20 frames gives 0.667 s; 0.333 s into the state progress is 0.5, and the
		// default curve returns 0.5.
		float totalTime = (float)m_moveTurnFrames / 30f;
		float progress = Mathf.Clamp01((Time.time - m_stateTime) / totalTime);
		float speedMultiplier = Mathf.Clamp01(m_moveTurnCurve.Evaluate(progress));
		ProcessFleeInternal(speedMultiplier, false);

		// Clamp01 makes progress exactly 1 once the time is used up, so the equality check does
		// end the turn.
		if(progress == 1f) {
			SetFlee();
		}
	}

	private void ProcessFleeInternal(float a_speedMultiplier, bool a_allowUpdate) {
		if(a_allowUpdate && (Time.time >= m_nextFleeUpdate)) {
			UpdateFleeDestination();
		}

		// Only Flee eases in; FleeTurn uses the full factor at once. A near-zero frame time is
		// replaced by 0.02 so SmoothDamp still moves.
		m_lastSpeed = (m_currentState == State.Flee) ? Mathf.SmoothDamp(m_lastSpeed, FleeSpeed, ref m_speedVelocity, m_moveSmoothTime, float.PositiveInfinity, ((Time.deltaTime < 0.001f) ? 0.02f : Time.deltaTime)) : FleeSpeed;
		float moveSpeed = (m_processCache.MoveSpeed * m_lastSpeed);

		// Get steering target
		m_navMeshAgent.CalculatePath(m_fleeDestination, m_navMeshPath);
		m_navMeshAgent.SetPath(m_navMeshPath);
		m_navMeshAgent.speed = moveSpeed * a_speedMultiplier;

		Transform thisTransform = ActorTransform;
		Vector3 position = thisTransform.position;
		Vector3 steeringTarget = m_navMeshAgent.steeringTarget;

		// Attempt to detect if agent has to change direction
		Vector3 toSteeringTarget = steeringTarget - position;
		// Only in Flee: if the new steering target lies more than 90 degrees from the old one, the
		// agent stops and FleeTurn starts, and m_lastSteeringTarget keeps its old value.
		if(a_allowUpdate) {
			Vector3 toSteeringTargetDirection = toSteeringTarget.normalized;
			Vector3 lastToSteeringTarget = m_lastSteeringTarget - position;
			if(Vector3.Dot(toSteeringTargetDirection, lastToSteeringTarget.normalized) < 0f) {
				SetFleeTurn();
				m_navMeshAgent.speed = 0f;
				return;
			}
		}
		m_lastSteeringTarget = steeringTarget;

		// Turn towards movement direction
		Vector3 toSteeringDirection = toSteeringTarget;
		toSteeringDirection.y = 0f;
		toSteeringDirection.Normalize();
		Vector3 desiredForward = toSteeringDirection;
		// Facing the target is the fallback when the actor is already level with its steering
		// target.
		if(desiredForward.sqrMagnitude == 0f) {
			Targetable target = m_controller.Target;
			desiredForward = target.transform.position - position;
			desiredForward.y = 0f;
			desiredForward.Normalize();
		}
		if(desiredForward.sqrMagnitude > 0f && Time.deltaTime > 0f) {
			// Below 1 means FleeTurn is still under way, so MoveTurn rotates; at 1 a fixed rate
			// applies.
			if(a_speedMultiplier < 1f) {
				m_moveTurn.Update(thisTransform, desiredForward, a_speedMultiplier);
			} else {
				const float Deg2Rad = (Mathf.PI * 2f) / 360f;
				Vector3 forward = thisTransform.forward;
				// At 180 degrees per second and 60 frames per second this allows 3 degrees, about
				// 0.052 radians, per frame.
				Vector3 newForward = Vector3.RotateTowards(forward, desiredForward, m_rotationRate * Time.deltaTime * Deg2Rad, 0f).normalized;
				float angle = MathUtils.QuickAngle(forward, newForward);
				if(angle > 1f) {
					thisTransform.rotation = Quaternion.LookRotation(newForward);
				}
			}
		}

		// Movement animation
		AnimatorProxy animator = m_controller.Animator;
		// Scaled by the base speed like the multiplier, so the animator sees 1 at base speed.
		float animationMoveSpeed = (moveSpeed / m_controller.MoveSpeed.BaseValue);
		SetMoveSpeed(animationMoveSpeed);
		// During a turn the direction held from the turn's first frame is used instead of the live
		// angle.
		if(m_moveTurn.HasTarget == false) {
			float moveDirectionAngle = MathUtils.SignedAngle(thisTransform.forward, toSteeringDirection) / 180f;
			SetMoveDirection(moveDirectionAngle);
		} else {
			SetMoveDirection(m_moveTurn.AnimationAngle);
		}
	}

	private void ProcessFleeToTaunt() {
		UpdateFacing(m_rotationRate);
	}

	/// <summary>
	/// Turns the actor on the flat plane toward the target at a_rotationRate degrees per second,
	/// using the same step rule as flee movement.
	/// </summary>
	private void UpdateFacing(float a_rotationRate) {
		Targetable target = m_controller.Target;
		Transform thisTransform = ActorTransform;
		Vector3 desiredForward = target.transform.position - thisTransform.position;
		desiredForward.y = 0f;
		desiredForward.Normalize();
		if(desiredForward.sqrMagnitude > 0f && Time.deltaTime > 0f) {
			const float Deg2Rad = (Mathf.PI * 2f) / 360f;
			Vector3 forward = thisTransform.forward;
			Vector3 newForward = Vector3.RotateTowards(forward, desiredForward, a_rotationRate * Time.deltaTime * Deg2Rad, 0f).normalized;
			float angle = MathUtils.QuickAngle(forward, newForward);
			if(angle > 1f) {
				thisTransform.rotation = Quaternion.LookRotation(newForward);
			}
		}
	}

	private void ProcessTaunt() {
		UpdateFacing(m_rotationRateIdle);
	}

	private bool ConditionalSetTaunt() {
		if(Time.time >= m_nextTauntTime) {
			SetFleeToTaunt();
			return true;
		}
		
		return false;
	}
	#endregion

	#region Private Functions
	private void UpdateFleeDestination() {
		Targetable target = m_controller.Target;
		Vector2 radii = new Vector2(m_controller.AIData.TargetRadius, OuterRadius);
		// Ranged mode asks for points beyond the outer radius, out to the ranged radius plus 2.
		if(m_controller.Mode == AIMode.Ranged) {
			radii = new Vector2(m_controller.AIData.OuterRadius + 1f, RangedRadius + 2f);
		}
		List<Vector3> fleeDestinations = Level.Instance.GetNavPointsInRange(target.transform.position, radii);
		if(fleeDestinations.Count == 0 && m_controller.Mode == AIMode.Ranged) {
			// We've gone into ranged but there are no destinations. Go to melee radius
			radii = new Vector2(m_controller.AIData.TargetRadius + 1f, OuterRadius + 5f);
			fleeDestinations = Level.Instance.GetNavPointsInRange(target.transform.position, radii);
		}

		Transform thisTransform = ActorTransform;
		Vector3 position = thisTransform.position;
		// With no points, the destination stays the actor's own position; otherwise the nearest
		// point by squared distance wins.
		m_fleeDestination = position;
		float closestMagSqr = float.MaxValue;
		for(int i = 0; i < fleeDestinations.Count; ++i) {
			Vector3 destination = fleeDestinations[i];
			Vector3 toDestination = destination - position;
			float toDestinationMagSqr = toDestination.sqrMagnitude;
			if(toDestinationMagSqr < closestMagSqr) {
				m_fleeDestination = destination;
				closestMagSqr = toDestinationMagSqr;
			}
		}

		// The default 1 second gives 0.9 to 1.1 seconds, which spreads updates across frames.
		m_nextFleeUpdate = Time.time + Random.Range(m_fleeUpdateDelay * 0.9f, m_fleeUpdateDelay * 1.1f);
	}

	private float CalculateFoot() {
		Transform leftNode = m_controller.Model.FindAttachNode(m_footLeft);
		Transform rightNode = m_controller.Model.FindAttachNode(m_footRight);
		Transform thisTransform = ActorTransform;
		Vector3 position = thisTransform.position;
		Vector3 forward = thisTransform.forward;
		float leftDot = Vector3.Dot(forward, leftNode.position - position);
		float rightDot = Vector3.Dot(forward, rightNode.position - position);
		// Projects both feet onto the forward axis: 0 when the left foot is further forward, 1
		// otherwise, ties included.
		if(leftDot > rightDot) {
			return 0f;
		}
		return 1f;
	}
	#endregion

	#region Animation Events
	/// <summary>
	/// Called when the animator leaves its Taunt state, ending the taunt and starting a new flee.
	/// </summary>
	private void OnTauntExit(AnimatorStateInfo? a_stateInfo) {
		SetFlee();
	}

	/// <summary>
	/// Called when the animator leaves Move_To_Idle, which follows the stop made in SetFleeToTaunt.
	/// </summary>
	private void OnMoveToIdleExit(AnimatorStateInfo? a_stateInfo) {
		SetTaunt();
	}
	#endregion

	#region Animator Functions
	/// <summary>
	/// Normally only sets the target, leaving Process to smooth it; a_instant writes it through at
	/// once.
	/// </summary>
	private void SetMoveSpeed(float a_moveSpeed, bool a_instant = false) {
		m_targetMoveSpeed = a_moveSpeed;

		if(a_instant) {
			m_currentMoveSpeed = m_targetMoveSpeed;
			SetAnimatorVariableMoveSpeed(Animator, m_currentMoveSpeed);
		}
	}
	
	private void SetAnimatorVariableMoveSpeed(AnimatorProxy a_animator, float a_value) {
		if(m_animatorVariableMoveSpeed != a_value) {
			m_animatorVariableMoveSpeed = a_value;
			a_animator.SetFloat(MoveSpeedId, a_value);
		}
	}
	
	private void SetAnimatorVariableMoveSpeedMultiplier(AnimatorProxy a_animator, float a_value) {
		if(m_animatorVariableMoveSpeedMultiplier != a_value) {
			m_animatorVariableMoveSpeedMultiplier = a_value;
			a_animator.SetFloat(MoveSpeedMultiplierId, a_value);
		}
	}
	
	private void SetMoveDirection(float a_moveDirection, bool a_instant = false) {
		m_targetMoveDirection = a_moveDirection;
		
		if(a_instant) {
			m_currentMoveDirection = m_targetMoveDirection;
			SetAnimatorVariableMoveDirection(Animator, m_currentMoveDirection);
		}
	}
	
	private void SetAnimatorVariableMoveDirection(AnimatorProxy a_animator, float a_value) {
		if(m_animatorVariableMoveDirection != a_value) {
			m_animatorVariableMoveDirection = a_value;
			a_animator.SetFloat(MoveDirectionId, a_value);
		}
	}

	private void SetAnimatorVariableFoot(AnimatorProxy a_animator, float a_value) {
		if(m_animatorVariableFoot != a_value) {
			m_animatorVariableFoot = a_value;
			a_animator.SetFloat(FootId, a_value);
		}
	}
	#endregion

	#region Root Motion
	/// <summary>
	/// Applies the animator's root-motion position and ignores its rotation, since rotation is set
	/// by the flee and facing code.
	/// </summary>
	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation) {
		// Force the deltaposition to the nav mesh path
		Transform thisTransform = ActorTransform;
		float moveDistSqr = a_deltaPosition.sqrMagnitude;
		// Deltas no larger than Mathf.Epsilon are dropped and the position is left untouched.
		if(moveDistSqr > Mathf.Epsilon) {
			Vector3 position = thisTransform.position;
			// During Taunt the delta is applied as is, without the path limit.
			if(m_currentState != State.Taunt) {
				int navMeshPathCornerCount = m_navMeshPath.GetCornersNonAlloc(m_navMeshPathCorners);
				// Corner 0 is the path start, so at least two corners are needed to have a next
				// corner.
				if(navMeshPathCornerCount > 1) {
					// Calculate the distance to the first corner
					Vector3 toNextCorner = m_navMeshPathCorners[1] - position;
					float toNextCornerMagSqr = toNextCorner.sqrMagnitude;
					// We can't move outside of this path!
					if(moveDistSqr > toNextCornerMagSqr) {
						// A step that would pass the next corner is replaced by the vector to that
						// corner, so the actor lands on it and does not cut off the path.
						a_deltaPosition = toNextCorner.normalized * Mathf.Sqrt(toNextCornerMagSqr);
					}
				}
			}
			thisTransform.position = position + a_deltaPosition;
		}
	}
	#endregion
}
