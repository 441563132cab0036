/*
 * Plays the boss's leap from the arena up to a throne and back down as one action, driven mostly
 * by animator callbacks. Begin starts the leap-up animation and subscribes handlers for state
 * exits, animation events and root motion. The leap-up exit, or a teleport event, moves the actor
 * to the throne point, and the landing exit enables the leap down. Process holds the leap down
 * until the linked ActionKallasBossFight reports FightBoss, and meanwhile steers a turn parameter
 * toward the player. The leap-down hit applies a combat effect once, and that animation's exit
 * completes the action, which removes every subscription.
 */
using Fentera;
using UnityEngine;
using UnityEngine.AI;

public class ActionKallasPhaseLeap : Action
{
	[SerializeField]
	private string m_animationLeapUpIn = "LeapUpIn";

	[SerializeField]
	private string m_animationLeapUpLand = "LeapUpLand";

	[SerializeField]
	private string m_animationLeapDown = "LeapDownLand";

	[SerializeField]
	private string m_animationEventsTag = "LeapUpDown";

	[SerializeField]
	private ActionKallasBossFight m_kallasBossFight;

	[SerializeField]
	private CombatEffectContainer m_leapDownEffect;

	[SerializeField]
	private float m_turnAngle = 120f;

	private AIController m_controller;

	protected Targetable m_targetable;

	private PlayerController m_player;

	/// <summary>
	/// Time the parry window opened; null while it is closed, so closing twice does nothing.
	/// </summary>
	private float? m_parryTime;

	private bool m_hasHit;

	private bool m_canLeapDown;

	private bool m_onThrone;

	/// <summary>
	/// Allows one teleport per leap. The leap-up exit and a teleport animation event both call
	/// OnTeleport, and only the first gets through. Process re-arms it before the leap down.
	/// </summary>
	private bool m_canTeleport;

	private float m_animatorVariableTurnDirection;

	private AnimatorProxy Animator => m_controller.Animator;

	public Model Model => m_controller.Model;

	public EffectSet EffectSet => m_controller.EffectSet;

	protected override void Start()
	{
		base.Start();
		m_controller = Actor.GetComponent<AIController>();
		m_targetable = Actor.GetComponent<Targetable>();
	}

	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}
		m_hasHit = false;
		m_canLeapDown = false;
		m_onThrone = false;
		m_canTeleport = true;
		m_parryTime = null;
		m_player = Player.Instance.PlayerController;
		AnimatorProxy animator = Animator;
		animator.Trigger(m_animationLeapUpIn);
		animator.SetStateExitedDelegate(m_animationLeapUpIn, OnLeapUpInAnimationExit);
		animator.SetStateExitedDelegate(m_animationLeapUpLand, OnLeapUpLandAnimationExit);
		animator.SetStateExitedDelegate(m_animationLeapDown, OnLeapDownAnimationExit);
		// AlwaysAnimate keeps the animator, its events and its exit callbacks running while the
		// boss is off screen, so the sequence does not stall. The landing and leap-down exits
		// restore CullUpdateTransforms.
		Animator.Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
		// Combine adds this handler next to any existing ones. Complete removes it with
		// Delegate.Remove, which matches because a new delegate for the same method on the same
		// instance compares equal.
		animatorEvents.OnAnimationEvent = (AnimatorEvents.AnimationEventDelegate)System.Delegate.Combine(animatorEvents.OnAnimationEvent, new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent));
		AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		animatorMove.OnMove = (AnimatorMove.MoveDelegate)System.Delegate.Combine(animatorMove.OnMove, new AnimatorMove.MoveDelegate(OnDeltaMove));
		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}
		// The leap down waits on the throne until the fight reports FightBoss. Clearing
		// m_canLeapDown makes the trigger fire once, and re-arming m_canTeleport lets the next
		// teleport carry the boss back to the arena.
		if (m_canLeapDown && m_kallasBossFight.State == BossBattleManager.State.FightBoss)
		{
			Animator.Trigger(m_animationLeapDown);
			Animator.Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
			m_canLeapDown = false;
			m_canTeleport = true;
		}
		// m_onThrone stays set from the throne landing until the next Begin, so turn steering
		// keeps running through the leap down.
		if (m_onThrone && m_player != null)
		{
			Transform transform = ActorTransform;
			Vector3 vector = m_player.transform.position - transform.position;
			vector.y = 0f;
			vector.Normalize();
			// A zero vector (player straight above or below) stays zero after Normalize and is
			// skipped, as are paused frames with zero deltaTime.
			if (vector.sqrMagnitude > 0f && Time.deltaTime > 0f)
			{
				Vector3 forward = transform.forward;
				float angle = MathUtils.QuickAngle(forward, vector);
				if (angle > 1f)
				{
					if (Vector3.Dot(transform.right, vector) < 0f)
					{
						angle = 0f - angle;
					}
					// The angle is signed by the player's side and scaled by m_turnAngle. A player
					// 60 to the left with the default 120 gives -0.5; anything past 120 clamps to
					// ±1.
					SetAnimatorVariableTurnDirection(Mathf.Clamp(angle / m_turnAngle, -1f, 1f));
				}
				else
				{
					SetAnimatorVariableTurnDirection(0f);
				}
			}
		}
		return true;
	}

	public override void Complete()
	{
		AnimatorProxy animator = Animator;
		animator.SetStateExitedDelegate(m_animationLeapUpIn, null);
		animator.SetStateExitedDelegate(m_animationLeapUpLand, null);
		animator.SetStateExitedDelegate(m_animationLeapDown, null);
		// Clears a pending leap-down trigger so it cannot fire after the action has ended.
		animator.ResetTrigger(m_animationLeapDown);
		AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent = (AnimatorEvents.AnimationEventDelegate)System.Delegate.Remove(animatorEvents.OnAnimationEvent, new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent));
		AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		animatorMove.OnMove = (AnimatorMove.MoveDelegate)System.Delegate.Remove(animatorMove.OnMove, new AnimatorMove.MoveDelegate(OnDeltaMove));
		// Stops a melee effect left running if the action ends while the parry window is open.
		OnParryWindowClose();
		base.Complete();
	}

	private void SetAnimatorVariableTurnDirection(float a_value)
	{
		// Skips the animator call when the value is unchanged.
		if (m_animatorVariableTurnDirection != a_value)
		{
			m_animatorVariableTurnDirection = a_value;
			Animator.SetFloat(UnityEngine.Animator.StringToHash("TurnDirection"), a_value);
		}
	}

	private void OnLeapUpInAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		OnTeleport();
	}

	private void OnLeapUpLandAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		m_canLeapDown = true;
		m_onThrone = true;
		Animator.Animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
	}

	private void OnLeapDownAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		// OnHit is guarded by m_hasHit. If a hit event already fired, the effect is not applied
		// twice; otherwise this makes sure it is applied once.
		OnHit();
		Complete();
		Animator.Animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
	}

	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Only events from states tagged with m_animationEventsTag are handled, and unknown
		// parameter strings are ignored. Both "parry" and "parry_open" open the window.
		if (!a_animatorEvents.IsEventFromState(m_animationEventsTag, a_animationEvent))
		{
			return;
		}
		string stringParameter = a_animationEvent.stringParameter;
		if (!(stringParameter == "hit"))
		{
			if (stringParameter == "teleport")
			{
				OnTeleport();
			}
			else if (!(stringParameter == "parry"))
			{
				if (!(stringParameter == "parry_open"))
				{
					if (stringParameter == "parry_close")
					{
						OnParryWindowClose();
					}
					else if (stringParameter == "leap_down_VO")
					{
						BossBattleManager.Instance.OnKallasLeapDownVO();
					}
					else if (stringParameter == "leap_up_VO")
					{
						BossBattleManager.Instance.OnKallasLeapUpVO();
					}
				}
				else
				{
					OnParryWindowOpen();
				}
			}
			else
			{
				OnParryWindowOpen();
			}
		}
		else
		{
			OnHit();
		}
	}

	private void OnHit()
	{
		if (!m_hasHit)
		{
			m_hasHit = true;
			CombatEffect.Apply(m_leapDownEffect, new CombatTarget(m_targetable), ActorTransform);
			OnParryWindowClose();
			BossBattleManager.Instance.OnKallasLeapDown();
		}
	}

	private void OnTeleport()
	{
		if (!m_canTeleport)
		{
			return;
		}
		m_canTeleport = false;
		StopAllCoroutines();
		// One method covers both directions: before the throne landing it moves to the throne, and
		// after it back to the arena.
		if (m_onThrone)
		{
			LeapToArena();
		}
		else
		{
			LeapToThrone();
		}
	}

	private void LeapToArena()
	{
		NavMeshAgent navMeshAgent = m_controller.GetComponent<NavMeshAgent>();
		Transform bossJumpIn = BossBattleManager.Instance.BossJumpIn;
		m_controller.transform.position = bossJumpIn.position;
		m_controller.transform.rotation = bossJumpIn.rotation;
		// The agent is disabled before the move to the throne and enabled only after placement at
		// the jump-in point, so it stays off while the boss is on the throne.
		navMeshAgent.enabled = true;
	}

	private void LeapToThrone()
	{
		NavMeshAgent navMeshAgent = m_controller.GetComponent<NavMeshAgent>();
		navMeshAgent.enabled = false;
		Transform bossJumpOut = BossBattleManager.Instance.BossJumpOut;
		m_controller.transform.position = bossJumpOut.position;
		m_controller.transform.rotation = bossJumpOut.rotation;
	}

	private void OnParryWindowOpen()
	{
		m_parryTime = Time.time;
		CombatUtils.StartMeleeEffect(EffectSet, Model);
	}

	private void OnParryWindowClose()
	{
		if (m_parryTime.HasValue)
		{
			CombatUtils.StopMeleeEffect(EffectSet, Model);
			m_parryTime = null;
		}
	}

	/// <summary>
	/// Applies root motion by hand: the animation's position delta is added, and its rotation delta
	/// is composed onto the current rotation.
	/// </summary>
	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		Transform actorTransform = ActorTransform;
		actorTransform.SetPositionAndRotation(actorTransform.position + a_deltaPosition, actorTransform.rotation * a_deltaRotation);
	}
}
