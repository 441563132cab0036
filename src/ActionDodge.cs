/*
 * Moves an actor a fixed distance along the input direction over a set number of animation frames,
 * turning it to face the move or a nearby target. Begin chooses between a plain dodge and a strafe
 * dodge, picks the normal or trap animation, registers exit delegates and root-motion and event
 * callbacks, and takes over NavMeshAgent avoidance settings. Process drives movement and turning
 * from elapsed time and unlocks transitions after a frame count. When the main animation exits,
 * the actor may re-aim at a target or blend into locomotion. When the out animation exits,
 * Complete runs and removes every callback.
 */
using UnityEngine;
using UnityEngine.AI;
using Fentera;

public class ActionDodge : Action, IActionTransition, IActionDodge, IActionMove
{
	[SerializeField] private float m_distance = 5f;
	[SerializeField] private int m_moveFrames = 34;
	[SerializeField] private int m_turnFrames = 4;
	[SerializeField] private int m_moveStartFrame = 0;
	[SerializeField] private int m_turnStartFrame = 0;
	[SerializeField] private AnimationCurve m_moveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	[SerializeField] private string m_animation = "Dodge";
	[SerializeField] private string m_animationOut = "Dodge_Out";
    [SerializeField] private string m_trapAnimation = "DodgeRoll";
	[SerializeField] private string m_trapAnimationOut = "DodgeRoll_Out";
	/// <summary>
	/// Frame counts in this class are turned into seconds by dividing by 30, so 23 becomes about
	/// 0.77 seconds before CanTransition is true.
	/// </summary>
	[SerializeField] private int m_transitionFrame = 23;

	private Vector3 m_direction;
	private Vector3 m_turnDirection;
	private Quaternion m_turnFrom;
	private float m_distanceToTravel;
	/// <summary>
	/// Distance already applied this dodge; Begin does not reset it, so Complete must run between
	/// dodges to return it to zero.
	/// </summary>
	private float m_lastDistance;
	private float m_moving;
	private float m_turning;
	private float m_turningAngle;
	private bool m_isDucking;
	private bool m_canTransition = false;
	private PlayerController m_controller;
	private bool m_animatorMoveCallRemoved;
	private bool m_strafeDodge;
	private float m_transitionTime;
	private ObstacleAvoidanceType m_obstacleAvoidanceType;

	public bool IsDucking { get { return m_isDucking; } }
	private AnimatorProxy Animator { get { return m_controller.Animator; } }
	private NavMeshAgent NavMeshAgent { get { return Actor.GetComponent<NavMeshAgent>(); } }
	private Targetable Targetable { get { return Actor.GetComponent<Targetable>(); } }

	protected override void Start()
	{
		base.Start();
		m_controller = Actor.GetComponent<PlayerController>();
	}

	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}

		var animator = Animator;

		// A strafe dodge is only considered when more than 0.1 seconds have passed since the
		// controller's LastFollowNoseTime.
		m_strafeDodge = m_controller.LastFollowNoseTime + 0.1f < Time.time;
		var moveAxis = InputManager.Instance.GetRelativeAxis(InputAxis.Move);
		m_direction = new Vector3(moveAxis.x, 0f, moveAxis.y);
		m_direction = m_direction.normalized;
		// With no move input the dodge goes along the actor's facing and is never a strafe.
		if(m_direction.magnitude == 0f)
		{
			m_strafeDodge = false;
			m_direction = Actor.transform.forward;
		}

		var targetable = Targetable;
		var direction = m_direction;

		if (m_strafeDodge)
		{
			var distance = 0f;
			var target = TargetUtils.FindTargetToFace(targetable, ref distance);
			if (target != null)
			{
				direction = target.AimTransform.position - targetable.AimTransform.position;
				direction.y = 0f;
			}
			else
			{
				m_strafeDodge = false;
			}
		}

		if (m_strafeDodge)
		{
			// The signed angle is snapped to the nearest 90 for the animator, and the leftover is
			// applied to the target direction. With an angle of 130, the animator gets 90 and the
			// move direction is the target direction rotated by 40.
			var angle = MathUtils.SignedAngle(direction, m_direction);
			var angleDirection = Mathf.Round(angle / 90f) * 90f;
			animator.SetFloat(UnityEngine.Animator.StringToHash("DodgeDirection"), angleDirection);
			m_direction = (Quaternion.Euler(0, angle - angleDirection, 0) * direction).normalized;
		}
		else
		{
			animator.SetFloat(UnityEngine.Animator.StringToHash("DodgeDirection"), 0);
		}

		m_turnDirection = m_direction;
		m_turnDirection = new Vector3(m_turnDirection.x, 0f, m_turnDirection.z);
		m_turnDirection = m_turnDirection.normalized;
		m_canTransition = false;

		m_distanceToTravel = m_distance;
		NavMeshAgent.isStopped = true;
		// The avoidance type is saved here so RemoveAnimMoveCallback can put it back; the priority
		// is later set to 50 rather than restored to its previous value.
		NavMeshAgent.avoidancePriority = 48;
		m_obstacleAvoidanceType = NavMeshAgent.obstacleAvoidanceType;
		NavMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

		bool isTrapLevel = LevelManager.Instance.CurrentLevel.IsTrapLevel;

		m_transitionTime = m_transitionFrame / 30f;
		animator.Trigger(isTrapLevel ? m_trapAnimation : m_animation);
		// Delegates are set for both the normal and trap states, whichever one was triggered, and
		// all four are cleared in Complete.
		animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
		animator.SetStateExitedDelegate(m_animationOut, OnOutAnimationExit);
		animator.SetStateExitedDelegate(m_trapAnimation, OnAnimationExit);
		animator.SetStateExitedDelegate(m_trapAnimationOut, OnOutAnimationExit);
		animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 0);
        animator.SetFloat(UnityEngine.Animator.StringToHash("OutWalkRun"), 0.0f);
		// Allows RemoveAnimMoveCallback to run again for this dodge after a previous dodge had
		// removed the callback.
		m_animatorMoveCallRemoved = false;
		var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		animatorMove.OnMove += OnDeltaMove;
		var animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent += OnAnimationEvent;

		// Movement and turning each start after their own delay; with start frame 0 both begin at
		// once.
		m_moving = Time.time + m_moveStartFrame / 30f;
		m_turning = Time.time + m_turnStartFrame / 30f;
		m_turningAngle = MathUtils.QuickAngle(Actor.transform.forward, m_turnDirection);
		m_turnFrom = Actor.transform.rotation;

		m_controller.Combat.ResetLastAttack();

		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}

		var moveDuration = m_moveFrames / 30f;
		// Progress is elapsed time over the move duration, clamped to 0..1. With the default 34
		// frames, about 1.13 seconds, half a second in gives about 0.44.
		var moveProgress = Mathf.Clamp01((Time.time - m_moving) / moveDuration);
		MoveToProgress(moveProgress);

		var turnDuration = m_turnFrames / 30f;
		var turnProgress = Mathf.Clamp01((Time.time - m_turning) / turnDuration);
		TurnToProgress(turnProgress);
		
		// Counts down only while positive, so CanTransition switches on once and stays on until
		// Complete.
		if(m_transitionTime > 0f)
        {
			m_transitionTime -= Time.deltaTime;

			if(m_transitionTime <= 0)
            {
				m_canTransition = true;
            }
		}

		return true;
	}

	public override void Complete()
	{
		m_lastDistance = 0f;
		m_isDucking = false;
		m_canTransition = false;
		var animator = Animator;
		animator.SetStateExitedDelegate(m_animation, null);
		animator.SetStateExitedDelegate(m_animationOut, null);
		animator.SetStateExitedDelegate(m_trapAnimation, null);
		animator.SetStateExitedDelegate(m_trapAnimationOut, null);
		animator.ResetTrigger(m_animation);
		animator.ResetTrigger(m_trapAnimation);
		// Also restores the NavMeshAgent settings if exiting into locomotion has not already done
		// so.
		RemoveAnimMoveCallback();
		var animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent -= OnAnimationEvent;
		base.Complete();
	}

	private void RemoveAnimMoveCallback()
	{
		// The flag makes this run once per dodge, whether it is first called from the locomotion
		// exit or from Complete.
		if (!m_animatorMoveCallRemoved)
		{
			m_animatorMoveCallRemoved = true;
			NavMeshAgent.avoidancePriority = 50;
			NavMeshAgent.obstacleAvoidanceType = m_obstacleAvoidanceType;
			var animatorMove = Animator.Animator.GetComponent<AnimatorMove>();
			animatorMove.OnMove -= OnDeltaMove;
		}
	}

	private void MoveToProgress(float a_progress)
	{
		// Moves only by the difference from the last frame, so the total distance follows the
		// curve. If the curve gives 0.5 and then 0.65 with 5 units, the agent moves 2.5 and then
		// 0.75.
		float moveDistance = Mathf.Clamp01(m_moveCurve.Evaluate(a_progress)) * m_distanceToTravel;
		float addMove = moveDistance - m_lastDistance;
		if (addMove != 0)
		{
			var delta = m_direction * addMove;
			NavMeshAgent.Move(delta);
		}
		m_lastDistance = moveDistance;
	}

	private void TurnToProgress(float a_progress)
	{
		var transform = Actor.transform;
		var targetRot = Quaternion.LookRotation(m_turnDirection);
		// Turns above 60 are interpolated from the saved start rotation by progress; smaller turns
		// rotate toward the target at up to 360 degrees per second, whatever the progress.
		if (m_turningAngle > 60f)
		{
			transform.rotation = Quaternion.Slerp(m_turnFrom, targetRot, a_progress);
		}
		else
		{
			transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, 360f * Time.deltaTime);
		}
	}

	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		// A non-null state whose layer is still in, or moving into, a dodge state means the dodge
		// is being re-entered, so nothing is done.
		if(a_stateInfo != null)
        {
			var animator = Animator.Animator;
			var stateinfo = animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0);
			if (stateinfo.IsName(m_animation) || stateinfo.IsName(m_trapAnimation))
			{
				return;
			}
		}

		// A strafe dodge ends facing the nearest target found now, restarting the turn from the
		// current rotation.
		if (m_strafeDodge)
		{
			var targetable = Targetable;
			float dist = 0f;
			var target = TargetUtils.FindTargetToFace(targetable, ref dist);
			if (target != null)
			{
				m_turnDirection = target.AimTransform.position - targetable.AimTransform.position;
				m_turnDirection = new Vector3(m_turnDirection.x, 0f, m_turnDirection.z);
				m_turnDirection = m_turnDirection.normalized;

				m_turning = Time.time;
				m_turningAngle = MathUtils.QuickAngle(Actor.transform.forward, m_turnDirection);
				m_turnFrom = Actor.transform.rotation;
			}
		}

		var locomotion = InputManager.Instance.GetAxis(InputAxis.Move).sqrMagnitude;
		// Any move input leaves the dodge early into locomotion: the Locomotion category is
		// cleared, the out blend is set to 1, and root motion stops driving the transform.
		if (locomotion > 0.0f)
		{
			bool isRun = IsRunHeld;
			CurrentCategories &= ~Category.Locomotion;

			var animator = Animator;
			animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 1);
            animator.SetBool("MoveMove", true);
			animator.SetFloat(UnityEngine.Animator.StringToHash("MoveCycleOffset"), 0.5f);
			float speed = 1.0f;
			animator.SetFloat(UnityEngine.Animator.StringToHash("MoveSpeed"), speed);
            // A dodge press within 0.05 seconds counts as held for running, which plays the move
            // at speed 1 instead of 0.6.
            float animSpeed = isRun ? 1.0f : 0.6f;
			animator.SetFloat(UnityEngine.Animator.StringToHash("MoveSpeedSpeed"), animSpeed);
			animator.SetFloat(UnityEngine.Animator.StringToHash("OutWalkRun"), 0.0f);
			RemoveAnimMoveCallback();
		}
		else
		{
			Animator.SetFloat(UnityEngine.Animator.StringToHash("MoveCycleOffset"), 0);
		}
	}

	private bool IsRunHeld { get { return InputManager.Instance.GetTimeSinceButtonDown(InputButton.Dodge) < 0.05f; } }

	private void OnOutAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
		// Complete is skipped while the layer is still in or entering any of the four dodge
		// states.
		if (a_stateInfo != null)
		{
			var animator = Animator.Animator;
			var stateinfo = animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0);
			if (stateinfo.IsName(m_animation) || stateinfo.IsName(m_animationOut) || stateinfo.IsName(m_trapAnimation) || stateinfo.IsName(m_trapAnimationOut))
			{
				return;
			}
		}

		Complete();
	}

	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Events from animations other than the four dodge states are ignored.
		if(!(a_animatorEvents.IsEventFromState(m_animation, a_animationEvent) || a_animatorEvents.IsEventFromState(m_animationOut, a_animationEvent) || a_animatorEvents.IsEventFromState(m_trapAnimation, a_animationEvent) || a_animatorEvents.IsEventFromState(m_trapAnimationOut, a_animationEvent)))
        {
			return;
        }

		switch (a_animationEvent.stringParameter)
		{
			case "duck_start":
				m_isDucking = true;
				break;
			case "duck_stop":
				m_isDucking = false;
				break;
		}
	}

	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		// Unlike ActionDisabled, root motion is always applied here, until the callback is
		// removed.
		var transform = ActorTransform;
		transform.SetPositionAndRotation(transform.position + a_deltaPosition, transform.rotation * a_deltaRotation);
	}

	public bool CanTransition { get { return m_canTransition; } }
	public bool HasReachedPointOfNoReturn { get { return true; } }
	public bool Moving { get { return true; } }
}
