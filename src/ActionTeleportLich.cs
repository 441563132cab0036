/*
 * Evasive teleport that moves the actor to a navigation point at a set distance from whoever last
 * hit it. Begin rolls the chance, starts the cooldown, picks a point and hooks animator callbacks.
 * The move then happens at once, on the next Process, or on a "teleport" animation event. With an
 * out animation set, the actor is hidden below the navmesh until a coroutine triggers the out
 * animation, whose exit completes the action. Complete undoes all of this.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Fentera;
using Fentera.Cameras;

public class ActionTeleportLich : Action, IActionCondition, IActionEvade
{
	#region Editor Variables
	[SerializeField]
	private CombatEffectContainer m_preEffects = null;

	[SerializeField]
	private CombatEffectContainer m_postEffects = null;

	[SerializeField]
	private string m_animation = "Teleport";

	[SerializeField]
	private string m_animationOut = default;

	[SerializeField]
	private float m_cooldown;

	[SerializeField]
	private Vector2 m_distanceFromAttacker;

	[SerializeField]
	private float m_chance = 1.0f;

	[SerializeField]
	private bool m_waitForNextFrame;

	[SerializeField]
	private bool m_waitForAnimEvent;

	[SerializeField]
	private float m_disappearTime = 1.0f;

	#endregion
	#region Private/Protected Variables
	/// <summary>
	/// Time.time after which Check allows the action again.
	/// </summary>
	private float m_nextAvailableTime;
	private Vector3 m_teleportPosition;
	private Vector3 m_teleportDirection;
	private bool m_teleported = false;
	private bool m_invisible = false;
	/// <summary>
	/// True when there is no pending reappearance to undo; set false only while the actor is
	/// hidden.
	/// </summary>
	private bool m_reappearCleanedUp = true;
	/// <summary>
	/// Agent base offset saved before hiding, restored on reappearance.
	/// </summary>
	private float m_baseOffset = 0.0f;
	#endregion
	#region Properties / Accessors
	//	Properties
	//	-------------------------------------------------------------------------------
	public AIController Controller
	{
		get { return Actor.GetComponent<AIController>(); }
	}

	public Targetable Targetable
	{
		get { return Actor.GetComponent<Targetable>(); }
	}

	private AnimatorProxy Animator
	{
		get { return Controller.Animator; }
	}

	private bool IsCoolingDown
	{
		get { return (m_nextAvailableTime > Time.time); }
	}

	private float Cooldown
	{
		get { return m_cooldown * (float)Controller.CooldownMultiplier; }
	}

	public int CheckCost => 2;

	// IActionEvade Implementation
	public bool Vulnerable => (m_teleported && (m_invisible == false));		// during teleport you're vulnerable after invisibility has expired

	#endregion
	#region Public Methods
	public override bool Begin()
	{
		if (base.Begin() == false)
			return false;

		// skip, use our chance to evade
		if (Random.Range(0.0f, 1.0f) > m_chance)
		{
			Complete();
			return false;
		}

		m_invisible = false;

		// see where the attack came from
		Vector3 attackerPosition = Vector3.zero;
		StimulusHit hitStimulus = Actor.ActiveStimulus as StimulusHit;
		// Without a hit stimulus, the last hit recorded by a running ActionHitByCount gives the
		// attacker position, or it stays at the world origin.
		if (hitStimulus == null)
		{
			ActionHitByCount hitCountAction = Actor.GetRunningAction<ActionHitByCount>();

			Hit? lastHitBy = hitCountAction.LastHitBy;
			if (lastHitBy.HasValue)
			{
				Hit hit = lastHitBy.Value;
				attackerPosition = hit.Position;
			}
		}
		else
		{
			attackerPosition = hitStimulus.Effect.Source.transform.position;
		}

		// The cooldown starts here, so it also applies when no navigation point is found below.
		m_nextAvailableTime = Time.time + Cooldown;

		List<Vector3> possibleTeleportPositions = LevelManager.Instance.CurrentLevel.GetNavPointsInRange(attackerPosition, m_distanceFromAttacker);

		List<Vector3> visibleTeleportPositions = new List<Vector3>();
		for (int i = 0; i < possibleTeleportPositions.Count; ++i)
		{
			Vector3 teleportPosition = possibleTeleportPositions[i];
			// A zero-size box tests only whether the point itself is inside the camera frustum.
			Bounds checkBounds = new Bounds(teleportPosition, Vector3.zero);
			if (PlayerCamera.Instance.IsWithinFrustum(checkBounds))
			{
				visibleTeleportPositions.Add(teleportPosition);
			}
		}

		// If no point is on screen, one random off-screen point is used instead.
		if (visibleTeleportPositions.Count == 0 && possibleTeleportPositions.Count > 0)
		{
			int teleportIndex = Random.Range(0, possibleTeleportPositions.Count);
			visibleTeleportPositions.Add(possibleTeleportPositions[teleportIndex]);
		}


		AnimatorProxy animator = Animator;
		animator.Trigger(m_animation);
		animator.SetStateExitedDelegate(m_animation, new AnimatorProxy.AnimationExitedDelegate(OnAnimationExit));

		if (string.IsNullOrEmpty(m_animationOut) == false)
		{	
			animator.SetStateExitedDelegate(m_animationOut, new AnimatorProxy.AnimationExitedDelegate(OnAnimationOutExit));
		}

		AnimatorEvents events = AnimatorEvents.Get(animator);
		events.OnAnimationEvent += OnAnimationEvent;

		//	Listen for deltas if we are using delta movement option
		AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		if (animatorMove != null)
			animatorMove.OnMove += OnDeltaMove;

		if (visibleTeleportPositions.Count > 0)
		{
			int teleportIndex = Random.Range(0, visibleTeleportPositions.Count);
			m_teleportPosition = visibleTeleportPositions[teleportIndex];
			m_teleportDirection = attackerPosition - m_teleportPosition;
			m_teleportDirection.y = 0.0f;
			m_teleportDirection.Normalize();

			m_teleported = false;
			// When either wait flag is set, the move is deferred: to Process for next frame, or to
			// the animation event when waitForAnimEvent is set, which takes precedence.
			if (m_waitForNextFrame == false && m_waitForAnimEvent == false)
			{
				DoTeleport();
			}
		}
		else
		{
			// No navigation point in range ends the action, and Complete removes the hooks added
			// above.
			Complete();
			return false;
		}

		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
			return false;

		if (m_teleported == false &&
			m_waitForNextFrame &&
			m_waitForAnimEvent == false)
		{
			DoTeleport();
		}

		return true;
	}

	private void DoTeleport()
	{
		// Process and the animation event can both reach this; only the first call per Begin moves
		// the actor.
		if (m_teleported)
			return;

		m_teleported = true;

		Targetable targetable = Targetable;
		AIController moveController = Controller;

		if (m_preEffects != null)
		{
			CombatTarget target = new CombatTarget(Targetable);
			m_preEffects.Apply(target, moveController.transform);
		}

		NavMeshAgent navMeshAgent = moveController.GetComponent<NavMeshAgent>();
		// Avoidance is off and priority raised only around Teleport; afterwards the type is set to
		// low quality and the saved priority restored.
		navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		int savedAvoidancePriority = navMeshAgent.avoidancePriority;
		navMeshAgent.avoidancePriority = 99;
		moveController.Teleport(null, m_teleportPosition, Quaternion.LookRotation(m_teleportDirection));
		navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		navMeshAgent.avoidancePriority = savedAvoidancePriority;

		if (string.IsNullOrEmpty(m_animationOut) == false)
		{
			m_invisible = true;

			m_baseOffset = navMeshAgent.baseOffset;
			// Hiding pushes the agent's model far below the ground instead of disabling it, so the
			// action can keep running while unseen.
			navMeshAgent.baseOffset = -1000;

			m_reappearCleanedUp = false;

			moveController.SetIndicatorsVisible(false);

			StartCoroutine(WaitForReappear());
		}
		else if (m_postEffects != null)
		{
			CombatTarget target = new CombatTarget(targetable);
			m_postEffects.Apply(target, moveController.transform);
		}
	}

	private IEnumerator WaitForReappear()
	{
		// Post effects fire once, on the first frame later than one second before reappearing. If
		// m_disappearTime is 1, that is the frame after the start. If it is zero or less, the loop
		// never runs and they are not applied.
		var continueTime = Time.time + m_disappearTime;
		var postEffectsTime = continueTime - 1.0f;
		var postEffectsDone = false;

		while (Time.time < continueTime)
		{
			if (postEffectsDone == false && Time.time > postEffectsTime)
			{
				postEffectsDone = true;

				if (m_postEffects != null)
				{
					CombatTarget target = new CombatTarget(Targetable);
					m_postEffects.Apply(target, Controller.transform);
				}
			}

			yield return null;
		};

		ReappearCleanUp();

		Animator.Trigger(m_animationOut);
	}

	private void ReappearCleanUp()
	{
		// The flag makes this run once per hide, whether reached from the coroutine or from
		// Complete.
		if (m_reappearCleanedUp)
			return;

		var moveController = Controller;
		moveController.SetIndicatorsVisible(true);

		m_reappearCleanedUp = true;

		var navMeshAgent = moveController.GetComponent<NavMeshAgent>();
		navMeshAgent.baseOffset = m_baseOffset;

		m_invisible = false;
	}

	public override void Complete()
	{
		// Cleanup runs before coroutines are stopped, so completing while hidden still restores
		// the offset and indicators.
		ReappearCleanUp();
		StopAllCoroutines();

		//	Cleanup
		AnimatorProxy animator = Animator;

		// animation exit
		animator.SetStateExitedDelegate(m_animation, null);

		if (string.IsNullOrEmpty(m_animationOut) == false)
		{
			animator.SetStateExitedDelegate(m_animationOut, null);
			animator.ResetTrigger(m_animationOut);
		}

		// animation triggers
		animator.ResetTrigger(m_animation);

		// animator events
		AnimatorEvents events = AnimatorEvents.Get(animator);
		events.OnAnimationEvent -= OnAnimationEvent;

		//	De-listen for deltas
		AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		if (animatorMove != null)
			animatorMove.OnMove -= OnDeltaMove;

		base.Complete();
	}
	#endregion
	#region Protected / Private Methods
	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		// With an out animation, completion waits for that animation's exit instead.
		if(!string.IsNullOrEmpty(m_animationOut))
			return;

		Complete();
	}

	private void OnAnimationOutExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}

	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		if (a_animatorEvents.IsEventFromState(m_animation, a_animationEvent) == false)
			return;

		switch (a_animationEvent.stringParameter)
		{
			case "teleport":
				DoTeleport();
				break;
		}
	}

	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		// Applies root-motion deltas from the animator straight to the actor transform.
		Transform t = ActorTransform;
		t.SetPositionAndRotation(t.position + a_deltaPosition, t.rotation * a_deltaRotation);
	}

	public bool Check()
	{
		if (IsCoolingDown) // Action is on cooldown
			return false;

		// We need to make sure the boss is fully alive to move, otherwise we trigger a cutscene
		Destroyable destroyable = Actor.GetComponent<Destroyable>();
		if (destroyable != null && destroyable.IsDead)
		{
			return false;
		}

		return true;
	}

	// IActionEvade Implementation
	public void ConsumeEvade()
	{
	}

	#endregion
}
