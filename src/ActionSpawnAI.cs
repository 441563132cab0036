/*
 * Runs an AI actor's spawn, which ends only when two things have happened: the chosen spawn state
 * has exited and the level has reached play or pause with input unblocked. Begin resets per-run
 * flags and picks one path. If the level is already live, it plays the infinite animation at once;
 * otherwise it holds idle and registers the showcase or normal state. Process fires the held
 * trigger when the ISpawnDelay state allows it, raises a flying agent, and polls for the level
 * transition. OnSpawnComplete and OnTransitionComplete each set their flag and call Complete only
 * if the other flag is already set. Other actions steer a run through StartRotation,
 * ForceShowCase, WaitForAnimation and SwitchToShowCase.
 */
using UnityEngine;
using System;
using Fentera;

public class ActionSpawnAI : Fentera.Action
{
	#region Parameters
	[SerializeField] string m_animation = "Spawn";
	[SerializeField] string m_showCaseAnimation = "SpawnIntro";
	/// <summary>
	/// Used when Begin finds the level already in play or pause with input unblocked. It is
	/// triggered immediately rather than waiting for Process.
	/// </summary>
	[SerializeField] string m_infiniteAnimation = "SpawnInfinite";
	/// <summary>
	/// Idle trigger that holds a showcase actor until Process fires the spawn trigger. The next
	/// field is the idle trigger for the normal path.
	/// </summary>
	[SerializeField] string m_idleAnimation = "Idle";
	[SerializeField] string m_idleNormalAnimation = "Idle";
	[SerializeField] bool m_Flying = false;
	[SerializeField] float m_flyHeight = 3f;
	/// <summary>
	/// Process lerps the agent's baseOffset from 0 to m_flyHeight over this many seconds from
	/// Begin. With height 3 and time 1, it is 1.5 at 0.5 s and stays 3 once t clamps at 1. A value
	/// of 0 skips the lerp, so only Complete sets the height.
	/// </summary>
	[SerializeField] float m_flyToHeightTime = 1f;
	[SerializeField] string m_spawnEffect;
	/// <summary>
	/// Triggered in Begin only for a showcase. The same name with "_stop" appended is triggered
	/// when the showcase animation starts.
	/// </summary>
	[SerializeField] string m_preSpawnEffect;
	[SerializeField] string[] m_toggleOnAttachments;
	[SerializeField] string[] m_toggleOffAttachments;
	/// <summary>
	/// The on state activates m_toggleOnAttachments and deactivates m_toggleOffAttachments, and the
	/// off state does the reverse. This flag picks which state Complete leaves them in.
	/// </summary>
	[SerializeField] bool m_attachmentsOnAtComplete;
	[SerializeField] bool m_setTeamBool = false;
	[SerializeField] bool m_canStopSpawn = false;
	/// <summary>
	/// Distance the actor is moved along its forward axis when Begin chooses a showcase. For
	/// example, 2 moves it 2 units forward.
	/// </summary>
	[SerializeField] float m_showcaseOffset = 0f;
	#endregion

	#region Public Properties
	/// <summary>
	/// Applied at the start of every Begin. It holds the rotation captured in Start unless another
	/// action sets it.
	/// </summary>
	public Quaternion StartRotation { set { m_startRotation = value; } }
	public string ShowCaseAnimation { get { return m_showCaseAnimation; } }
	public bool IsShowCase { get { return m_isShowCase; } }
	/// <summary>
	/// While true, Process withholds the spawn trigger. Begin clears it, so it only takes effect
	/// when set after Begin has run.
	/// </summary>
	public bool WaitForAnimation { get { return m_waitForAnimation; } set { m_waitForAnimation = value; } }
	/// <summary>
	/// Read by the next Begin that does not take the infinite path, then cleared there.
	/// </summary>
	public bool ForceShowCase { get { return m_forceShowCase; } set { m_forceShowCase = value; } }
    #endregion

    #region Private Members
    private Quaternion m_startRotation;
	private Controller m_controller;
	private bool m_animationComplete;
	private bool m_transitionComplete;
	private bool m_isShowCase;
	private bool m_animationStarted;
	private bool m_waitForAnimation;
	private bool m_forceShowCase;
	private float m_flyStartTime;
	#endregion

	#region Action Interface
	private AI AI
	{
		get { return this.Actor.GetComponent<AI>(); }
	}

	private Controller Controller
	{
		get { return this.Actor.GetComponent<Controller>(); }
	}

	private AnimatorProxy Animator
	{
		get { return Controller.Animator; }
	}

	private UnityEngine.AI.NavMeshAgent NavMeshAgent
	{
		get { return this.Actor.GetComponent<UnityEngine.AI.NavMeshAgent>(); }
	}
	#endregion

	#region MonoBehavior Implementation
	protected override void Start()
	{
		base.Start();

		m_startRotation = ActorTransform.rotation;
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

		// Start on the specified heading.
		ActorTransform.rotation = m_startRotation;

		// Determine the proper animation, either spawn or show case.
		StimulusSpawn spawnStimulus = this.Actor.ActiveStimulus as StimulusSpawn;
		// Resets every per-run flag, so an action that is begun again starts from scratch.
		m_isShowCase = false;
		m_animationComplete = false;
		m_transitionComplete = false;
		m_animationStarted = false;
		m_waitForAnimation = false;
		m_flyStartTime = Time.time;

		var gameState = Game.Instance.ActiveGameState;
		// An already-live level counts as a finished transition. That selects the infinite
		// animation, and only the animation exit is then awaited.
		if (gameState is GameState_Level_Play || gameState is GameState_Level_Pause)
		{
			if (!gameState.BlockInput)
			{
				m_transitionComplete = true;
			}
		}

		AnimatorProxy animatorProxy = this.Animator;
		if (animatorProxy != null)
		{
			if(this.m_setTeamBool)
			{
				Targetable targetable = m_controller.GetComponent<Targetable>();
				if(targetable != null)
				{
					animatorProxy.SetBool("StartedOnEnemyTeam", targetable.Team == TeamType.Enemy);
				}
			}

			if (m_transitionComplete)
			{
				animatorProxy.SetStateExitedDelegate(m_infiniteAnimation, OnAnimationExit);
				animatorProxy.Trigger(m_infiniteAnimation);

				// Marks the trigger as fired, so Process does not fire a spawn trigger on top of
				// the infinite animation.
				m_animationStarted = true;
			}
			else
			{
				// Showcase is chosen in priority order: the spawner's special ref is this AI
				// (which also claims the showcase at the actor's transform), the AI shares a
				// showcase the spawner has, or ForceShowCase is set.
				if(this.AI.Spawner.SpecialRef == this.AI.Ref)
				{
					m_isShowCase = true;
					this.AI.Spawner.ClaimShowcase(this.AI.Ref, ActorTransform);
				}
				else if(this.AI.Ref.SharedShowcase && this.AI.Spawner.HasShowcase)
				{
					m_isShowCase = true;
				}
				else if(m_forceShowCase)
				{
					m_isShowCase = true;
				}
				// Cleared whatever was chosen, making the force single-use.
				m_forceShowCase = false;

				if(m_isShowCase)
				{
					Transform tf = ActorTransform;
					tf.position = tf.position + tf.forward * m_showcaseOffset;
				}


				string animName = m_isShowCase ? m_showCaseAnimation : m_animation;
				animatorProxy.SetStateExitedDelegate(animName, OnAnimationExit);

				// The held idle keeps the actor still until Process fires the registered spawn
				// state.
				animatorProxy.Trigger(m_isShowCase ? m_idleAnimation : m_idleNormalAnimation);
				
				if(m_isShowCase)
				{
					Animator unityAnimator = animatorProxy.Animator;
					unityAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate; //share cull policy with status effect reaction while in showcase
				}
			}

			// Subscribed only when the proxy exists. Complete unsubscribes under the same check.
			AnimatorEvents events = AnimatorEvents.Get(animatorProxy);
			events.OnAnimationEvent += OnAnimationEvent;
		}

		if (this.Animator != null && this.Animator.Animator != null)
		{
			AnimatorMove animatorMove = this.Animator.Animator.GetComponent<AnimatorMove>();
			if (animatorMove != null)
			{
				animatorMove.OnMove += OnDeltaMove;
			}
		}

		if (!string.IsNullOrEmpty(m_spawnEffect))
		{
			m_controller.EffectSet.Trigger(m_spawnEffect, m_controller.Model);
		}

		if (m_isShowCase)
		{
			if(!string.IsNullOrEmpty(m_preSpawnEffect))
			{
				m_controller.EffectSet.Trigger(m_preSpawnEffect, m_controller.Model);
			}
		}

		return true;
	}


	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}

		UnityEngine.AI.NavMeshAgent navMeshAgent = NavMeshAgent;
		if(m_Flying && m_flyToHeightTime > 0f)
		{
            // t = elapsed / m_flyToHeightTime, clamped by Mathf.Lerp to 0..1.
            navMeshAgent.baseOffset = Mathf.Lerp(0f, m_flyHeight, (Time.time - m_flyStartTime) / m_flyToHeightTime);
		}


		// Fires once, and never after the animation has already exited or while another action
		// holds it with WaitForAnimation.
		if(!m_animationStarted && !m_animationComplete && !m_waitForAnimation)
		{
			// This is here to work around the script order problem which causes the AI to get into
			// the first state of it's decision engine before the active game state is established.
			ISpawnDelay gameState = Game.Instance.ActiveGameState as ISpawnDelay;
			if(gameState == null || gameState.StartSpawn || ((m_isShowCase && gameState.StartShowCaseSpawn)))
			{
				m_animationStarted = true;
				Animator.Trigger(m_isShowCase ? m_showCaseAnimation : m_animation);
				if(m_isShowCase)
				{
					if(!string.IsNullOrEmpty(m_preSpawnEffect))
					{
						// Ends the pre-spawn effect that Begin started for the showcase.
						m_controller.EffectSet.Trigger(m_preSpawnEffect + "_stop", m_controller.Model);
					}
				}
			}
		}

		// Once the transition is recorded, the game state no longer needs polling.
		if (m_transitionComplete)
		{
			return true;
		}

		var gameState2 = Game.Instance.ActiveGameState;
		if (gameState2 is GameState_Level_Play || gameState2 is GameState_Level_Pause)
		{
			if (!gameState2.BlockInput)
			{
				// Calls Complete right away if the spawn animation has already exited.
				OnTransitionComplete();
			}
		}

		return true;
	}

	public void StopSpawn()
	{
		// Does nothing unless m_canStopSpawn is set.
		if (m_canStopSpawn)
			Animator.Trigger("StopSpawn");
	}

	override public void Complete()
	{
        UnityEngine.AI.NavMeshAgent navMeshAgent = NavMeshAgent;

        // Undoes the AlwaysAnimate that Begin or SwitchToShowCase sets for a showcase.
        if (m_isShowCase)
		{
			// Restore normal culling on the animator component.
			Animator unityAnimator = Animator.Animator;
			unityAnimator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
		}

		if(m_attachmentsOnAtComplete)
		{
			OnAttachmentsOn();
		}else{
			OnAttachmentsOff();
		}

        if (navMeshAgent != null)
        {
            if (m_Flying)
            {
                // Snaps to full height in case the lerp had not finished.
                navMeshAgent.baseOffset = m_flyHeight;
            }

            // isStopped is set only on an active, enabled agent.
            if (navMeshAgent.isActiveAndEnabled)
            {
                navMeshAgent.isStopped = true;
            }
        }

		AnimatorProxy animatorProxy = this.Animator;
		if (animatorProxy != null)
		{
			// Every exit delegate and trigger this action may have set is cleared, whichever path
			// ran.
			animatorProxy.SetStateExitedDelegate(m_animation, null);
			animatorProxy.SetStateExitedDelegate(m_showCaseAnimation, null);
			animatorProxy.SetStateExitedDelegate(m_infiniteAnimation, null);
			animatorProxy.ResetTrigger(m_animation);
			animatorProxy.ResetTrigger(m_showCaseAnimation);
			animatorProxy.ResetTrigger(m_infiniteAnimation);
			animatorProxy.ResetTrigger(m_idleAnimation);
			animatorProxy.ResetTrigger(m_idleNormalAnimation);
            if (navMeshAgent != null)
            {
                // MoveSpeed is zeroed only for actors that have a NavMeshAgent.
                animatorProxy.SetFloat(UnityEngine.Animator.StringToHash("MoveSpeed"), 0f);
            }

            AnimatorEvents events = AnimatorEvents.Get(animatorProxy);
			events.OnAnimationEvent -= OnAnimationEvent;
		}

		if (animatorProxy.Animator != null)
		{
			AnimatorMove animatorMove = animatorProxy.Animator.GetComponent<AnimatorMove>();
			if (animatorMove != null)
			{
				animatorMove.OnMove -= OnDeltaMove;
			}
		}

		AITarget aiTarget = this.Actor.GetComponent<AITarget>();
		if(aiTarget != null)
		{
			aiTarget.ApplyAttackTimingBuffer();
		}

		base.Complete();
	}

	/// <summary>
	/// Public, so a transition can also be reported from outside. It completes only if the
	/// animation has already exited.
	/// </summary>
	public void OnTransitionComplete()
	{
		m_transitionComplete = true;
		if (m_animationComplete)
		{
			Complete();
		}
	}

	/// <summary>
	/// Switches a running spawn to showcase. It registers the showcase exit and AlwaysAnimate, but
	/// does not move the actor or fire a trigger. If Process has not started yet, it will fire the
	/// showcase trigger.
	/// </summary>
	public void SwitchToShowCase()
	{
		if(m_isShowCase)
			return;

		m_isShowCase = true;
		
		var animatorProxy = Animator;
		
		animatorProxy.SetStateExitedDelegate(m_showCaseAnimation, OnAnimationExit);

		var animator = animatorProxy.Animator;
		animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
	}
	#endregion

	#region Animation Events
	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Unlike the player spawn, events are not filtered by state, so these strings act from any
		// state.
		switch (a_animationEvent.stringParameter)
		{
			case "light": 				OnLightRig();				break;
			case "title": 				OnTitle();					break;
			case "prop_attach_on": 		OnAttachmentsOn();			break;
			case "prop_attach_off": 	OnAttachmentsOff();			break;
		}
	}

	private void OnAttachmentsOn()
	{
		for (int i = 0; i < m_toggleOnAttachments.Length; i++)
		{
			SetAttachmentActive(m_toggleOnAttachments[i], true);
		}

		for (int i = 0; i < m_toggleOffAttachments.Length; i++)
		{
			SetAttachmentActive(m_toggleOffAttachments[i], false);
		}
	}

	private void OnAttachmentsOff()
	{
		for (int i = 0; i < m_toggleOnAttachments.Length; i++)
		{
			SetAttachmentActive(m_toggleOnAttachments[i], false);
		}

		for (int i = 0; i < m_toggleOffAttachments.Length; i++)
		{
			SetAttachmentActive(m_toggleOffAttachments[i], true);
		}
	}

	private void SetAttachmentActive(string a_attach, bool a_active)
	{
		// Null or empty names in either list are skipped.
		if(string.IsNullOrEmpty(a_attach))
			return;

		var attachment = m_controller.Model.FindAttachNode(a_attach);
		attachment.gameObject.SetActive(a_active);
	}

	private void OnLightRig()
	{
		GameState_Level_In gameLevelIn = Game.Instance.ActiveGameState as GameState_Level_In;
		if (gameLevelIn != null)
		{
			gameLevelIn.OnShowCaseLightRig();
		}
	}

	private void OnTitle()
	{
		GameState_Level_In gameLevelIn = Game.Instance.ActiveGameState as GameState_Level_In;
		if (gameLevelIn != null)
		{
			gameLevelIn.OnShowCaseTitle();
		}
	}

	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		OnSpawnComplete();
	}
	#endregion

	#region Animation Events
	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		Transform transform = this.ActorTransform;
		// World-space position delta, and a rotation delta about the actor's own axes.
		transform.SetPositionAndRotation(transform.position + a_deltaPosition, transform.rotation * a_deltaRotation);
	}
	#endregion

	/// <summary>
	/// The animation half of the two-part completion, reached through OnAnimationExit.
	/// </summary>
	void OnSpawnComplete()
	{
		m_animationComplete = true;
		if (m_transitionComplete)
		{
			Complete();
		}
	}
}
