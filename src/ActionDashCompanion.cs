/*
 * Runs a companion's charging dash as one action. Begin picks a target, faces it, turns off
 * navmesh avoidance and lets animator root motion drive the movement. OnDeltaMove applies that
 * motion and adds up the distance. Each frame, Process spends that distance on environment and
 * actor hit checks, then steers toward the target and decides when to stop. StopCharging triggers
 * the end animation, and that animation's exit calls Complete, which undoes what Begin changed.
 * Animation events switch damage, the parry window and the antic slow-down on and off.
 */
using Fentera;
using Action = Fentera.Action;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class ActionDashCompanion : Action, IActionCondition, IActionParry, IActionAICombat, ICombatEffectContainer
{
	[SerializeField] private float m_anticSpeed = 1.0f;
	[SerializeField] private string m_animationIn = "DashIn";
	[SerializeField] private string m_animationEnd = "DashEnd";
	[SerializeField] private bool m_isBlockable = true;
	[SerializeField] private bool m_isInterceptable = true;
	[SerializeField] private CombatSource m_combatSource;
	[SerializeField] private Transform m_effects;
	/// <summary>
	/// Scales the navmesh agent radius to get the sweep radius used for actor hits, so 1.5 on a 0.5
	/// agent sweeps a 0.75 radius.
	/// </summary>
	[SerializeField] private float m_collisionSizeMultiplier = 1.5f;
	/// <summary>
	/// Min and max extra distance, in units, that the charge may travel past the target's starting
	/// distance; Begin rolls a value in this range.
	/// </summary>
	[SerializeField] private Vector2 m_overShootDistance = new Vector2(6, 9);
	/// <summary>
	/// Turn speed toward the target in degrees per second, so 90 at 60 frames per second turns 1.5
	/// degrees per frame.
	/// </summary>
	[SerializeField] private float m_rotationRate = 90;
	[SerializeField] private CombatEffectHit m_environmentHitLight;
	[SerializeField] private CombatEffectHit m_environmentHitHeavy;
	[SerializeField] private string m_timerId;
	[SerializeField] private bool m_resetInitialTimer;
	/// <summary>
	/// Vertical shift applied to the "parry" attach node while the parry window is open, and
	/// removed when it closes.
	/// </summary>
	[SerializeField] private float m_parryOffset;
	/// <summary>
	/// Targets already damaged during this dash, so each one takes the combat effects at most once;
	/// Complete clears it.
	/// </summary>
	private List<Targetable> m_hitTargets = new List<Targetable>();
	private AIController m_controller;

	private AIController Controller
	{
		// Looks the component up on every access, unlike m_controller, which Start caches.
		get { return Actor.GetComponent<AIController>(); }
	}

	private AnimatorProxy Animator
	{
		get { return Controller.Animator; }
	}

	private NavMeshAgent NavMeshAgent
	{
		get { return Actor.GetComponent<NavMeshAgent>(); }
	}

	private Targetable Targetable
	{
		get { return m_targetable; }
	}

	protected override void Start()
	{
		base.Start();
		// Lets the two environment hit effects report this action as their container when they are
		// posted as stimuli.
		m_environmentHitLight.Container = this;
		m_environmentHitHeavy.Container = this;

		// Setup timer.
		if (!string.IsNullOrEmpty(m_timerId))
		{
			// With reset on, the timer counts from scene start; otherwise float.MinValue makes it
			// read as long expired.
			CombatManager.Instance.AddTimer(m_timerId, m_resetInitialTimer ? Time.time : float.MinValue);
		}

		m_targetable = Actor.GetComponent<Targetable>();

		m_controller = Actor.GetComponent<AIController>();
	}

	/// <summary>
	/// Begin action.
	/// </summary>
	public override bool Begin()
	{
		if (!base.Begin()) return false;

		// Paired with the decrement in Complete; while above zero, the AI controller's IgnoreHits
		// counter is non-zero for the whole dash.
		m_controller.IgnoreHits += 1;

		m_target = null;
		PlayerController playerController = Player.Instance.PlayerController;
		if (playerController != null)
		{
			AITarget aiTarget = playerController.GetComponent<AITarget>();
			List<AIController> innerTargets = new List<AIController>();
			innerTargets.AddRange(aiTarget.MeleeInner);
			// Walks backwards so RemoveAt does not shift entries that have not been checked yet.
			for (int i = innerTargets.Count - 1; i >= 0; --i)
			{
				if (innerTargets[i].IsProne(0.0f))
				{
					innerTargets.RemoveAt(i);
				}
				else
				{
					NavMeshAgent navMeshAgent = innerTargets[i].GetComponent<NavMeshAgent>();
					// Skips enemies whose navmesh agent is switched off; those without an agent
					// stay eligible.
					if (navMeshAgent != null && !navMeshAgent.enabled) innerTargets.RemoveAt(i);
				}
			}

			if (innerTargets.Count > 0)
			{
				// The int overload of Random.Range excludes the max, so this picks any index from
				// 0 to Count - 1.
				m_target = innerTargets[UnityEngine.Random.Range(0, innerTargets.Count)].Targetable;
			}
		}

		if (m_target == null)
		{
			m_target = Controller.Target;
		}

		m_stopTurning = false;

		m_hitEdge = false;
		m_damageActive = false;

		// Setup move direction.
		m_direction = m_target.transform.position - Actor.transform.position;
		m_direction.y = 0.0f;
		// Sets the total charge length: the flat distance to the target plus the overshoot, never
		// under 4. A target 5 away with overshoot 6 to 9 gives 11 to 14.
		m_maxDistance = Mathf.Max(4.0f, m_direction.magnitude + UnityEngine.Random.Range(m_overShootDistance.x, m_overShootDistance.y));
		m_direction.Normalize();
		// Normalizing a zero vector, as when the target stands directly above, leaves it zero, so
		// the actor's current forward is used instead.
		if (m_direction.sqrMagnitude < 0.1f) m_direction = Actor.transform.forward;

		// Face target.
		Actor.transform.rotation = Quaternion.LookRotation(m_direction);

		// Disable avoidance.
		NavMeshAgent navMeshAgentInner = NavMeshAgent;
		navMeshAgentInner.SetDestination(Actor.transform.position);
		navMeshAgentInner.isStopped = true;
		m_obstacleAvoidanceType = navMeshAgentInner.obstacleAvoidanceType;
		m_lastAvoidancePriority = navMeshAgentInner.avoidancePriority;
		navMeshAgentInner.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		// Saves the agent's avoidance settings for Complete to restore, then stops avoidance so
		// other agents do not push the charge aside.
		navMeshAgentInner.avoidancePriority = 99;

		// Reset.
		m_lastDelta = 0.0f;
		m_totalDelta = 0.0f;
		m_lastTotalDelta = 0.0f;
		// Effectively turns off the stuck check until OnAnimationInExit sets it to one second
		// later.
		m_NextTotalDeltaCheck = Time.time + 2000.0f;

		// Animation.
		AnimatorProxy animatorProxy = Animator;
		if (animatorProxy != null)
		{
			AnimatorMove animatorMove = animatorProxy.Animator.GetComponent<AnimatorMove>();
			if (animatorMove != null)
			{
				// From here on, animator root motion reaches OnDeltaMove rather than being applied
				// by the navmesh agent.
				animatorMove.OnMove += OnDeltaMove;
			}

			animatorProxy.Trigger(m_animationIn);
			animatorProxy.SetStateExitedDelegate(m_animationIn, OnAnimationInExit);
			animatorProxy.SetStateExitedDelegate(m_animationEnd, OnAnimationEndExit);

			AnimatorEvents animatorEvents = AnimatorEvents.Get(animatorProxy);
			animatorEvents.OnAnimationEvent += OnAnimationEvent;
		}

		// Reset timer.
		if (!string.IsNullOrEmpty(m_timerId))
		{
			CombatManager.Instance.ResetTimer(m_timerId);
		}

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
			animatorProxy.SetStateExitedDelegate(m_animationIn, null);
			animatorProxy.SetStateExitedDelegate(m_animationEnd, null);
			animatorProxy.ResetTrigger(m_animationIn);
			animatorProxy.ResetTrigger(m_animationEnd);

			AnimatorEvents animatorEvents = AnimatorEvents.Get(animatorProxy);
			animatorEvents.OnAnimationEvent -= OnAnimationEvent;

			AnimatorMove animatorMove = animatorProxy.Animator.GetComponent<AnimatorMove>();
			if (animatorMove != null)
			{
				animatorMove.OnMove -= OnDeltaMove;
			}
		}

		m_hitTargets.Clear();

		// Reset avoidance.
		NavMeshAgent navMeshAgentInner = NavMeshAgent;
		navMeshAgentInner.obstacleAvoidanceType = m_obstacleAvoidanceType;
		navMeshAgentInner.avoidancePriority = m_lastAvoidancePriority;

		// Core.
		OnParryWindowClose();
		if (m_isPlayingAntic && animatorProxy != null) animatorProxy.SetGlobalSpeed(1.0f);
		m_isPlayingAntic = false;
		// Matches the increment in Begin; skipping Complete would leave the AI controller's
		// IgnoreHits counter raised.
		m_controller.IgnoreHits -= 1;
		StopAllCoroutines();
		base.Complete();
	}

	/// <summary>
	/// Process action.
	/// </summary>
	public override bool Process()
	{
		if (!base.Process()) return false;

		// Damage check.
		if (m_damageActive)
		{
			// Standard hits.
			float distance = m_lastDelta;
			// m_lastDelta is the root motion built up since the previous Process; it is zero on
			// frames where the animator did not move.
			if (distance != 0.0f)
			{
				// Environment hits.
				NavMeshAgent navMeshAgentInner = NavMeshAgent;
				NavMeshHit navMeshHit;
				// Asks whether the path ahead over this frame's distance is blocked on the
				// navmesh. The actor is then knocked back by its own environment hit, heavy if a
				// sphere cast against layer mask 1 hits geometry, light otherwise.
				if (navMeshAgentInner.Raycast(navMeshAgentInner.transform.position + m_direction * distance, out navMeshHit))
				{
					RaycastHit raycastHit;
					if (Physics.SphereCast(Targetable.AimTransform.position, Targetable.Radius, m_direction, out raycastHit, distance + navMeshAgentInner.radius, 1))
					{
						Actor.PostStimulus(new StimulusHit(m_environmentHitHeavy, -m_direction, false, false));
					}
					else
					{
						Actor.PostStimulus(new StimulusHit(m_environmentHitLight, -m_direction, false, false));
					}

					distance = navMeshHit.distance;
					// The sweep below is then limited to the distance up to the navmesh hit, with
					// an infinite distance treated as zero.
					if (distance == float.PositiveInfinity || distance == float.NegativeInfinity) distance = 0.0f;
				}

				// Actor hits.
				Targetable actorTargetable = Targetable;
				// Sweeps along the original dash direction, not the current facing, so the actor
				// hit checks keep the heading chosen in Begin.
				BetterList<Targetable> hitResults = actorTargetable.EnumerateWithinCast(m_direction, distance, navMeshAgentInner.radius * m_collisionSizeMultiplier, navMeshAgentInner.height, TeamType.All);
				for (int i = 0; i < hitResults.size; ++i)
				{
					Targetable targetable = hitResults[i];
					if (IsTarget(targetable))
					{
						m_hitTargets.Add(targetable);
						CombatEffect.Apply(this, new CombatTarget(targetable), Actor.transform);
					}
				}
			}

			// Travel counts toward the stuck and overshoot limits only while damage is active.
			m_totalDelta += m_lastDelta;
		}

		// Movement checks.
		if (!m_hitEdge)
		{
			// Stops running once StopCharging has set m_hitEdge, so the end animation plays
			// without more steering or stop checks.
			UpdateRotation();
			UpdateMove();
		}

		// Core.
		m_lastDelta = 0.0f;

		return true;
	}

	/// <summary>
	/// Checked by UpdateRotation; Begin clears it.
	/// </summary>
	private bool m_stopTurning;

	/// <summary>
	/// Update the rotation.
	/// </summary>
	private void UpdateRotation()
	{
		if (!m_stopTurning)
		{
			Transform transform = ActorTransform;
			Vector3 direction = m_target.transform.position - transform.position;
			direction.y = 0.0f;
			direction.Normalize();
			if (direction.sqrMagnitude > 0.0f)
			{
				// Get look rotation.
				Quaternion lookRotation = Quaternion.LookRotation(direction);

				// Rotate transform.
				Quaternion currentRotation = transform.rotation;
				float rotateAmount = m_rotationRate * Time.deltaTime;
				// RotateTowards limits the turn to rotateAmount degrees and does not go past the
				// look rotation.
				if (rotateAmount != 0.0f) transform.rotation = Quaternion.RotateTowards(currentRotation, lookRotation, rotateAmount);
			}
		}
	}

	/// <summary>
	/// Update the motion movement.
	/// </summary>
	private void UpdateMove()
	{
		// Check if we have reached an edge of the nav mesh.
		if (m_lastDelta != 0.0f)
		{
			NavMeshAgent navMeshAgentInner = NavMeshAgent;
			NavMeshHit navMeshHit;
			// Probes 0.5 plus the agent radius ahead across all areas; a hit that reports an area
			// mask of zero is read as the navmesh edge.
			if (NavMesh.Raycast(navMeshAgentInner.transform.position, navMeshAgentInner.transform.position + m_direction * (0.5f + navMeshAgentInner.radius), out navMeshHit, -1) && navMeshHit.mask == 0)
			{
				StopCharging();
				return;
			}
		}

		// Check if we should stop since we are stuck.
		if (Time.time > m_NextTotalDeltaCheck)
		{
			m_NextTotalDeltaCheck = Time.time + 1.0f;
			// Once per second, less than 0.01 units of damage-phase travel since the last check
			// ends the charge.
			if (m_totalDelta - m_lastTotalDelta < 0.01f)
			{
				StopCharging();
				return;
			}
			else
			{
				m_lastTotalDelta = m_totalDelta;
			}
		}

		// Check if we have overshot our target.
		if (m_totalDelta >= m_maxDistance)
		{
			StopCharging();
			return;
		}
	}

	/// <summary>
	/// Stops the charging process.
	/// </summary>
	private void StopCharging()
	{
		OnParryWindowClose();
		Animator.Trigger(m_animationEnd);
		// Damage stays on until a "charge_end" event, even after the end animation starts.
		m_hitEdge = true;
	}

	/// <summary>
	/// Does the targetable count as a target?
	/// </summary>
	/// <param name="a_target">Targetable.</param>
	private bool IsTarget(Targetable a_target)
	{
		if (!a_target.gameObject.activeSelf) return false;
		if (a_target.Hidden) return false;
		if (a_target.Destroyable != null && a_target.Destroyable.IsDead) return false; 
		// A linear search, which is fine for the few targets one dash hits.
		if (m_hitTargets.Contains(a_target)) return false;
		return true;
	}

	/// <summary>
	/// Root motion distance added by OnDeltaMove since the last Process.
	/// </summary>
	private float m_lastDelta;
	/// <summary>
	/// Distance covered while damage was active; compared with m_maxDistance and with the previous
	/// check.
	/// </summary>
	private float m_totalDelta;
	private float m_lastTotalDelta;
	private float m_NextTotalDeltaCheck;
	private float m_maxDistance;
	private int m_lastAvoidancePriority;
	private ObstacleAvoidanceType m_obstacleAvoidanceType;
	private bool m_isPlayingAntic;
	private bool m_hitEdge;
	private bool m_damageActive;
	private Targetable m_targetable;
	private Targetable m_target;
	private Vector3 m_direction;
	private float? m_parryTime;

	/// <summary>
	/// Animation in exit.
	/// </summary>
	private void OnAnimationInExit(AnimatorStateInfo? a_stateInfo)
	{
		OnParryWindowOpen();
		// Starts the stuck check one second after the wind-up ends, so the charge has time to pick
		// up speed.
		m_NextTotalDeltaCheck = Time.time + 1.0f;
	}

	/// <summary>
	/// Animation end exit.
	/// </summary>
	/// <param name="a_stateInfo"></param>
	private void OnAnimationEndExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}

	/// <summary>
	/// Animation event.
	/// </summary>
	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Ignores events from other animator states that share the same AnimatorEvents.
		if (!a_animatorEvents.IsEventFromState(m_animationIn, a_animationEvent) && !a_animatorEvents.IsEventFromState(m_animationEnd, a_animationEvent)) return;

		string stringParameter = a_animationEvent.stringParameter;
		switch (stringParameter)
		{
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
			case "charge_end":
				{
					m_damageActive = false;
				}
				break;
			case "charge_begin":
				{
					m_damageActive = true;
				}
				break;
		}
	}

	/// <summary>
	/// On parry window open.
	/// </summary>
	private void OnParryWindowOpen()
	{
		// Opens the window only once per dash, and only when the target is the player.
		if ((m_parryTime != null) || (m_target != Player.Instance.PlayerController.Targetable)) return;

		m_parryTime = Time.time;
		CombatUtils.StartMeleeEffect(EffectSet, Model, false); 

		// Adjust offset
		Model.FindAttachNode("parry").localPosition += new Vector3(0.0f, m_parryOffset, 0.0f);
	}

	/// <summary>
	/// On parry window close.
	/// </summary>
	private void OnParryWindowClose()
	{
		if (m_parryTime != null)
		{
			CombatUtils.StopMeleeEffect(EffectSet, Model, false);
			m_parryTime = null;
			// Reset the offset
			Model.FindAttachNode("parry").localPosition -= new Vector3(0.0f, m_parryOffset, 0.0f);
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
	/// Play the antic.
	/// </summary>
	private IEnumerator PlayAntic()
	{
		// Complete resets the speed to 1 if the antic is still playing when the dash ends, because
		// StopAllCoroutines keeps this coroutine from reaching its own reset.
		Animator.SetGlobalSpeed(m_anticSpeed);
		while (m_isPlayingAntic)
		{
			yield return null;
		}

		Animator.SetGlobalSpeed(1.0f);
	}

	/// <summary>
	/// On delta move.
	/// </summary>
	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		// Moves the transform directly rather than through the navmesh agent; the navmesh checks
		// in Process and UpdateMove run afterwards.
		ActorTransform.position += a_deltaPosition;
		m_lastDelta += a_deltaPosition.magnitude;
	}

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
		Targetable target = Controller.Target;
		if (target == null) return false;

		// Needs only a target; unlike a line-of-sight check, the path to the target is not tested.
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
	public bool CanCounter { get { return false; } }

	/// <summary>
	/// Can the action be paused?
	/// </summary>
	public bool CanBePaused { get { return false; } }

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
		// CanCounter and CanBePaused report false for this action; this method and CounterCancel
		// throw if called anyway.
		throw new NotSupportedException();
	}

	/// <summary>
	/// Cancel the counter.
	/// </summary>
	public void CounterCancel()
	{
		throw new NotSupportedException();
	}

	#endregion

	#region IActionAICombat

	/// <summary>
	/// Is the attack polite?
	/// </summary>
	public bool IsPolite { get { return false; } }

	/// <summary>
	/// Get the source.
	/// </summary>
	public Targetable Source { get { return Targetable; } }

	/// <summary>
	/// Get the model object.
	/// </summary>
	public Model Model { get { return Controller.Model; } }

	/// <summary>
	/// Get the action effects.
	/// </summary>
	public EffectSet EffectSet { get { return Controller.EffectSet; } }

	/// <summary>
	/// Get the combat source info.
	/// </summary>
	public CombatSourceInfo CombatSourceInfo { get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); } }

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
	public bool IsBlockable { get { return m_isBlockable; } }

	/// <summary>
	/// Get whether the attack can be intercepted.
	/// </summary>
	public bool IsInterceptable { get { return m_isInterceptable; } }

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
				// Filled on first access from the children of m_effects, or of this object if it
				// is unset; children added later are not picked up.
				m_cachedCombatEffects = (m_effects != null) ? m_effects.GetChildren<CombatEffect>().ToArray() : transform.GetChildren<CombatEffect>().ToArray();
			}

			return m_cachedCombatEffects;
		}
	}

	#endregion
}
