/*
 * Runs a player actor's spawn from start to finish. Begin hooks root motion and animation events,
 * then SetSpawnAnims either picks the spawn or showcase state or, when the active game state is
 * not an ISpawnDelay, plays idle and schedules Complete. Process fires the chosen trigger once,
 * when the delay state allows it. The action ends when the registered state exits or the timer
 * runs out, and Complete removes what Begin added. SpawnAll and SpawnNonVisible create the actor's
 * equipment, modifiers, utilities and rule changes, and nothing in the animation flow calls them.
 */
using UnityEngine;
using System;
using Fentera;

public class ActionSpawn : Fentera.Action
{
	#region Name Constants
	public static readonly string SPAWN_WEAPON = "SpawnWeapon";
	public static readonly string SPAWN_SHIELD = "SpawnShield";
	public static readonly string SPAWN_HELM = "SpawnHelm";
	public static readonly string SPAWN_ARMOR = "SpawnArmour";
	#endregion

	#region Parameters
	/// <summary>
	/// Trigger and state name for the normal spawn. Complete always clears this state's exit
	/// delegate and trigger, whichever animation was chosen.
	/// </summary>
	[SerializeField] string m_animation = "Spawn";
	/// <summary>
	/// Used only when the active game state is not an ISpawnDelay, in place of waiting for a spawn.
	/// </summary>
	[SerializeField] string m_idleAnimation = "Idle"; 
	#endregion

	#region Private Members
	/// <summary>
	/// Chooses which trigger Process fires, and lets OnAnimationEvent accept events from the
	/// showcase state.
	/// </summary>
	private bool m_isShowCase;
	private string m_currentAnimation;
	private Controller m_controller;
	/// <summary>
	/// Only assigned while the state is GameState_Level_In, so outside that state it keeps the
	/// value from an earlier call.
	/// </summary>
	private string m_showCaseAnimation;
	/// <summary>
	/// Latches true when the spawn trigger fires, so Process fires it at most once.
	/// </summary>
	private bool m_animationStarted;
	#endregion

	#region Action Interface
	/// <summary>
	/// Looked up with GetComponent on every access. Start caches it in m_controller for the effect
	/// handlers.
	/// </summary>
	private PlayerController Controller
	{
		get { return this.Actor.GetComponent<PlayerController>(); }
	}

	private AnimatorProxy Animator
	{
		get { return Controller.Animator; }
	}

	private UnityEngine.AI.NavMeshAgent NavMeshAgent
	{
		get { return this.Actor.GetComponent<UnityEngine.AI.NavMeshAgent>(); }
	}

	private Inventory Inventory
	{
		get { return Controller.Inventory; }
	}

	private Modifiers Modifiers
	{
		get { return Controller.Modifiers; }
	}

	private Utilities Utilities
	{
		get { return Controller.Utilities; }
	}

	private RuleChanges RuleChanges
	{
		get { return Controller.RuleChanges; }
	}
	#endregion

	#region MonoBehavior Implementation
	protected override void Start()
	{
		base.Start();
		m_controller = this.Controller;
	}
	#endregion

	#region Action Implementation
	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}

		AnimatorProxy animatorProxy = this.Animator;
		if (animatorProxy != null && animatorProxy.Animator != null)
		{
			AnimatorMove animatorMove = animatorProxy.Animator.GetComponent<AnimatorMove>();
			if (animatorMove != null)
			{
				// Root motion deltas from AnimatorMove are applied to the actor through
				// OnDeltaMove for as long as the action runs.
				animatorMove.OnMove += OnDeltaMove;
			}
		}

		AnimatorEvents events = AnimatorEvents.Get(this.Animator);
		events.OnAnimationEvent += OnAnimationEvent;

		// Runs after both subscriptions, so a Complete it schedules has handlers to remove.
		SetSpawnAnims();

		return true;
	}

	public void SetSpawnAnims()
	{
		m_isShowCase = false;

		// Determine the proper animation, either spawn or show case.
		AnimatorProxy animatorProxy = this.Animator;
		// Under a spawn delay, only the exit delegate is registered here. The trigger itself is
		// fired later by Process.
		ISpawnDelay gameState = Game.Instance.ActiveGameState as ISpawnDelay;
		if (gameState != null)
		{
			// if spawn is delayed, shapshot the current showcase animation in case new mods are picked
			GameState_Level_In gameLevelIn = Game.Instance.ActiveGameState as GameState_Level_In;
			if(gameLevelIn != null)
				m_showCaseAnimation = gameLevelIn.PlayerShowCaseAnim;
			
			// A null or empty showcase name falls back to the normal spawn. For example,
			// PlayerShowCaseAnim "" gives m_isShowCase false and animName "Spawn".
			m_isShowCase = !string.IsNullOrEmpty(m_showCaseAnimation);

			string animName = m_isShowCase ? m_showCaseAnimation : m_animation;
			animatorProxy.SetStateExitedDelegate(animName, OnAnimationExit);
		}
		else
		{
			Animator.Trigger(m_idleAnimation);
			// No exit delegate is registered in this branch, so the action ends through this timed
			// Complete. Process sees no delay state and may fire the spawn trigger during the 0.1
			// s, and Complete then resets that trigger.
			Invoke("Complete", 0.1f);
		}
	}

	public override bool Process()
	{
		if(!base.Process())
		{
			return false;
		}

		if(!m_animationStarted)
		{
			ISpawnDelay gameState = Game.Instance.ActiveGameState as ISpawnDelay;
			// A normal spawn starts on StartSpawn alone. StartShowCaseSpawn starts only a showcase
			// spawn.
			if(gameState == null || gameState.StartSpawn || ((m_isShowCase && gameState.StartShowCaseSpawn)))
			{
				m_animationStarted = true;
				Animator.Trigger(m_isShowCase ? m_showCaseAnimation : m_animation);
			}
		}

		return true;
	}

	public override void Complete()
	{
		// Cancels a pending timed Complete, so an exit-driven Complete is not followed by a second
		// one.
		base.CancelInvoke();

		NavMeshAgent.isStopped = true;

		AnimatorProxy animatorProxy = this.Animator;
		if (animatorProxy != null)
		{
			AnimatorMove animatorMove = animatorProxy.Animator.GetComponent<AnimatorMove>();
			if (animatorMove != null)
			{
				animatorMove.OnMove -= OnDeltaMove;
			}
		}

		// Both possible states are cleared, because which one was chosen is kept only as a flag.
		// The showcase state is skipped when its name is empty.
		animatorProxy.SetStateExitedDelegate(m_animation, null);
		animatorProxy.ResetTrigger(m_animation);
		if (!string.IsNullOrEmpty(m_showCaseAnimation))
		{
			animatorProxy.SetStateExitedDelegate(m_showCaseAnimation, null);
			animatorProxy.ResetTrigger(m_showCaseAnimation);
		}

		AnimatorEvents events = AnimatorEvents.Get(animatorProxy);
		events.OnAnimationEvent -= OnAnimationEvent;

		base.Complete();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Creates the four visible equipment pieces, then the non-visible set.
	/// </summary>
	public void SpawnAll()
	{
		this.Inventory.CreateArmour();
		this.Inventory.CreateHelm();
		this.Inventory.CreateShield();
		this.Inventory.CreateWeapon();
		
		SpawnNonVisible();
	}

	public void SpawnNonVisible()
	{
		this.Inventory.CreateNonVisibleEquipment();
		this.Modifiers.CreateBlessings();
		this.Modifiers.CreateCurses();
		this.Utilities.CreateUtilityModifiers();
		this.RuleChanges.CreateRuleChanges();
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Any exit of a registered state ends the action. The state info is ignored.
	/// </summary>
	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}
	#endregion

	#region Animation Events
	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Events from other states, such as idle, are dropped. Showcase-state events count only
		// while m_isShowCase is set.
		if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent) &&
			!(m_isShowCase && a_animatorEvents.IsEventFromState(m_showCaseAnimation, a_animationEvent)))
		{
			return;
		}

		// The event's string parameter picks the handler. Unknown strings are ignored.
		switch (a_animationEvent.stringParameter)
		{
			case "spawn": 			OnSpawn();			break;
			case "spawn_equipment": OnSpawnEquipment();	break;
			case "title": 			OnTitle();			break;
		}
	}

	/// <summary>
	/// Relies on m_controller having been cached in Start.
	/// </summary>
	private void OnSpawn()
	{
		m_controller.EffectSet.Trigger("spawn", m_controller.Model);
	}

	private void OnSpawnEquipment()
	{
		m_controller.EffectSet.Trigger("spawn_equipment", m_controller.Model);
	}

	/// <summary>
	/// The title is passed on only while the active state is GameState_Level_In.
	/// </summary>
	private void OnTitle()
	{
		GameState_Level_In gameLevelIn = Game.Instance.ActiveGameState as GameState_Level_In;
		if (gameLevelIn != null)
		{
			gameLevelIn.OnShowCaseTitle();
		}
	}
	#endregion

	#region AnimationHelpers
	/// <summary>
	/// Restores normal playback speed. This class never lowers it.
	/// </summary>
	public void Resume()
	{
		Animator unityAnimator = Animator.Animator;
		if(unityAnimator != null)
		{
			unityAnimator.speed = 1f;
		}
	}
	#endregion

	#region Animation Events
	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		Transform transform = this.ActorTransform;
		// Position delta is added in world space. Rotation is post-multiplied, so the delta turns
		// the actor about its own axes.
		transform.SetPositionAndRotation(transform.position + a_deltaPosition, transform.rotation * a_deltaRotation);
	}
	#endregion
}
