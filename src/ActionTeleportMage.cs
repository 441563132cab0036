/*
 * Teleport that moves the actor straight away from whoever last hit it, by a random distance
 * within m_distanceFromAttacker. Begin starts the cooldown, applies pre effects, computes the
 * offset and triggers the animation. A "teleport" animation event performs the move and applies
 * post effects, and the animation state's exit completes the action.
 */
using UnityEngine;
using Fentera;

public class ActionTeleportMage : Action, IActionCondition
{
	#region Editor Variables
	[SerializeField]
	private CombatEffectContainer m_preEffects = null;

	[SerializeField]
	private CombatEffectContainer m_postEffects = null;

	[SerializeField]
	private string m_animation = "Teleport";

	[SerializeField]
	private float m_cooldown;

	[SerializeField]
	private Vector2 m_distanceFromAttacker;

	#endregion
	#region Private/Protected Variables
	float m_nextAvailableTime;
	private Vector3 m_teleportOffset;
	private Vector3 m_teleportDirection;
	private bool m_teleported = false;
	#endregion
	#region Properties / Accessors
	//	Properties
	//	-------------------------------------------------------------------------------
	public AIController Controller
	{
		get
		{
			return Actor.GetComponent<AIController>();
		}
	}

	public Targetable Targetable
	{
		get
		{
			return Actor.GetComponent<Targetable>();
		}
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

	#endregion
	#region Public Methods

	public override bool Begin()
	{
		if (!base.Begin())
			return false;


		AIController moveController = Controller;
		Targetable targetable = Targetable;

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

		// Unlike the move itself, the cooldown and pre effects happen as soon as Begin succeeds,
		// even if the animation event never fires.
		m_nextAvailableTime = Time.time + Cooldown;

		if (m_preEffects != null)
		{
			CombatTarget target = new CombatTarget(targetable);
			m_preEffects.Apply(target, moveController.transform);
		}

		m_teleported = false;

		// Height is dropped so the move and facing stay horizontal.
		m_teleportDirection = attackerPosition - moveController.transform.position;
		m_teleportDirection.y = 0.0f;
		m_teleportDirection.Normalize();

		// The offset points away from the attacker. Attacker at (0,0,10), actor at origin, range
		// (3,5) rolling 4: direction (0,0,1), offset (0,0,-4).
		m_teleportOffset = m_teleportDirection * -1.0f * UnityEngine.Random.Range(m_distanceFromAttacker.x, m_distanceFromAttacker.y);


		AnimatorProxy animator = Animator;
		animator.Trigger(m_animation);
		animator.SetStateExitedDelegate(m_animation, new AnimatorProxy.AnimationExitedDelegate(OnAnimationExit));

		AnimatorEvents events = AnimatorEvents.Get(animator);
		events.OnAnimationEvent += OnAnimationEvent;

		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
			return false;


		return true;
	}


	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Events from other animator states are ignored, so the move happens only during this
		// action's animation.
		if (a_animatorEvents.IsEventFromState(m_animation, a_animationEvent) == false)
			return;

		switch (a_animationEvent.stringParameter)
		{
			case "teleport":
				DoTeleport();
				break;
		}
	}

	private void DoTeleport()
	{
		// Repeated events within one run move the actor only once.
		if (m_teleported)
			return;


		m_teleported = true;

		AIController moveController = Controller;
		Targetable targetable = Targetable;

		// The offset fixed at Begin is added to the position at event time, and the actor turns to
		// face the attacker's former direction.
		moveController.Teleport(null, moveController.transform.position + m_teleportOffset, Quaternion.LookRotation(m_teleportDirection));

		if (m_postEffects != null)
		{
			CombatTarget target = new CombatTarget(targetable);
			m_postEffects.Apply(target, moveController.transform);
		}
	}

	/// <summary>
	/// Detaches the exit callback, trigger and event handler added in Begin; without this the
	/// handler would keep reacting after the action ends.
	/// </summary>
	public override void Complete()
	{
		//	Cleanup
		AnimatorProxy animator = Animator;

		// animation exit
		animator.SetStateExitedDelegate(m_animation, null);

		// animation triggers
		animator.ResetTrigger(m_animation);

		// animator events
		AnimatorEvents events = AnimatorEvents.Get(animator);
		events.OnAnimationEvent -= OnAnimationEvent;

		base.Complete();
	}
	#endregion
	#region Protected / Private Methods

	/// <summary>
	/// Ends the action when the teleport animation state exits, whether or not the move took place.
	/// </summary>
	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}


	/// <summary>
	/// Blocks the action during cooldown and while the actor is dead; an actor without a
	/// Destroyable counts as alive.
	/// </summary>
	public bool Check()
	{
		if (IsCoolingDown) // Action is on cooldown
			return false;

		// We need to make sure the boss is fully alive to move, otherwise we trigger a cutscene
		Destroyable destroyable = Actor.GetComponent<Destroyable>();
		if(destroyable != null && destroyable.IsDead)
        {
			return false;
        }

		return true;
	}
	#endregion
}
