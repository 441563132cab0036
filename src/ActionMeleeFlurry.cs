/*
 * Drives a player melee flurry combo against one target at a time. Begin resets the combo, picks a
 * target, stops the nav agent and hooks animator root motion, state-exit callbacks and animation
 * events. Each frame, Process checks the idle timeout and calls ProcessAttack. On a fresh Stun
 * press, ProcessAttack starts the next attack through SetAttack, then eases the actor toward an
 * ideal separation and turns it to face the target. Animation events open the next-attack window,
 * mark the point of no return and drive trail effects, while exit callbacks clear the current
 * attack and finally switch to Completing. Complete unhooks everything Begin hooked, so Begin must
 * run first.
 */
using Fentera;
using UnityEngine;

public class ActionMeleeFlurry : Action, IActionCondition, IActionTransition, IActionTarget, IActionFindTarget, IActionRepel
{
	private UnityEngine.AI.NavMeshAgent m_navMeshAgent = null;
	private PlayerCombatFlurry m_flurry = null;
	/// <summary>
	/// Cleared by OnAttackAnimFinished once the attack animation stops playing; m_lastAttack keeps
	/// the most recent attack so its animation events and trail stop still resolve afterwards.
	/// </summary>
	private PlayerCombatAttack m_currentAttack = null;
	private PlayerCombatAttack m_lastAttack = null;
	private bool m_canTransition = false;
	private bool m_hasReachedPointOfNoReturn = false;
	/// <summary>
	/// Set by the "transition" event so ProcessAttack accepts the next press while the current
	/// attack is still playing.
	/// </summary>
	private bool m_waitForNextAttack = false;
	private Targetable m_target = null;
	/// <summary>
	/// Compared with each newly found target; a change restarts the combo at attack index 0.
	/// </summary>
	private Targetable m_lastAttackedTarget = null;
	private float m_animTimer = 0.0f;
	private Vector3 m_direction;
	/// <summary>
	/// Signed angle from the actor's forward to m_direction at attack start, negative when the
	/// target lies to the left; TurnToProgress uses its sign to pick the turn side.
	/// </summary>
	private float m_turningAngle = 0.0f;
	/// <summary>
	/// Absolute Time.time at which turning starts, not a duration; m_moving below does the same for
	/// movement.
	/// </summary>
	private float m_turning = 0f;
	private int m_attackIndex = 0;

	[SerializeField]
	private float m_buttonPressTime = 0.3f;

	private bool m_trail = false;
	/// <summary>
	/// Signed distance to cover along m_direction during one attack; m_lastDistance is the part
	/// already applied, so each frame moves only the difference.
	/// </summary>
	private float m_distanceToTravel = 0.0f;
	private float m_lastDistance = 0.0f;
	private float m_moving = 0;

	private State m_state = State.Attacking;
	private Vector3 m_lastStartingPos;
	private float m_lastIdealSeparation = 0;
	/// <summary>
	/// Kept 1000 s in the future while an attack runs so the idle timeout cannot fire; the
	/// "transition" event sets it to now, starting the countdown.
	/// </summary>
	private float m_lastPressTime = 0f;
	private float m_lastFlurrySpeed;
	private bool m_canDodge;
	/// <summary>
	/// These properties call GetComponent on every access.
	/// </summary>
	private Targetable Targetable { get { return this.Actor.GetComponent<Targetable>(); } }
	private PlayerController Controller { get { return this.Actor.GetComponent<PlayerController>(); } }
	private AnimatorProxy Animator { get { return this.Controller.Animator; } }

	public bool CanDodge
	{
		get
		{
			return m_canDodge;
		}
	}

	protected override void Start()
	{
		base.Start();

		m_navMeshAgent = this.Actor.GetComponent<UnityEngine.AI.NavMeshAgent>();
	}

	public override bool Begin()
	{
		if (!base.Begin())
			return false;

		m_attackIndex = 0;
		m_state = State.Attacking;

		PlayerController controller = this.Controller;

		m_canDodge = true;

		m_flurry = controller.Combat.Flurry;
		m_lastAttack = null;
		m_flurry.SetUseInAttack();

		// Search for target
		m_target = FindTarget();
		m_lastAttackedTarget = m_target;

		// Stops the agent in place so the only movement comes from root-motion deltas and the
		// explicit Move calls in MoveToProgress.
		m_navMeshAgent.SetDestination(this.ActorTransform.position);
		m_navMeshAgent.isStopped = true;

		// Anim
		AnimatorProxy animator = this.Animator;

		AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		animatorMove.OnMove += OnDeltaMove;

		float flurrySpeed = this.Controller.ModifyFlurrySpeed(1.0f);
		m_lastFlurrySpeed = flurrySpeed;
		animator.SetFloat(UnityEngine.Animator.StringToHash("FlurrySpeed"), flurrySpeed);
		animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 0.0f);
		animator.SetFloat(UnityEngine.Animator.StringToHash("OutWalkRun"), 0.0f);
		foreach (PlayerCombatAttack attack in m_flurry.AllAttacks)
		{
			// Each attack's main and out animation reports its state exit, which drives
			// m_currentAttack and m_state.
			animator.SetStateExitedDelegate(attack.Animation, OnAttackAnimFinished);
			animator.SetStateExitedDelegate(attack.OutAnimation, OnAttackOutAnimFinished);
		}

		AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent += OnAnimationEvent;

		// Suppresses the idle timeout until the first "transition" event.
		m_lastPressTime = Time.time + 1000.0f;

		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
			return false;

		// Handle our complete state here
		if (m_state == State.Completing && m_currentAttack == null)
		{
			Complete();
			return true;
		}

		// Check if we have timed out
		if (m_state == State.Attacking)
		{
			if (m_target != null)
			{
				// Example: with an IdleTimeOut of 0.5, the action releases if no new attack starts
				// within 0.5 s after the "transition" event.
				float timeSinceLastPress = Time.time - m_lastPressTime;
				if (timeSinceLastPress > m_flurry.IdleTimeOut)
				{
					Release();
					return true;
				}

				// False means a press found no valid target.
				if (!ProcessAttack())
				{
					Release();
				}
			}
			else
			{
				Release();
			}
		}

		return true;
	}

	public override void Complete()
	{
		m_target = null;
		m_currentAttack = null;
		m_lastDistance = 0;

		AnimatorProxy animator = Animator;

		AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		animatorMove.OnMove -= OnDeltaMove;

		animator.SetGlobalSpeed(1.0f);
		animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 0.0f);
		// Clears the delegates and pending triggers so no stale attack fires after the action
		// ends.
		foreach (PlayerCombatAttack attack in m_flurry.AllAttacks)
		{
			animator.SetStateExitedDelegate(attack.Animation, null);
			animator.SetStateExitedDelegate(attack.OutAnimation, null);
			animator.ResetTrigger(attack.Animation);
		}
		// Past the point of no return the attack animation is left to play out instead of cutting
		// to Idle.
		if (!m_hasReachedPointOfNoReturn)
			animator.Trigger("Idle");

		AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent -= OnAnimationEvent;

		if (m_trail)
		{
			OnTrailStop();
		}

		m_canTransition = false;
		m_hasReachedPointOfNoReturn = false;
		m_waitForNextAttack = false;
		base.Complete();
	}

	private bool ProcessAttack()
	{
		// A new attack can start only when none is playing or the transition window is open.
		if (m_currentAttack == null || m_waitForNextAttack)
		{
            if (InputManager.Instance.GetTimeSinceButtonPressed(InputButton.Stun) < m_buttonPressTime)
			{
				m_target = FindTarget();
				if (m_target == null || !CheckTarget(m_target))
				{
					m_target = null;
					return false;
				}

				// Switching targets restarts the combo from the first attack.
				if (m_target != m_lastAttackedTarget)
				{
					m_attackIndex = 0;
					m_flurry.SetUseInAttack();
					m_lastAttackedTarget = m_target;
				}

				// Consumes the press so the same press cannot start a second attack.
				InputManager.Instance.ClearButtonPressed(InputButton.Stun);

				SetAttack();

				if (m_currentAttack != null)
				{
					// Speed is refreshed and cached per attack, because every timing below divides
					// by it.
					float flurrySpeed = this.Controller.ModifyFlurrySpeed(m_flurry.GetFlurrySpeed(10));
					m_lastFlurrySpeed = flurrySpeed;
					this.Animator.SetFloat(UnityEngine.Animator.StringToHash("FlurrySpeed"), flurrySpeed);
					m_lastDistance = 0.0f;
					m_lastPressTime = Time.time + 1000.0f;

					// Calculate a direction to the target
					Targetable targetable = this.Targetable;
					m_direction = m_target.AimTransform.position - targetable.AimTransform.position;
					// Don't care about Y direction
					m_direction.y = 0;
					m_direction.Normalize();

					// Work out how far we need to go
					m_lastStartingPos = this.Actor.transform.position;

					float distanceTo = Vector3.Distance(targetable.transform.position, m_target.transform.position);
					// Adds how much the target's radius exceeds ours. Example: IdealSeparation
					// 1.5, target radius 1.0 and ours 0.5 give 2.0, so finalPos lies 2.0 short of
					// the target along m_direction.
					m_lastIdealSeparation = m_currentAttack.IdealSeparation + Mathf.Max(0, m_target.Radius - targetable.Radius);
					Vector3 finalPos = m_target.transform.position - (m_direction * m_lastIdealSeparation);
					m_distanceToTravel = Vector3.Distance(m_lastStartingPos, finalPos);


					// Example: standing 1.2 from the target with a separation of 2.0, the roughly
					// 0.8 to travel becomes -0.8, so MoveToProgress steps backward.
					if (m_lastIdealSeparation > distanceTo)
					{
						// Going away, 
						m_distanceToTravel = -m_distanceToTravel;
					}

					// Work out which way to face
					m_turningAngle = MathUtils.QuickAngle(this.Actor.transform.forward, m_direction);
					if (Vector3.Dot(this.Actor.transform.right, m_direction) < 0)
						m_turningAngle = -m_turningAngle;

					// Work out the delay before we move and/or turn
					m_moving = Time.time + (m_currentAttack.MoveStartFrame / 30.0f) / Mathf.Clamp(m_lastFlurrySpeed, 0.001f, 20.0f);
					m_turning = Time.time + (m_currentAttack.TurnStartFrame / 30.0f) / Mathf.Clamp(m_lastFlurrySpeed, 0.001f, 20.0f);
				}
			}
		}

		if (m_currentAttack != null)
		{
			// Before m_moving the ratio is negative and clamps to 0. A zero MoveFrames finishes at
			// once. Example: MoveFrames 15 at speed 1.5 gives 0.333 s, so 0.1667 s after the start
			// the progress is 0.5.
			float moveTime = (m_currentAttack.MoveFrames / 30.0f) / Mathf.Clamp(m_lastFlurrySpeed, 0.001f, 20.0f);
			float moveProgress = moveTime > 0f ? Mathf.Clamp01((Time.time - m_moving) / moveTime) : 1f;
			MoveToProgress(moveProgress);

			float turnTime = (m_currentAttack.TurnFrames / 30.0f) / Mathf.Clamp(m_lastFlurrySpeed, 0.001f, 20.0f);
			float turnProgress = turnTime > 0f ? Mathf.Clamp01((Time.time - m_turning) / turnTime) : 1f;
			TurnToProgress(turnProgress);
		}

		return true;
	}

	private void SetAttack()
	{
		m_canTransition = false;
		m_hasReachedPointOfNoReturn = false;
		m_waitForNextAttack = false;

		// Ends the previous attack's trail before the next one begins.
		if (m_trail && m_lastAttack != null)
		{
			OnTrailStop();
		}

		// Null means the flurry offers no attack for this index and target, which ends the combo.
		m_currentAttack = m_flurry.GetAttack(m_target.GetComponent<Controller>(), m_attackIndex, this.Actor.transform);
		if (m_currentAttack != null)
		{
			m_currentAttack.Use();
			m_attackIndex++;
			this.Animator.Trigger(m_currentAttack.Animation);
			if (m_currentAttack != null)
			{
				m_lastAttack = m_currentAttack;
			}
			// Dodging is blocked through a finisher until its "hit" event calls OnTransition.
			m_canDodge = !m_flurry.IsFinisher(m_currentAttack);
		}
		else if (m_state == State.Attacking)
		{
			Release();
		}
	}

	private void OnAttackAnimFinished(AnimatorStateInfo? a_stateInfo)
	{
		bool animationChanged = false;
		if (m_currentAttack != null && a_stateInfo != null)
		{
			Animator animator = this.Animator.Animator;
			// On exit, checks the state layer 0 is in or heading to; if it is still this attack's
			// animation, the attack is treated as still playing.
			AnimatorStateInfo stateInfo = animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0);
			if (stateInfo.IsName(m_currentAttack.Animation))
			{
				animationChanged = true;
			}
		}

		// Only mark this as the current attack is no loner playing
		if (!animationChanged)
		{
			m_currentAttack = null;
		}
	}

	private void OnAttackOutAnimFinished(AnimatorStateInfo? a_stateInfo)
	{
		bool animationChanged = false;
		if (a_stateInfo != null)
		{
			Animator animator = this.Animator.Animator;
			AnimatorStateInfo stateInfo = animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0);
			// Any attack or out animation still playing means the combo continues, so only the
			// final exit reaches Completing.
			foreach (PlayerCombatAttack attack in m_flurry.AllAttacks)
			{
				if (stateInfo.IsName(attack.Animation) || stateInfo.IsName(attack.OutAnimation))
				{
					animationChanged = true;
					break;
				}
			}
		}

		// Only complete if the attack has finished and the out animation too
		if (!animationChanged)
		{
			m_state = State.Completing;
		}
	}

	private void Release()
	{
		// We immediately transition to out if we have no current attack. This
		// can happen if the user hits the flurry button real fast.
		if (m_currentAttack == null)
		{
			m_state = State.Completing;
		}
		else
		{
			// Out waits for the out animation to exit before Completing.
			m_state = State.Out;
		}
	}

	private void MoveToProgress(float a_progress)
	{
		// The curve value is clamped to 0..1 and scaled by the signed distance. Example: with 2.0
		// to travel and curve values of 0.25 then 0.6, the actor moves 0.5, then 0.7 more.
		float distance = Mathf.Clamp01(m_flurry.MoveCurve.Evaluate(a_progress)) * m_distanceToTravel;
		float differenceInDistance = distance - m_lastDistance;
		if (differenceInDistance != 0.0f)
		{
			// Need to do this every frame as we're tracking the target
			Vector3 moveThisFrame = m_direction * differenceInDistance;
			
			// Move
			m_navMeshAgent.Move(moveThisFrame);
		}
		m_lastDistance = distance;
	}

	private void TurnToProgress(float a_progress)
	{
		Transform actorTransform = this.Actor.transform;

		// How do we want to face now?
		Vector3 direction = new Vector3(m_direction.x, 0, m_direction.z).normalized;
		float currentAngle = MathUtils.QuickAngle(actorTransform.forward, direction);
		if (Vector3.Dot(actorTransform.right, direction) < 0)
			currentAngle = -currentAngle;

		// If it has changed quadrants, keep turning in the same direction
		if (currentAngle > 0.0f && m_turningAngle < 0)
		{
			currentAngle = -180.0f - currentAngle;
		}
		else if (currentAngle < 0.0f && m_turningAngle > 0)
		{
			currentAngle = 180.0f - currentAngle;
		}

		// Turns over 60 degrees rotate each frame by a progress-weighted share of the remaining
		// angle. Smaller ones rotate at up to 360 degrees per second. At full progress the actor
		// snaps to face the target.
		if (a_progress < 1.0f)
		{
			if (Mathf.Abs(m_turningAngle) > 60.0f)
			{
				float turnInThisFrame = currentAngle * a_progress;
				actorTransform.Rotate(0.0f, turnInThisFrame, 0.0f);
			}
			else
			{
				Quaternion lookingAt = Quaternion.LookRotation(direction);
				actorTransform.rotation = Quaternion.RotateTowards(actorTransform.rotation, lookingAt, 360.0f * Time.deltaTime);
			}
		}
		else
		{
			actorTransform.rotation = Quaternion.LookRotation(direction);
		}
	}

	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Only handle events from the last attack
		if (m_lastAttack == null || (!a_animatorEvents.IsEventFromState(m_lastAttack.Animation, a_animationEvent) && !a_animatorEvents.IsEventFromState(m_lastAttack.OutAnimation, a_animationEvent)))
			return;

		switch (a_animationEvent.stringParameter)
		{
		// A hit applies damage and time dilation, then opens the transition window.
		case "hit":
			OnHit();
			OnTimeDilation();
			OnTransition();
			break;
		case "transition":
			OnWaitForNextAttack();
			break;
		case "ponr":
			OnPointOfNoReturn();
			break;
		case "trail_start":
			OnTrailStart();
			break;
		case "trail_stop":
			OnTrailStop();
			break;
		// Accepted but ignored; dilation is handled on "hit".
		case "time_dilation":
			break;
		}
	}

	private void OnHit()
	{
		if (m_target != null)
		{
			CombatEffect.Apply(m_lastAttack, new CombatTarget(m_target), this.Actor.transform);
			m_lastAttack.Hit(m_target, true);
			InputHintsUI.StopHint(InputHintsUI.HintType.ArmorBreak);
		}
		else
		{
			// With no target, the effect is applied at the actor's own position.
			CombatEffect.Apply(m_lastAttack, new CombatTarget(this.Actor.transform.position), this.Actor.transform);
		}
	}

	private void OnTransition()
	{
		m_canDodge = true;
		m_canTransition = true;
	}

	private void OnWaitForNextAttack()
	{
		m_waitForNextAttack = true;
		m_lastPressTime = Time.time;
	}

	private void OnPointOfNoReturn()
	{
		m_hasReachedPointOfNoReturn = true;
	}

	private void OnTrailStart()
	{
		m_trail = true;
		if (!string.IsNullOrEmpty(m_lastAttack.TrailStart))
		{
			// UseShieldForTrail picks whether the shield or the weapon plays the trail effect.
			if (m_lastAttack.UseShieldForTrail)
			{
				Shield shield = this.Controller.Inventory.Shield;
				shield.EffectSet.Trigger(m_lastAttack.TrailStart, shield.Model);
			}
			else
			{
				Weapon weapon = this.Controller.Inventory.Weapon;
				weapon.EffectSet.Trigger(m_lastAttack.TrailStart, weapon.Model);
			}
		}
	}

	private void OnTrailStop()
	{
		m_trail = false;
		// Reached from Complete and SetAttack as well as the event, so every reference is
		// null-checked.
		if (m_lastAttack != null && !string.IsNullOrEmpty(m_lastAttack.TrailStop))
		{
			if (m_lastAttack.UseShieldForTrail)
			{
				Shield shield = this.Controller.Inventory.Shield;
				if (shield != null && shield.EffectSet != null && shield.Model != null)
				{
					shield.EffectSet.Trigger(m_lastAttack.TrailStop, shield.Model);
				}
			}
			else
			{
				Weapon weapon = this.Controller.Inventory.Weapon;
				if (weapon != null && weapon.EffectSet != null && weapon.Model != null)
				{
					weapon.EffectSet.Trigger(m_lastAttack.TrailStop, weapon.Model);
				}
			}
		}
	}

	private void OnTimeDilation()
	{
		TimeDilation dilation = m_lastAttack.GetComponent<TimeDilation>();
		if (dilation != null)
			dilation.Process();
	}

	/// <summary>
	/// A target qualifies only if it has Controller, Actor and Protection components, health above
	/// 0, and an IgnoreFlurry of 0 or less.
	/// </summary>
	private bool CheckTarget(Targetable a_target)
	{
		if (a_target == null)
			return false;

		Controller controller = a_target.GetComponent<Controller>();
		if (controller == null)
			return false;

		Actor targetActor = a_target.GetComponent<Actor>();
		if (targetActor == null)
			return false;

		Protection protection = a_target.GetComponent<Protection>();
		if (protection == null)
			return false;

		if (protection.Health <= 0)
			return false;
		
		if (controller.IgnoreFlurry > 0)
			return false;

		return true;
	}

	private bool IsFlurried(Controller a_controller, Actor a_actor)
	{
		// True if the controller reports being flurried or the actor is running an ActionFlurried.
		return a_controller.IsFlurried(0f) || a_actor.GetRunningAction<ActionFlurried>() != null;
	}

	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		// Applies only the root-motion position delta; the rotation delta is ignored because
		// TurnToProgress owns facing.
		this.ActorTransform.position += a_deltaPosition;
	}

	public int CheckCost
	{
		get
		{
			return 10;
		}
	}

	public bool Check()
	{
		// Uses the same press window as ProcessAttack and needs a valid target.
		if (InputManager.Instance.GetTimeSinceButtonPressed(InputButton.Stun) > m_buttonPressTime)
			return false;

		Targetable target = FindTarget();
		return CheckTarget(target);
	}

	public bool CanTransition { get { return m_canTransition; } }
	public bool HasReachedPointOfNoReturn { get { return m_hasReachedPointOfNoReturn; } }
	public Targetable Target { get { return m_target; } }

	public Targetable FindTarget()
	{
		PlayerController controller = this.Controller;
		if (controller == null)
			return null;

		Targetable ourTargetable = this.Targetable;
		if (ourTargetable == null)
			return null;

		Vector2 relative = InputManager.Instance.GetRelativeAxis(InputAxis.Move);
		Vector3 forward = new Vector3(relative.x, 0, relative.y).normalized;
		float addAngle = 0;
		// Without stick input the actor's forward is used, and the extra 360 degrees widens the
		// search angle.
		if (forward.magnitude == 0)
		{
			forward = this.transform.forward;
			addAngle = 360;
		}

		PlayerCombatFlurry flurry = this.Controller.Combat.Flurry;
		return TargetUtils.FindTarget(ourTargetable, forward, flurry.Range, flurry.Angle + addAngle, false, null, ActionMelee.Mode.Stun);
	}

	public int Repellent
	{
		get
		{
			if (m_currentAttack == null)
				return 0;
			if (m_flurry == null)
				return 0;
			// Returns 2 only while a finisher is the current attack, otherwise 0.
			return m_flurry.IsFinisher(m_currentAttack) ? 2 : 0;
		}
	}

	/// <summary>
	/// Attacking becomes Out through Release while an attack plays, or goes straight to Completing
	/// without one; Out becomes Completing when the last out animation exits.
	/// </summary>
	private enum State
	{
		Attacking,
		Out,
		Completing,
	}
}
