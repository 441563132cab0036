/*
 * Keeps an AI actor hovering near a random living enemy, once it holds no target and every enemy
 * that has an AIController is prone. While near that enemy the actor idles facing it, turns in
 * place, side-steps or back-steps, taunts, or moves back into a distance band. Begin picks the
 * enemy and hooks the root-motion and taunt-exit callbacks. Each Process call refreshes the enemy
 * and a per-frame distance cache, then runs one state handler. Set* methods switch state, stamp
 * the time and fire animator triggers, and Process* methods rotate the actor and choose
 * transitions. Complete unhooks the callbacks and clears pending triggers.
 */
using Fentera;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// As an IActionCondition, Check decides whether the action may run and CheckCost reports a fixed
/// cost of 10.
/// </summary>
public class ActionMoveTauntAI : Fentera.Action, IActionCondition
{
	#region MonoBehaviour
	protected override void Awake()
	{
		base.Awake();
		// Created once and reused by every path query and by OnDeltaMove, so no path is allocated
		// per frame.
		m_navMeshPath = new NavMeshPath();

		// These assignments run after serialization, so steps always use the local axes, whatever
		// the inspector holds for Direction.
		m_stepInfoLeft.Direction = Vector3.left;
		m_stepInfoRight.Direction = Vector3.right;
		m_stepInfoForward.Direction = Vector3.forward;
		m_stepInfoBackward.Direction = Vector3.back;
	}

	protected override void Start()
	{
		base.Start();

		// Begin, Process and Complete all rely on these cached components, so Begin must not run
		// before Start.
		m_controller = Actor.GetComponent<AIController>();
		m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
		m_targetable = Actor.GetComponent<Targetable>();
		// Supplies the TargetRadius, OuterRadius and RangedRadius bounds used by
		// ConditionalSetStep.
		m_aiData = AIManager.Instance.NormalAIData;
	}
	#endregion

	#region Action
	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}

		// Begin fails when no alive, unhidden enemy exists, so Process never starts without a
		// prone target.
		BetterList<Targetable> enemies = m_targetable.EnumerateAllAliveUnHidden(m_targetable.GetEnemyTeams());
		if (enemies.size == 0)
		{
			return false;
		}

		// Until SetMove runs UpdateFleeDestination, the flee point is the spot where the action
		// began.
		m_fleePosition = this.ActorTransform.position;

		// The integer overload of Random.Range excludes its maximum, so every index from 0 to
		// size-1 can be picked.
		m_proneTarget = enemies[UnityEngine.Random.Range(0, enemies.size)];

		// Rotation is set by hand in the Process methods, so the agent must not also turn the
		// actor.
		m_navMeshAgent.updateRotation = false;

		AnimatorProxy animator = this.Animator;
		AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		if (animatorMove != null)
		{
			// Root motion now moves the actor through OnDeltaMove; Complete removes this handler.
			animatorMove.OnMove += OnDeltaMove;
		}
		// When the Taunt animator state exits, OnTauntExit puts the action back in Idle with fresh
		// timers.
		animator.SetStateExitedDelegate("Taunt", OnTauntExit);

		animator.SetBool(AttackMoveId, false);

		// Passing true schedules both the first step and the first taunt.
		SetIdle(true);

		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}

		// If the target died or was destroyed, another random enemy is chosen; with none left the
		// action completes and Process returns false.
		if (m_proneTarget == null || m_proneTarget.Destroyable.IsDead)
		{
			BetterList<Targetable> enemies = m_targetable.EnumerateAllAliveUnHidden(m_targetable.GetEnemyTeams());
			if (enemies.size == 0)
			{
				Complete();
				return false;
			}

			m_proneTarget = enemies[UnityEngine.Random.Range(0, enemies.size)];
		}

		float distanceToTarget = m_targetable.Distance(m_proneTarget);
		// Computed once per frame so every transition check in this frame reads the same distance.
		m_processCache = new ProcessCache
		{
			DistanceToTarget = distanceToTarget
		};

		switch (m_currentState)
		{
			case State.Idle:
				{
					ProcessIdle();
				}
				break;
			case State.IdleTurn:
				{
					ProcessIdleTurn();
				}
				break;
			case State.Move:
				{
					ProcessMove();
				}
				break;
			case State.MoveTurn:
				{
					ProcessMoveTurn();
				}
				break;
			case State.Step:
				{
					ProcessStep();
				}
				break;
			case State.Taunt:
				{
					ProcessTaunt();
				}
				break;
			default:
				{
					// Every assignment to m_currentState uses a single flag, so a combined value
					// would reach this throw.
					throw new NotSupportedException();
				}
		}

		return true;
	}

	public override void Complete()
	{
		m_proneTarget = null;
		// Halts the agent so it does not keep following the last path after the action ends.
		m_navMeshAgent.isStopped = true;

		AnimatorProxy animator = this.Animator;
		if (animator != null)
		{
			AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
			if (animatorMove != null)
			{
				animatorMove.OnMove -= OnDeltaMove;
			}
			animator.SetStateExitedDelegate("Taunt", null);

			// Clearing the triggers stops one set during this action from firing in whatever runs
			// next.
			animator.ResetTrigger("Taunt");

			animator.ResetTrigger(m_stepInfoBackward.Animation);
			animator.ResetTrigger(m_stepInfoForward.Animation);
			animator.ResetTrigger(m_stepInfoLeft.Animation);
			animator.ResetTrigger(m_stepInfoRight.Animation);

			animator.ResetTrigger("MoveTurn");

			animator.ResetTrigger("TurnShuffle");
			animator.ResetTrigger("TurnShuffleEnd");
		}

		base.Complete();
	}
	#endregion

	#region Controls
	/// <summary>
	/// Callers returning from a turn or a step pass false, so the taunt countdown keeps running and
	/// the Turn parameter keeps its value. The step timer is rescheduled on every call. With the
	/// default intervals the next step comes 3 to 4 s later and, when reset, the next taunt 8 to 12
	/// s later.
	/// </summary>
	private void SetIdle(bool a_resetTauntTime)
	{
		m_currentState = State.Idle;
		m_stateTime = Time.time;

		m_navMeshAgent.isStopped = true;
		m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;

		m_nextStepTime = Time.time + UnityEngine.Random.Range(m_stepInterval.x, m_stepInterval.y);
		if (a_resetTauntTime)
		{
			m_nextTauntTime = Time.time + UnityEngine.Random.Range(m_tauntInterval.x, m_tauntInterval.y);
		}

		AnimatorProxy animator = this.Animator;
		animator.Trigger("TurnShuffleEnd");
		SetAnimatorVariableMoveSpeed(animator, 0.0f);
		if (a_resetTauntTime)
		{
			SetAnimatorVariableTurn(animator, 0.0f);
		}
	}

	private void SetIdleTurn(float a_angle)
	{
		m_currentState = State.IdleTurn;
		m_stateTime = Time.time;
		// Stores the signed start angle; ProcessIdleTurn compares its sign with each frame's turn
		// step.
		m_turn = a_angle;
		AnimatorProxy animator = this.Animator;
		animator.Trigger("TurnShuffle");
	}

	private void SetIdleToMove()
	{
		Animator.Trigger("TurnShuffleEnd");
		SetMove();
	}

	/// <summary>
	/// The flee destination is chosen only on entering Move, not every frame.
	/// </summary>
	private void SetMove()
	{
		Animator.Trigger("TurnShuffleEnd");

		m_currentState = State.Move;
		m_stateTime = Time.time;
		UpdateFleeDestination();
	}

	private void SetMoveTurn()
	{
		m_currentState = State.MoveTurn;
		m_stateTime = Time.time;
		// Snapshot of the facing at the start of the turn, and m_toRotation is cleared so
		// ProcessMoveInternal captures the new facing on its next call.
		m_fromRotation = ActorTransform.rotation;
		m_toRotation = null;
		AnimatorProxy animator = Animator;
		animator.Trigger("MoveTurn");
	}

	private void SetMoveToIdle()
	{
		SetIdle(true);
	}

	private void SetStep(ActionMoveAI.Step a_step)
	{
		m_currentState = State.Step;
		m_stateTime = Time.time;
		AnimatorProxy animator = this.Animator;
		// Speed and turn are zeroed before the step trigger, and m_stepTime starts the clock that
		// ProcessStep uses to end the step.
		SetAnimatorVariableMoveSpeed(animator, 0.0f);
		SetAnimatorVariableTurn(animator, 0.0f);

		m_stepInfo = GetStepInfo(a_step);
		animator.Trigger(m_stepInfo.Animation);
		m_stepTime = Time.time;
	}

	private void SetTaunt()
	{
		m_currentState = State.Taunt;
		m_stateTime = Time.time;
		Animator.Trigger("Taunt");
	}

	/// <summary>
	/// Checks in priority order: leave the band, step, taunt, then face the enemy. A positive dot
	/// with the right axis keeps the angle positive, otherwise it is negated. An enemy 30 degrees
	/// to the left gives -30 and starts an IdleTurn. Between 1 and 10 degrees no turn starts.
	/// </summary>
	private void ProcessIdle()
	{
		if (ConditionalSetMove())
		{
			return;
		}

		if (ConditionalSetStep())
		{
			return;
		}

		if (ConditionalSetTaunt())
		{
			return;
		}

		Transform xform = this.ActorTransform;

		Vector3 toEnemy = m_proneTarget.transform.position - xform.position;
		toEnemy.y = 0.0f;
		// Normalizing a zero vector leaves it zero, so the sqrMagnitude test skips a target
		// straight above or below; the deltaTime test skips paused frames.
		toEnemy.Normalize();
		if (toEnemy.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			Vector3 direction = xform.forward;

			float angle = MathUtils.QuickAngle(direction, toEnemy);
			if (angle > 1.0f)
			{
				float dot = Vector3.Dot(xform.right, toEnemy);
				if (dot < 0.0f)
				{
					angle = -angle;
				}

				if (Mathf.Abs(angle) > 10.0f)
				{
					SetIdleTurn(angle);
					return;
				}
			}

			SetAnimatorVariableTurn(Animator, 0.0f);
		}
	}

	private void ProcessIdleTurn()
	{
		if (ConditionalSetMove())
		{
			return;
		}

		if (ConditionalSetStep())
		{
			return;
		}

		if (ConditionalSetTaunt())
		{
			return;
		}

		Transform xform = this.ActorTransform;

		Vector3 toEnemy = m_proneTarget.transform.position - xform.position;
		toEnemy.y = 0.0f;
		toEnemy.Normalize();
		if (toEnemy.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			Vector3 forward = xform.forward;

			// RotateTowards takes radians, so degrees per second are converted. At 120 degrees per
			// second and 60 frames per second the actor turns at most 2 degrees per frame.
			Vector3 gotoward = Vector3.RotateTowards(forward, toEnemy, m_rotationRateIdle * Time.deltaTime * Mathf.Deg2Rad, 0.0f);
			Vector3 direction = gotoward.normalized;
			float dd = MathUtils.QuickAngle(forward, direction);
			float angle = MathUtils.QuickAngle(forward, toEnemy);
			// A step of 1 degree or less means the actor is facing the enemy, so the turn ends.
			if (dd > 1.0f)
			{
				xform.rotation = Quaternion.LookRotation(direction);
			}
			else
			{
				SetIdle(false);
				return;
			}

			float dot = Vector3.Dot(xform.right, direction);
			if (dot < 0.0f)
			{
				dd = -dd;
				angle = -angle;
			}

			// dd is the step taken this frame, capped at m_rotationRateIdle * deltaTime. At 120
			// degrees per second it exceeds 10 only when a frame lasts longer than about 0.083 s,
			// so a sign mismatch usually ends in SetIdle(false).
			if (Mathf.Sign(dd) != Mathf.Sign(m_turn))
			{
				if (Mathf.Abs(dd) > 10.0f)
				{
					SetIdleTurn(dd);
					return;
				}
				else
				{
					SetIdle(false);
					return;
				}
			}
		}
	}

	private void ProcessMove()
	{
		// Moving stops as soon as the distance is back inside the band.
		if (ConditionalSetIdle())
		{
			return;
		}

		ProcessMoveInternal(true);
	}

	private void ProcessMoveTurn()
	{
		// Frames are counted at 30 per second, so the default 20 frames give 0.667 s.
		// ProcessMoveInternal(false) keeps moving without starting another turn until t reaches 1.
		float turnRate = m_moveTurnFrames / 30.0f;
		float t = Mathf.Clamp01((Time.time - m_stateTime) / turnRate);

		ProcessMoveInternal(false);

		if (t == 1.0f)
		{
			SetMove();
		}
	}

	private void ProcessMoveInternal(bool a_allowUpdate)
	{
		// Beyond 2.5 units the actor heads for the target; otherwise it heads for the flee point.
		bool isOutOfRange = (m_processCache.DistanceToTarget > 2.5f);
		ObstacleAvoidanceType type = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		Vector3 destination = isOutOfRange ? m_proneTarget.transform.position : m_fleePosition;
		float speed = m_controller.CalculateMoveSpeed();

		m_navMeshAgent.CalculatePath(destination, m_navMeshPath);

		m_navMeshAgent.speed = speed;
		m_navMeshAgent.obstacleAvoidanceType = type;

		// The corner buffer holds 16 entries, and the count is at most that size.
		int count = m_navMeshPath.GetCornersNonAlloc(m_navMeshPathCorners);
		if (count >= 2)
		{
			// final points from the last corner back toward the one before it. The destination is
			// pulled back by the smaller of that segment's length and the two radii summed. With
			// radii of 0.5 each and a 3-unit segment it moves 1 unit, and the path is recomputed
			// to the new point.
			Vector3 final = m_navMeshPathCorners[count - 2] - m_navMeshPathCorners[count - 1];
			Vector3 path = final.normalized;
			destination = destination + (path * Mathf.Min(final.magnitude, m_proneTarget.Radius + m_targetable.Radius));
			m_navMeshAgent.CalculatePath(destination, m_navMeshPath);
		}

		m_navMeshAgent.SetPath(m_navMeshPath);

		Transform xform = this.ActorTransform;
		Vector3 pos = xform.position;
		Vector3 steeringTarget = m_navMeshAgent.steeringTarget;

		Vector3 toward = steeringTarget - pos;

		// If the new steering target lies more than 90 degrees from the previous one, a MoveTurn
		// starts and the speed is zeroed for this frame.
		if (a_allowUpdate && m_faceDestinations)
		{
			Vector3 dir = toward.normalized;
			Vector3 prevDir = m_lastSteeringTarget - pos;
			if (Vector3.Dot(dir, prevDir.normalized) < 0.0f)
			{
				SetMoveTurn();
				m_navMeshAgent.speed = 0.0f;
				return;
			}
		}

		// Updated only when no turn was started, so the next comparison is against the last
		// followed target.
		m_lastSteeringTarget = steeringTarget;

		Vector3 direction = toward;
		direction.y = 0.0f;
		direction.Normalize();

		Vector3 toEnemy = m_proneTarget.transform.position - pos;
		toEnemy.y = 0.0f;
		toEnemy.Normalize();
		if (toEnemy.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			if (m_faceDestinations)
			{
				Quaternion targetRotation = Quaternion.LookRotation(toEnemy);

				// A Slerp with t of 1 returns targetRotation, so the actor snaps to face the
				// enemy. m_toRotation keeps the first facing captured after SetMoveTurn.
				if (m_toRotation.HasValue == false)
				{
					m_toRotation = targetRotation;
				}

				xform.rotation = Quaternion.Slerp(m_fromRotation, targetRotation, 1.0f);
			}
			else
			{
				Vector3 currentDirection = xform.forward;
				// At the default 300 degrees per second this is 5 degrees per frame at 60 frames
				// per second.
				Vector3 goingtoward = Vector3.RotateTowards(currentDirection, toEnemy, m_rotationRate * Time.deltaTime * Mathf.Deg2Rad, 0.0f);
				Vector3 dird = goingtoward.normalized;
				float angle = MathUtils.QuickAngle(currentDirection, dird);
				if (angle > 1.0f)
				{
					xform.rotation = Quaternion.LookRotation(dird);
				}
			}
		}

		AnimatorProxy animator = m_controller.Animator;

		// The animation speed is the ratio of current to base speed; a speed of 3 with a base of 4
		// gives 0.75.
		float multiplier = speed / m_controller.MoveSpeed.BaseValue;
		SetAnimatorVariableMoveSpeed(animator, multiplier);

		if (m_toRotation.HasValue == false)
		{
			// The signed angle is divided by 180, so an angle of 90 gives 0.5. During a
			// face-destination turn, the unsigned angle between the two rotations is used instead.
			float dot = MathUtils.SignedAngle(xform.forward, direction) / 180.0f;
			SetAnimatorVariableMoveDirection(animator, dot);
		}
		else
		{
			float dot = Quaternion.Angle(m_fromRotation, m_toRotation.Value) / 180.0f;
			SetAnimatorVariableMoveDirection(animator, dot);
		}
	}

	private void ProcessStep()
	{
		// Uses the same 30-per-second rule, so a 20-frame step lasts 0.667 s. Root motion moves
		// the actor while this only keeps it facing the enemy.
		float duration = m_stepInfo.Frames / 30.0f;
		float t = Mathf.Clamp01((Time.time - m_stepTime) / duration);

		Transform xform = this.ActorTransform;

		Vector3 toEnemy = m_proneTarget.transform.position - xform.position;
		toEnemy.y = 0.0f;
		toEnemy.Normalize();
		if (toEnemy.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			Vector3 forward = xform.forward;
			Vector3 direction = Vector3.RotateTowards(forward, toEnemy, m_rotationRate * Time.deltaTime * Mathf.Deg2Rad, 0.0f).normalized;
			float angle = MathUtils.QuickAngle(forward, direction);
			if (angle > 1.0f)
			{
				xform.rotation = Quaternion.LookRotation(direction);
			}
		}

		if (t == 1.0f)
		{
			SetIdle(false);
		}
	}

	private void ProcessTaunt()
	{
		// Taunt only turns the actor; it leaves this state through OnTauntExit.
		Transform xform = this.ActorTransform;

		Vector3 toEnemy = m_proneTarget.transform.position - xform.position;
		toEnemy.y = 0.0f;
		toEnemy.Normalize();
		if (toEnemy.sqrMagnitude > 0.0f && Time.deltaTime > 0.0f)
		{
			Vector3 forward = xform.forward;
			Vector3 direction = Vector3.RotateTowards(forward, toEnemy, m_rotationRateIdle * Time.deltaTime * Mathf.Deg2Rad, 0.0f).normalized;
			float angle = MathUtils.QuickAngle(forward, direction);
			if (angle > 1.0f)
			{
				xform.rotation = Quaternion.LookRotation(direction);
			}
		}
	}

	private bool ConditionalSetIdle()
	{
		if (OutsideRangeOfProneEnemy())
		{
			return false;
		}

		SetMoveToIdle();

		return true;
	}

	private bool ConditionalSetMove()
	{
		if (OutsideRangeOfProneEnemy())
		{
			SetIdleToMove();
			return true;
		}

		return false;
	}

	/// <summary>
	/// True outside a band from the summed radii plus 1 up to plus 4. With both radii 0.5 the band
	/// is 2 to 5, so 1.5 and 5.5 are both outside. Too close and too far both start a Move.
	/// </summary>
	private bool OutsideRangeOfProneEnemy()
	{
		float distanceToTarget = m_processCache.DistanceToTarget;
		return (distanceToTarget < m_proneTarget.Radius + m_targetable.Radius + 1.0f) || (distanceToTarget > m_proneTarget.Radius + m_targetable.Radius + 4.0f);
	}

	private bool ConditionalSetStep()
	{
		Transform xform = this.ActorTransform;
		ActionMoveAI.Step possibleSteps = ActionMoveAI.Step.Left | ActionMoveAI.Step.Right | ActionMoveAI.Step.Backward;

		Vector3 pos = xform.position;
		Vector3 forward = xform.forward;
		Vector3 right = xform.right;

		// The search radius is twice the actor's radius plus 1, over all teams. A neighbour with a
		// dot above 0.5 (within about 60 degrees) of a side blocks that side. Backward is blocked
		// only when the neighbour is not already clearly to one side.
		BetterList<Targetable> others = m_targetable.EnumerateWithinRadius(m_targetable.Radius * 2.0f + 1.0f, TeamType.All);
		for (int i = 0; i < others.size; i++)
		{
			Targetable other = others[i];

			Vector3 direction = other.transform.position - pos;
			direction.y = 0.0f;
			direction.Normalize();

			float dotRight = Vector3.Dot(direction, right);
			float dotForward = Vector3.Dot(direction, forward);

			if (dotRight < -0.5f)
			{
				possibleSteps &= ~ActionMoveAI.Step.Left;
			}
			else if (dotRight > 0.5f)
			{
				possibleSteps &= ~ActionMoveAI.Step.Right;
			}
			else if (dotForward < -0.5f)
			{
				possibleSteps &= ~ActionMoveAI.Step.Backward;
			}
		}

		// Ranged actors shift the band outward; above the band's top plus 0.5 a back-step is ruled
		// out.
		Vector2 desiredRange = new Vector2(m_aiData.TargetRadius, m_aiData.OuterRadius);
		if (m_controller.Mode == AIMode.Ranged)
		{
			desiredRange.x = m_aiData.OuterRadius;
			desiredRange.y = m_aiData.RangedRadius;
		}

		float distanceToTarget = m_processCache.DistanceToTarget;

		if (distanceToTarget > desiredRange.y + 0.5f)
		{
			possibleSteps &= ~ActionMoveAI.Step.Backward;
		}

		// Each remaining step must also pass a nav-mesh raycast before it may be chosen.
		if ((possibleSteps & ActionMoveAI.Step.Left) != 0 && !CanStep(ActionMoveAI.Step.Left))
		{
			possibleSteps &= ~ActionMoveAI.Step.Left;
		}

		if ((possibleSteps & ActionMoveAI.Step.Right) != 0 && !CanStep(ActionMoveAI.Step.Right))
		{
			possibleSteps &= ~ActionMoveAI.Step.Right;
		}

		if ((possibleSteps & ActionMoveAI.Step.Backward) != 0 && !CanStep(ActionMoveAI.Step.Backward))
		{
			possibleSteps &= ~ActionMoveAI.Step.Backward;
		}

		// Overlapping the target, with distance under the summed radii, forces a back-step when
		// one is allowed.
		if (distanceToTarget < m_proneTarget.Radius + m_targetable.Radius && (possibleSteps & ActionMoveAI.Step.Backward) != 0)
		{
			SetStep(ActionMoveAI.Step.Backward);
			return true;
		}

		if (possibleSteps != 0)
		{
			// A nearby neighbour triggers a step at once, without waiting for the timer. The step
			// is drawn at random from those still allowed.
			if (Time.time >= m_nextStepTime || others.size > 0)
			{
				if ((possibleSteps & ActionMoveAI.Step.Left) != 0)
				{
					m_stepIndices.Add(ActionMoveAI.Step.Left);
				}

				if ((possibleSteps & ActionMoveAI.Step.Right) != 0)
				{
					m_stepIndices.Add(ActionMoveAI.Step.Right);
				}

				if ((possibleSteps & ActionMoveAI.Step.Backward) != 0)
				{
					m_stepIndices.Add(ActionMoveAI.Step.Backward);
				}

				int index = UnityEngine.Random.Range(0, m_stepIndices.Count);
				SetStep(m_stepIndices[index]);
				// The list is static and shared, so it is emptied right after each use.
				m_stepIndices.Clear();
				return true;
			}
		}

		return false;
	}

	private bool ConditionalSetTaunt()
	{
		// Taunts are off unless m_canTaunt is set in the inspector.
		if (m_canTaunt && Time.time >= m_nextTauntTime)
		{
			SetTaunt();
			return true;
		}

		return false;
	}
	#endregion

	#region Steps
	private bool CanStep(ActionMoveAI.Step a_step)
	{
		Transform xform = this.ActorTransform;

		ActionMoveAI.StepInfo stepInfo = GetStepInfo(a_step);
		Vector3 direction = xform.rotation * stepInfo.Direction;
		NavMeshHit hit;
		// NavMeshAgent.Raycast returns true when the nav-mesh boundary lies between the agent and
		// the end point. The step end point is StepInfo.Distance (1 by default) along the step
		// direction turned into world space.
		if (m_navMeshAgent.Raycast(xform.position + (direction * stepInfo.Distance), out hit))
		{
			return false;
		}

		return true;
	}

	private ActionMoveAI.StepInfo GetStepInfo(ActionMoveAI.Step a_step)
	{
		switch (a_step)
		{
			case ActionMoveAI.Step.Left: return m_stepInfoLeft;
			case ActionMoveAI.Step.Right: return m_stepInfoRight;
			// ConditionalSetStep never offers Forward, so only an explicit request reaches this
			// case.
			case ActionMoveAI.Step.Forward: return m_stepInfoForward;
			case ActionMoveAI.Step.Backward: return m_stepInfoBackward;
			default: throw new NotSupportedException();
		}
	}
	#endregion

	#region Flee
	private void UpdateFleeDestination()
	{
		// Searches around the target with (3.25, 8) and widens to (3.25, 14) if that yields no
		// points. The point nearest the actor by squared distance wins. With no points the actor's
		// own position stays the flee point.
		Vector2 minRange = new Vector2(3.25f, 8.0f);
		List<Vector3> targets = Level.Instance.GetNavPointsInRange(m_proneTarget.transform.position, minRange);
		if (targets.Count == 0)
		{
			minRange = new Vector2(3.25f, 14.0f);
			targets = Level.Instance.GetNavPointsInRange(m_proneTarget.transform.position, minRange);
		}

		Transform xform = this.ActorTransform;
		Vector3 pos = xform.position;
		m_fleePosition = pos;

		float distance = float.MaxValue;

		for (int i = 0; i < targets.Count; i++)
		{
			Vector3 target = targets[i];

			Vector3 diff = target - pos;
			float dist = diff.sqrMagnitude;

			if (dist < distance)
			{
				m_fleePosition = target;
				distance = dist;
			}
		}
	}
	#endregion

	#region Events
	private void OnTauntExit(AnimatorStateInfo? a_stateInfo)
	{
		SetIdle(true);
	}
	#endregion

	#region Animator
	private void SetAnimatorVariableTurn(AnimatorProxy a_animator, float a_value)
	{
		if (m_animatorVariableTurn != a_value)
		{
			m_animatorVariableTurn = a_value;
			a_animator.SetFloat(TurnId, a_value);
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

	private void SetAnimatorVariableMoveDirection(AnimatorProxy a_animator, float a_value)
	{
		if (m_animatorVariableMoveDirection != a_value)
		{
			m_animatorVariableMoveDirection = a_value;
			a_animator.SetFloat(MoveDirectionId, a_value);
		}
	}
	#endregion

	#region Movement
	/// <summary>
	/// Only the translation is applied; the rotation delta is dropped because the Process methods
	/// set rotation. In Move the step is capped at the path's next corner. A 0.3-unit delta with
	/// the corner 0.2 away moves the actor exactly onto the corner.
	/// </summary>
	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		Transform xform = this.ActorTransform;

		float deltaPosMagnitudeSq = a_deltaPosition.sqrMagnitude;
		if (deltaPosMagnitudeSq > Mathf.Epsilon)
		{
			Vector3 pos = xform.position;

			if (m_currentState == State.Move && m_navMeshPath != null)
			{
				int numCorners = m_navMeshPath.GetCornersNonAlloc(m_navMeshPathCorners);
				if (numCorners > 1)
				{
					Vector3 envDiff = m_navMeshPathCorners[1] - pos;
					float distanceToEnv = envDiff.sqrMagnitude;
					if (deltaPosMagnitudeSq > distanceToEnv)
					{
						a_deltaPosition = envDiff.normalized * Mathf.Sqrt(distanceToEnv);
					}
				}
			}

			xform.position = pos + a_deltaPosition;
		}
	}
	#endregion

	#region IActionCondition
	public int CheckCost
	{
		get { return 10; }
	}

	/// <summary>
	/// Eligible only without a current target and with every enemy that has an AIController prone.
	/// Enemies without a controller do not block, and zero enemies returns false.
	/// </summary>
	public virtual bool Check()
	{
		Targetable target = m_controller.Target;
		if (target != null)
		{
			return false;
		}

		BetterList<Targetable> enemies = m_targetable.EnumerateAllAliveUnHidden(m_targetable.GetEnemyTeams());
		for (int i = 0; i < enemies.size; i++)
		{
			if (enemies[i].AIController != null && !enemies[i].AIController.IsProne(0.0f))
			{
				return false;
			}
		}

		return (enemies.size > 0);
	}
	#endregion

	/// <summary>
	/// The values are single bits, but the code only stores and compares one at a time.
	/// </summary>
	[Flags]
	public enum State
	{
		Idle = 1 << 0,
		IdleTurn = 1 << 1,
		Move = 1 << 4,
		MoveTurn = 1 << 5,
		Step = 1 << 10,
		Taunt = 1 << 11,
	}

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

	[SerializeField]
	private float m_rotationRate = 300.0f;

	[SerializeField]
	private float m_rotationRateIdle = 120.0f;

	[SerializeField]
	private bool m_faceDestinations;

	[SerializeField]
	private Vector2 m_stepInterval = new Vector2(3.0f, 4.0f);

	[SerializeField]
	private ActionMoveAI.StepInfo m_stepInfoLeft = new ActionMoveAI.StepInfo
	{
		Direction = Vector3.left,
		Distance = 1.0f,
		Animation = "StepLeft",
		Curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f),
		Frames = 20
	};

	[SerializeField]
	private ActionMoveAI.StepInfo m_stepInfoRight = new ActionMoveAI.StepInfo
	{
		Direction = Vector3.right,
		Distance = 1.0f,
		Animation = "StepRight",
		Curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f),
		Frames = 20
	};

	[SerializeField]
	private ActionMoveAI.StepInfo m_stepInfoForward = new ActionMoveAI.StepInfo
	{
		Direction = Vector3.forward,
		Distance = 1.0f,
		Animation = "StepForward",
		Curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f),
		Frames = 20
	};

	[SerializeField]
	private ActionMoveAI.StepInfo m_stepInfoBackward = new ActionMoveAI.StepInfo
	{
		Direction = Vector3.back,
		Distance = 1.0f,
		Animation = "StepBackward",
		Curve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f),
		Frames = 20
	};

	[SerializeField]
	private int m_moveTurnFrames = 20;

	[SerializeField]
	private Vector2 m_tauntInterval = new Vector2(8.0f, 12.0f);

	[SerializeField]
	private bool m_canTaunt;

	private AIController m_controller;
	private NavMeshAgent m_navMeshAgent;
	private Targetable m_targetable;
	private NavMeshPath m_navMeshPath;
	/// <summary>
	/// Shared by ProcessMoveInternal and OnDeltaMove, which both refill it from m_navMeshPath.
	/// </summary>
	private Vector3[] m_navMeshPathCorners = new Vector3[16];
	private ProcessCache m_processCache;
	private State m_currentState = State.Idle;
	private ActionMoveAI.StepInfo m_stepInfo;
	private Vector3 m_lastSteeringTarget;
	private Quaternion m_fromRotation;
	/// <summary>
	/// Null means the next ProcessMoveInternal call captures the facing toward the enemy.
	/// </summary>
	private Quaternion? m_toRotation;
	private float m_stateTime;
	private float m_stepTime;
	private float m_nextStepTime;
	private float m_nextTauntTime;
	private float m_turn;
	/// <summary>
	/// These three mirror the last values sent to the animator, so SetFloat runs only when a value
	/// changes.
	/// </summary>
	private float m_animatorVariableTurn;
	private float m_animatorVariableMoveSpeed;
	private float m_animatorVariableMoveDirection;
	private static int TurnId = UnityEngine.Animator.StringToHash("Turn");
	private static int MoveSpeedId = UnityEngine.Animator.StringToHash("MoveSpeed");
	private static int MoveDirectionId = UnityEngine.Animator.StringToHash("MoveDirection");
	private static int AttackMoveId = UnityEngine.Animator.StringToHash("AttackMove");
	private AIManager.AIManagerData m_aiData;
	private Targetable m_proneTarget;
	private Vector3 m_fleePosition;
	/// <summary>
	/// Static, so every instance shares it; it is filled and cleared within a single
	/// ConditionalSetStep call.
	/// </summary>
	private static List<ActionMoveAI.Step> m_stepIndices = new List<ActionMoveAI.Step>();

	/// <summary>
	/// Rebuilt at the start of each Process call and read by the state handlers in that frame.
	/// </summary>
	private struct ProcessCache
	{
		public float DistanceToTarget;
	}
}
