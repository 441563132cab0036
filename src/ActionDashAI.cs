using Fentera;
using Action = Fentera.Action;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Dash attack for an AI: faces the target, slides a fixed distance along a flat direction chosen
/// in Begin, and applies its effects once at the "hit" event if the target is still close and in
/// front. Completes when the dash state exits.
/// </summary>
public class ActionDashAI : Action, IActionCondition, IActionParry, IActionTarget, IActionAICombat, ICombatEffectContainer
{
	[SerializeField] private float m_maximumSeparation = 2.5f;
	[SerializeField] private float m_maximumAngle = 45.0f;
	[SerializeField] private float m_anticSpeed = 0.15f;
	[SerializeField] private string m_animation = "Dash";
	[SerializeField] private float m_distance = 5.0f;
	[SerializeField] private AnimationCurve m_moveCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	[SerializeField] private int m_moveFrames = 20;
	[SerializeField] private CombatSource m_combatSource;
	[SerializeField] private bool m_isBlockable = true;
	[SerializeField] private bool m_isInterceptable = true;
	[SerializeField] private Transform m_effects;
	[SerializeField] private int m_moveStartFrame;
	[SerializeField] private string m_trailStart;
	[SerializeField] private string m_trailStop;

	private AIController m_controller;
	private NavMeshAgent m_navMeshAgent;
	private Targetable m_targetable;
	private Targetable m_target;
	private Vector3 m_direction;
	private float? m_parryTime;
	private float m_lastDistance;
	private bool m_hasHit;
	private bool m_isPlayingAntic;
	private bool m_trail;
	private bool m_countered;
	private bool m_wasBlockable;

	#region Properties

	/// <summary>
	/// Animator proxy.
	/// </summary>
	private AnimatorProxy Animator { get { return m_controller.Animator; } }

	/// <summary>
	/// Can the hit land on the target?
	/// </summary>
	private bool CanHit
	{
		get
		{
			float distance = m_targetable.Distance(m_target);
			float angle = m_targetable.Angle(m_target);
			// Separation scales with the AI size. A countered dash never lands, even in range.
			return (!m_countered && distance < m_maximumSeparation * m_controller.AIScale && angle < m_maximumAngle);
		}
	}

	#endregion

	#region AICombat

	/// <summary>
	/// Check cost.
	/// </summary>
	public int CheckCost { get { return 50; } }

	/// <summary>
	/// Check if the action should be executed.
	/// </summary>
	/// <returns></returns>
	public bool Check()
	{
		Targetable target = m_controller.Target;
		if (target == null) return false;

		NavMeshHit hit;
		// NavMeshAgent.Raycast returns true when the nav mesh line to the target is blocked, so
		// the dash is only chosen with a clear straight path.
		bool blocked = m_navMeshAgent.Raycast(target.transform.position, out hit);
		if (blocked) return false;

		return true;
	}

	#endregion

	#region IActionParry

	/// <summary>
	/// Combat effect container.
	/// </summary>
	public ICombatEffectContainer Container { get { return this; } }

	/// <summary>
	/// Get the parry time.
	/// </summary>
	public float? ParryTime { get { return m_parryTime; } }

	/// <summary>
	/// Can the action be countered?
	/// </summary>
	public bool CanCounter { get { return m_wasBlockable; } }

	/// <summary>
	/// Can the action be paused?
	/// </summary>
	public bool CanBePaused { get { return true; } }

	/// <summary>
	/// Is push back action?
	/// </summary>
	public bool IsPushBack { get { return false; } }

	/// <summary>
	/// Counter the action.
	/// </summary>
	/// <param name="a_pause">Pause or slow?</param>
	public void Counter(bool a_pause)
	{
		m_countered = true;
		// Once countered, CanHit fails, so a later "hit" event applies nothing.
		if (a_pause) StartCoroutine("PlayPause");
	}

	/// <summary>
	/// Cancel the counter.
	/// </summary>
	public void CounterCancel()
	{
		StopCoroutine("PlayPause");
		// PlayPause is started by name so that it can be stopped by name here.
		StartCoroutine(PlayUnpause());
	}

	#endregion

	#region IActionTarget

	/// <summary>
	/// Get the target.
	/// </summary>
	public Targetable Target { get { return m_target; } }

	#endregion

	#region IActionAICombat

	/// <summary>
	/// Is the attack polite?
	/// </summary>
	public bool IsPolite { get { return true; } }

	/// <summary>
	/// Get the source.
	/// </summary>
	public Targetable Source { get { return m_targetable; } }

	/// <summary>
	/// Get the model object.
	/// </summary>
	public Model Model { get { return m_controller.Model; } }

	/// <summary>
	/// Get the action effects.
	/// </summary>
	public EffectSet EffectSet { get { return m_controller.EffectSet; } }

	/// <summary>
	/// Get the combat source info.
	/// </summary>
	public CombatSourceInfo CombatSourceInfo { get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); } }

	#endregion

	#region Protected Methods

	/// <summary>
	/// Start.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		m_controller = Actor.GetComponent<AIController>();
		m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
		m_targetable = Actor.GetComponent<Targetable>();
	}

	/// <summary>
	/// Begin action.
	/// </summary>
	public override bool Begin()
	{
		if (!base.Begin()) return false;

		m_target = m_controller.Target;

		// Setup move direction.
		Transform transform = ActorTransform;
		m_direction = m_target.transform.position - transform.position;
		// Flattened so the dash and the facing stay horizontal when the target stands higher or
		// lower.
		m_direction.y = 0.0f;
		m_direction.Normalize();

		// Face target.
		transform.rotation = Quaternion.LookRotation(m_direction);

		// Stop moving.
		m_navMeshAgent.SetDestination(transform.position);
		// Stopping the agent leaves Move() as the only thing driving position during the dash.
		m_navMeshAgent.isStopped = true;

		// Animation.
		AnimatorProxy animatorProxy = Animator;
		if (animatorProxy != null)
		{
			animatorProxy.Trigger(m_animation);
			animatorProxy.SetStateExitedDelegate(m_animation, OnAnimationExit);

			AnimatorEvents animatorEvents = AnimatorEvents.Get(animatorProxy);
			// Removed again in Complete; both sides must stay paired.
			animatorEvents.OnAnimationEvent += OnAnimationEvent;
		}

		// Move.
		StartCoroutine(Move());

		return true;
	}

	/// <summary>
	/// Complete action.
	/// </summary>
	public override void Complete()
	{
		// Animation.
		AnimatorProxy animatorProxy = Animator;
		if (animatorProxy != null)
		{
			animatorProxy.SetStateExitedDelegate(m_animation, null);
			animatorProxy.ResetTrigger(m_animation);
			animatorProxy.SetGlobalSpeed(1.0f);

			AnimatorEvents animatorEvents = AnimatorEvents.Get(animatorProxy);
			animatorEvents.OnAnimationEvent -= OnAnimationEvent;
		}

		// Trigger next attack.
		bool transitioningToCombat = CombatUtils.IsTransitioningToCombat(this);
		if (!transitioningToCombat)
		{
			// m_hasHit is set when the hit event arrives, whether or not the effects landed, so a
			// miss still counts as an attempt here.
			AIManager.Instance.OnCombatantMeleeAttack(m_target, m_controller, m_hasHit || m_countered);
			AIManager.Instance.TriggerNextAttackTime(m_target, m_controller, !m_hasHit || m_countered);
		}

		// Core.
		OnParryWindowClose();
		// Resets all per-dash state so the next Begin starts from zero travel and no hit.
		// m_lastDistance must be zero here, or the next dash would first move backwards by the old
		// distance.
		m_lastDistance = 0.0f;
		m_hasHit = false;
		m_isPlayingAntic = false;
		m_countered = false;
		m_wasBlockable = false;
		// Ends a trail still running if the state exits before its "trail_stop" event.
		if (m_trail) OnTrailStop();
		// Also stops an antic or pause coroutine before it can restore the animator speed; the
		// speed is already reset to 1 above.
		StopAllCoroutines();
		base.Complete();
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Move.
	/// </summary>
	private IEnumerator Move()
	{
		float timer = 0.0f;
		// Frames are counted at 30 per second. A start frame of 6 waits 0.2 s, and the default 20
		// move frames take about 0.67 s.
		float moveStartTime = (float)m_moveStartFrame / 30.0f;
		while (timer < moveStartTime)
		{
			float dt = Time.deltaTime;
			// During the antic the clock runs at m_anticSpeed to match the slowed animation; at
			// 0.15 the wait takes about 6.7 times longer.
			if (m_isPlayingAntic) dt *= m_anticSpeed;
			timer += dt;
			yield return null;
		}
		// Carries the overshoot into the move phase instead of dropping it.
		timer -= moveStartTime;

		float moveTime = (float)m_moveFrames / 30.0f;
		while (timer < moveTime)
		{
			float moveProgress = Mathf.Clamp01(timer / moveTime);
			MoveToProgress(moveProgress);
			float dt = Time.deltaTime;
			if (m_isPlayingAntic) dt *= m_anticSpeed;
			timer += dt;
			yield return null;
		}

		// The loop can exit before progress reaches 1, so this snaps the last step to the full
		// distance.
		MoveToProgress(1.0f);
	}

	/// <summary>
	/// Move to progress.
	/// </summary>
	private void MoveToProgress(float a_progress)
	{
		// Get distance.
		float progress = Mathf.Clamp01(m_moveCurve.Evaluate(a_progress));
		// The curve output is clamped, so travel stays within 0 to m_distance; a curve value of
		// 0.5 with the default 5 gives 2.5.
		float distance = progress * m_distance;

		// Get change in distance.
		float deltaDistance = distance - m_lastDistance;

		// Move.
		if (deltaDistance != 0.0f)
		{
			Vector3 motion = m_direction * deltaDistance;
			// The agent gets only the change since the last frame, e.g. going from 2.5 to 3.1
			// moves 0.6 along m_direction.
			m_navMeshAgent.Move(motion);
		}

		// Store.
		m_lastDistance = distance;
	}

	/// <summary>
	/// Animation exit.
	/// </summary>
	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}

	/// <summary>
	/// Animation event.
	/// </summary>
	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent)) return;

		string stringParameter = a_animationEvent.stringParameter;
		switch (stringParameter)
		{
			case "hit":
				{
					OnHit();
				}
				break;

			case "parry":
				{
					OnParryWindowOpen();
				}
				break;

			case "antic_start":
				{
					OnStartAntic();
				}
				break;

			case "antic_stop":
				{
					OnStopAntic();
				}
				break;

			case "trail_start":
				{
					OnTrailStart();
				}
				break;

			case "trail_stop":
				{
					OnTrailStop();
				}
				break;
		}
	}

	/// <summary>
	/// On hit.
	/// </summary>
	private void OnHit()
	{
		if (!m_hasHit)
		{
			// Set before the range check, so a second "hit" event cannot apply effects again, and
			// a miss still uses up the hit.
			m_hasHit = true;
			if (CanHit)
			{
				CombatEffect.Apply(this, new CombatTarget(m_target), ActorTransform);
			}

			OnParryWindowClose();
		}
	}

	/// <summary>
	/// On parry window open.
	/// </summary>
	private void OnParryWindowOpen()
	{
		// The parry window only applies when the dash targets the player.
		if (m_target != Player.Instance.PlayerController.Targetable) return;

		m_parryTime = Time.time;
		// Captured once, so the stop effect and CanCounter match what was shown at the start.
		m_wasBlockable = CombatUtils.IsBlockable(this);
		CombatUtils.StartMeleeEffect(EffectSet, Model, m_wasBlockable);
	}

	/// <summary>
	/// On parry window close.
	/// </summary>
	private void OnParryWindowClose()
	{
		// m_parryTime doubles as the open flag, so closing twice does nothing.
		if (m_parryTime != null)
		{
			CombatUtils.StopMeleeEffect(EffectSet, Model, m_wasBlockable);
			m_parryTime = null;
		}
	}

	/// <summary>
	/// On start antic.
	/// </summary>
	private void OnStartAntic()
	{
		m_isPlayingAntic = true;
		StartCoroutine(PlayAntic());
	}

	/// <summary>
	/// On stop antic.
	/// </summary>
	private void OnStopAntic()
	{
		m_isPlayingAntic = false; 
	}

	/// <summary>
	/// On trail start.
	/// </summary>
	private void OnTrailStart()
	{ 
		m_trail = true;

		EffectSet.Trigger(m_trailStart, Model);
	}

	/// <summary>
	/// On trail stop.
	/// </summary>
	private void OnTrailStop()
	{
		m_trail = false;

		EffectSet.Trigger(m_trailStop, Model);
	}

	/// <summary>
	/// Play the antic.
	/// </summary>
	private IEnumerator PlayAntic()
	{
		// A countered dash skips the slowdown. While the counter holds, the loop keeps waiting, so
		// this coroutine does not reset the speed to 1 under the pause.
		if (!m_countered)
		{
			Animator.SetGlobalSpeed(m_anticSpeed);
			while (m_isPlayingAntic || m_countered)
			{
				yield return null;
			}

			Animator.SetGlobalSpeed(1.0f);
		}
	}

	/// <summary>
	/// Play the counter pause.
	/// </summary>
	private IEnumerator PlayPause()
	{
		// Ramps from the current speed to 0 over 0.1 s; at 0.05 s the speed is half the starting
		// speed.
		float speed = Animator.GetGlobalSpeed();
		const float duration = 0.1f;

		float time = Time.time;
		while (Time.time - time < duration)
		{
			float t = (Time.time - time) / duration;
			Animator.SetGlobalSpeed(speed * (1.0f - t));
			yield return null;
		}

		Animator.SetGlobalSpeed(0.0f);
	}

	/// <summary>
	/// Play the counter unpause.
	/// </summary>
	private IEnumerator PlayUnpause()
	{
		// Ramps from 0 to 1 over 0.1 s, regardless of the speed before the pause.
		float duration = 0.1f;
		float time = Time.time;
		while (Time.time - time < duration)
		{
			float t = (Time.time - time) / duration;
			Animator.SetGlobalSpeed(t);
			yield return null;
		}

		Animator.SetGlobalSpeed(1.0f);
	}

	#endregion

	#region ICombatEffectContainer

	/// <summary>
	/// Get the combat category.
	/// </summary>
	CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.Ability; } }

	/// <summary>
	/// Get the combat stage.
	/// </summary>
	CombatStage ICombatEffectContainer.Stage { get { return CombatStage.Start; } }

	/// <summary>
	/// Get whether the attack can be blocked.
	/// </summary>
	public bool IsBlockable { get { return m_isBlockable && m_controller.IgnoreHits == 0; } }

	/// <summary>
	/// Get whether the attack can be intercepted.
	/// </summary>
	public bool IsInterceptable { get { return m_isInterceptable; } }

	/// <summary>
	/// Get whether the attack ignores block reduction.
	/// </summary>
	public bool IgnoreBlock { get { return false; } }

	private CombatEffect[] m_cachedCombatEffects;

	/// <summary>
	/// Get the combat effects.
	/// </summary>
	public CombatEffect[] CombatEffects
	{
		get
		{
			if (m_cachedCombatEffects == null)
			{
				// Looked up once; effects added under the transform later are not picked up.
				m_cachedCombatEffects = (m_effects != null) ? m_effects.GetChildren<CombatEffect>().ToArray() : transform.GetChildren<CombatEffect>().ToArray();
			}

			return m_cachedCombatEffects;
		}
	}

	#endregion
}
