/*
 * Runs an evade for an actor. Begin picks a backward or forward variant, triggers the evade
 * animation, and subscribes to root-motion, state-exit and animation-event callbacks. Process then
 * slides the NavMeshAgent along the chosen variant's direction, shaped by its curve, when that
 * variant uses distance. Animation events mark the actor vulnerable or airborne, and the exit of
 * the evade state or its transition state ends the action. Complete restores the agent's avoidance
 * settings and removes the subscriptions. The class is also a combat-effect container, so it can
 * apply its child effects to its own actor when the action starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Fentera;

public class ActionEvade : Action, ICombatEffectContainer, IActionEvade
{
	/// <summary>
	/// Tuning for one evade variant: when useDistance is set, Process moves the agent distance
	/// units along the variant's direction over duration seconds, following translationCurve.
	/// </summary>
	[System.Serializable]
	public class EvadeData
	{
		public bool 			useDistance = false;
		/// <summary>
		/// Not serialized; Start sets it to -1 for the back variant and +1 for the forward one, and
		/// Process multiplies the actor's forward vector by it.
		/// </summary>
		[System.NonSerialized]
		public float			direction = 0f;
		public float 			distance = 1f;
		public float 			duration = 0.5f;
		/// <summary>
		/// MoveToProgress clamps the curve output to 0..1 before scaling by distance, so curve
		/// values above 1 cannot overshoot the configured distance.
		/// </summary>
		public AnimationCurve 	translationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f); // this is from t=0 to t=1 of the animation
	}
	
	[SerializeField]
	private EvadeData	m_evadeBack;
	[SerializeField]
	private EvadeData	m_evadeForward;
	[SerializeField]
	private	string		m_animation					= "Evade";
	[SerializeField]
	private string		m_transitionAnimation		= "Evade_To_Idle";
	[SerializeField]
	private	bool		m_useEffectsOnSelf			= false;
	[SerializeField]
	protected	CombatSource m_combatSource			= CombatSource.LightAttack;
	
	[SerializeField]
	protected	Transform	m_effects;	
	
	/// <summary>
	/// Optional component on this object; when present, Process asks it to rescale the variant's
	/// duration.
	/// </summary>
	private	ActionHitDurationModifier	m_durationModifier;
	private Controller					m_controller;
	private NavMeshAgent				m_navMeshAgent;
	/// <summary>
	/// Time.time at Begin; Process measures evade progress from this moment.
	/// </summary>
	private	float						m_time;
	/// <summary>
	/// Set in Begin when a transition animation is named; while true, exiting the main evade state
	/// no longer ends the action and the transition state's exit does instead.
	/// </summary>
	private	bool						m_waitForTransitionAnimation;
	
	protected Targetable				m_targetable;
	
	/// <summary>
	/// Makes RemoveAnimMoveCallback unsubscribe at most once per run; Begin clears it.
	/// </summary>
	private	bool						m_animatorMoveCallRemoved = false;
	protected	bool					IgnoreAnimation			{ get { return string.IsNullOrEmpty(m_animation); } }
	private 	AnimatorProxy			Animator				{ get { return m_controller.Animator; } }
	/// <summary>
	/// Animator float parameter name, e.g. "Evade" gives "EvadeVariation"; Begin writes 0 for the
	/// back variant and 1 for forward.
	/// </summary>
	private		string					AnimationVariationVariable	{ get { return m_animation + "Variation"; } }
	
	private	bool						m_vulnerable;
	private	bool						m_consumedEvade;
	/// <summary>
	/// True once the animation has fired its "vulnerable" event or ConsumeEvade was called during
	/// the current run; Begin clears both flags.
	/// </summary>
	public 	bool						Vulnerable					{ get { return m_vulnerable || m_consumedEvade; } }
	public 	void						ConsumeEvade()
	{
		m_consumedEvade = true;
	}
	
	/// <summary>
	/// Curve distance already applied this run, so MoveToProgress only moves the difference each
	/// frame.
	/// </summary>
	private	float			m_lastDistance;
	private EvadeData		m_evadeData;
	/// <summary>
	/// Agent avoidance settings captured in Begin and restored in Complete, because the airborne
	/// event overrides them mid-evade.
	/// </summary>
	private	int				m_lastAvoidancePriority;
	private	ObstacleAvoidanceType	m_lastAvoidanceType;

	protected override void Start() 
	{
		base.Start();
		
		// The duration modifier is looked up on this object, the other components on the actor.
		m_durationModifier = GetComponent<ActionHitDurationModifier>();
		m_controller = Actor.GetComponent<Controller>();
		m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
		m_targetable = Actor.GetComponent<Targetable>();
		
		// we want to know which direction we are traveling so negate back, set direction to negative one here since
		// it will be spared in the editor and adding a variable wouldn't mean much maintenance cost
		m_evadeBack.direction = -1f;
		m_evadeForward.direction = 1f;
	}

	/// <summary>
	/// Editor-only aid: while running, draws a yellow line from the actor to the agent's
	/// destination.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		if(IsRunning) 
		{
			Gizmos.matrix = Matrix4x4.identity;
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(ActorTransform.position, m_navMeshAgent.destination);
		}
	}

	public override bool Begin()
	{
		if(!base.Begin())
		{
			return false;
		}

		// Reset every per-run value here, because the same component is reused for each evade.
		m_time = Time.time;
		m_animatorMoveCallRemoved = false;
		m_vulnerable = false;
		m_consumedEvade = false;
		
		AnimatorProxy animator = Animator;

		// Root-motion deltas from the animator are routed to OnDeltaMove and applied straight to
		// the transform until RemoveAnimMoveCallback runs.
		if(animator != null && animator.Animator != null)
		{
			AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
			if(animatorMove != null)
			{
				animatorMove.OnMove += OnDeltaMove;
			}			
		}
		
		Transform transform = ActorTransform;
		// Flattened backward vector, used only for the clearance probe below.
		Vector3 backwards = transform.forward * -1f;
		backwards.y = 0;
		backwards.Normalize();
		
		m_lastDistance = 0f;
		// Back is the default and stays chosen when there is no animator or no animation name.
		m_evadeData = m_evadeBack;
		// Pins the agent at its current position and stops it, so path following does not fight
		// the evade movement.
		m_navMeshAgent.SetDestination(transform.position);
		m_navMeshAgent.isStopped = true;
		m_lastAvoidancePriority = m_navMeshAgent.avoidancePriority;
		m_lastAvoidanceType = m_navMeshAgent.obstacleAvoidanceType;
		
		if(animator != null && !IgnoreAnimation) 
		{
			bool evadeBack = true;
			NavMeshHit navMeshHit;
			// Probes 3 units plus the agent radius behind the actor (radius 0.5 gives a 3.5 unit
			// ray); a hit whose area mask is 0 switches the evade to forward.
			if(NavMesh.Raycast(m_navMeshAgent.transform.position, m_navMeshAgent.transform.position + backwards * (3f +  m_navMeshAgent.radius), out navMeshHit, NavMesh.AllAreas) && navMeshHit.mask == 0)
			{
				evadeBack = false;
			}

			m_evadeData = evadeBack ? m_evadeBack : m_evadeForward;
			
			// make sure we are playing the correct variation of the animation
			animator.SetFloat (UnityEngine.Animator.StringToHash(AnimationVariationVariable), evadeBack ? 0f : 1f);
							
			animator.Trigger(m_animation);
			// OnAnimationExit runs when the evade state is left.
			animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
			
			AnimatorEvents events = AnimatorEvents.Get(animator);
			events.OnAnimationEvent += OnAnimationEvent;
			
			// With a transition animation named, the action ends on the transition state's exit
			// instead of the evade state's.
			if(!string.IsNullOrEmpty(m_transitionAnimation))
			{
				m_waitForTransitionAnimation = true;
				animator.SetStateExitedDelegate(m_transitionAnimation, OnTransitionAnimationExit);
			}
		}
		
		if(m_useEffectsOnSelf)
		{
			// Applies this container's child combat effects to the evading actor itself.
			CombatEffect.Apply(this, new CombatTarget(m_targetable), ActorTransform);
		}
		
		return true;			
	}
	
	public override bool Process()
	{
		if(!base.Process())
		{
			return false;
		}
		
		float duration = m_evadeData.duration;
		ActionHitDurationModifier durationModifier = m_durationModifier;
		if(!object.ReferenceEquals(durationModifier, null))
		{
			// The modifier can rescale the base duration based on the controller.
			duration = durationModifier.GetDuration(m_controller, duration);
		}
		
		// calculate duration
		float progress = (Time.time - m_time) / duration;
		
		// use distance?
		Transform transform = ActorTransform;
		if(m_evadeData.useDistance)
		{
			// Recomputed every frame from the current facing, times the variant's sign, flattened
			// and normalized, so a turning actor changes the slide direction.
			Vector3 direction = transform.forward * m_evadeData.direction;
			direction.y = 0;
			direction.Normalize();
			
			// move to progress
			MoveToProgress(progress, direction);
		}

		return true;
	}
	
	/// <summary>
	/// Moves the agent by the change in curve distance since the last call. Example: distance 2
	/// with curve values 0.3 and then 0.5 moves 0.6 and then 0.4.
	/// </summary>
	private void MoveToProgress(float a_progress, Vector3 a_direction)
	{
		float distance = Mathf.Clamp01(m_evadeData.translationCurve.Evaluate(a_progress)) * m_evadeData.distance;
		
		float deltaDistance = distance - m_lastDistance;
		if(deltaDistance != 0f) 
		{
			Vector3 delta = a_direction * deltaDistance;

			// NavMeshAgent.Move shifts the agent relative to its position while keeping it on the
			// navmesh.
			m_navMeshAgent.Move(delta);
		}		
		m_lastDistance = distance;
	}
	
	public override void Complete()
	{
		m_navMeshAgent.avoidancePriority = m_lastAvoidancePriority;
		m_navMeshAgent.obstacleAvoidanceType = m_lastAvoidanceType;
		
		// Unsubscribe from root motion so later animator movement no longer drives this transform.
		RemoveAnimMoveCallback();
		
		AnimatorProxy animator = Animator;
		
		if(animator != null && !IgnoreAnimation)
		{
			animator.SetStateExitedDelegate(m_animation, null);
			if(m_waitForTransitionAnimation)
			{
				animator.SetStateExitedDelegate(m_transitionAnimation, null);
			}
			// Clearing the trigger stops a still-pending evade trigger from replaying after the
			// action ends.
			animator.ResetTrigger(m_animation);
		}
				
		AnimatorEvents events = AnimatorEvents.Get(animator);
		events.OnAnimationEvent -= OnAnimationEvent;

		StopAllCoroutines();
		
		base.Complete();
	}
	
	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Ignores events from any state other than the evade and its transition animation.
		if(!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent) && !a_animatorEvents.IsEventFromState(m_transitionAnimation, a_animationEvent))
		{
			return;
		}
		
		switch(a_animationEvent.stringParameter)
		{
		case "vulnerable":
			OnVulnerable();
			break;
		case "airborne":
			OnAirBorne();
			break;
		}
	}
	
	private void OnVulnerable()
	{
		m_vulnerable = true;
	}
	
	private void OnAirBorne()
	{
		m_navMeshAgent.avoidancePriority = 99;
		m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
	}
	
	/// <summary>
	/// Ends the action only when no transition wait is pending: it posts a custom stimulus if
	/// PostStimulii is set, otherwise it completes unless the animator is still in, or blending
	/// into, the evade state.
	/// </summary>
	private	void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		// do we not need to wait for a transition animation?
		if(!m_waitForTransitionAnimation)
		{
			if(PostStimulii)
			{
				PostCustomStimulus();
			}
			else
			{
				// do we take this action?
				if(a_stateInfo != null)
				{
					UnityEngine.Animator unityAnimator = Animator.Animator;
					// While blending, the next state is read, so a re-entry into the evade state
					// keeps the action running.
					AnimatorStateInfo stateInfo = unityAnimator.IsInTransition(0) ? unityAnimator.GetNextAnimatorStateInfo(0) : unityAnimator.GetCurrentAnimatorStateInfo(0);
					
					if(!stateInfo.IsName(m_animation))
					{
						Complete();
					}
				}	
				else
				{
					Complete();
				}
			}
		}
	}
	
	private	void	RemoveAnimMoveCallback()
	{
		if(!m_animatorMoveCallRemoved)
		{
			m_animatorMoveCallRemoved = true;
			AnimatorProxy animator = Animator;

			if(animator != null && animator.Animator != null)
			{
				AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
				if(animatorMove != null)
				{
					animatorMove.OnMove -= OnDeltaMove;
				}			
			}
		}
	}
	
	/// <summary>
	/// Same completion rule as OnAnimationExit, but applied when the transition animation's state
	/// is left.
	/// </summary>
	private	void OnTransitionAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		if(PostStimulii)
		{
			PostCustomStimulus();
		}
		else if(a_stateInfo != null)
		{
			UnityEngine.Animator unityAnimator = Animator.Animator;
			AnimatorStateInfo stateInfo = unityAnimator.IsInTransition(0) ? unityAnimator.GetNextAnimatorStateInfo(0) : unityAnimator.GetCurrentAnimatorStateInfo(0);
		
			if(!stateInfo.IsName(m_animation))
			{
				Complete();
			}
		}	
		else
		{
			Complete();
		}
	}
	
	/// <summary>
	/// Adds the animator's root-motion delta to the actor's current position and rotation.
	/// </summary>
	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		Transform transform = ActorTransform;
		transform.SetPositionAndRotation(transform.position + a_deltaPosition, transform.rotation * a_deltaRotation);
	}

	public virtual	Targetable			Source							{ get { return m_targetable; } }
	public virtual 	Model				Model							{ get { return m_controller.Model; } }
	public virtual 	EffectSet			EffectSet						{ get { return m_controller.EffectSet; } }
	public virtual	CombatSourceInfo	CombatSourceInfo 				{ get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); } }	
	
	CombatCategory ICombatEffectContainer.Category						{ get { return CombatCategory.LightMelee; } }
	CombatStage ICombatEffectContainer.Stage							{ get { return CombatStage.Start; } }
	
	public virtual bool				IsBlockable						{ get { return false; } }
	public virtual bool 			IsInterceptable					{ get { return false; } }
	public virtual bool 			IgnoreBlock						{ get { return false; } }
	
	private	CombatEffect[]			m_cachedCombatEffects;	
	/// <summary>
	/// Child CombatEffects of m_effects, or of this object's transform when unset, are gathered on
	/// first access and then reused.
	/// </summary>
	public 	CombatEffect[]			CombatEffects					{ get { return m_cachedCombatEffects = m_cachedCombatEffects ?? ObjectUtils.GetChildren<CombatEffect>(m_effects != null ? m_effects : transform).ToArray(); } }
	
}
