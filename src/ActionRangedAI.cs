/*
 * Runs one ranged attack for an AI-controlled actor, driven by the actor's animator. Begin locks a
 * target, turns the actor toward it and triggers the attack animation. It also registers with the
 * combat manager and subscribes to animation events, root-motion moves and the controller's
 * attacker-cleared callback. Each frame, Process keeps the actor turning toward the target within
 * limits and pushes the current attack speed to the animator. Named animation events apply the
 * combat effects, open or close the parry window, slow the antic and toggle attachments, and
 * state-exit callbacks end the attack through Complete. Complete undoes every subscription and
 * registration from Begin, reports the outcome to the AI manager and resets the per-attack state.
 */
using Fentera.Cameras;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActionRangedAI : Fentera.Action, ICombatProxyObserver, ICombatProjectileOwner, IActionCondition, IActionTarget, IActionAICombat, ICombatEffectContainer
{
	/// <summary>
	/// Process turns the actor toward the target only while the angle between its current facing
	/// and the target direction is below this many degrees. Beyond that, the actor keeps its
	/// heading.
	/// </summary>
	[SerializeField] float m_rotationAngle = 60.0f;

	/// <summary>
	/// Degrees per second given to RotateTowards. For example, 90 at 60 frames per second turns the
	/// actor 1.5 degrees per frame.
	/// </summary>
	[SerializeField] float m_rotationRate = 90.0f;

	/// <summary>
	/// Global animator speed used between the antic_start and antic_stop events. A value of 0.15
	/// plays the animation at 15% speed.
	/// </summary>
	[SerializeField] float m_anticSpeed = 0.15f;

	[SerializeField] string m_animation = "Ranged";

	/// <summary>
	/// When this is set, leaving the main animation starts a loop phase. After
	/// m_animationLoopDuration seconds the loop triggers this state, and leaving that state
	/// completes the action.
	/// </summary>
	[SerializeField] string m_animationLoopEnd = string.Empty;

	[SerializeField] float m_animationLoopDuration;

	/// <summary>
	/// When this is non-empty, Begin either resets this combat manager counter or adds to it,
	/// depending on m_resetCounter.
	/// </summary>
	[SerializeField] string m_counterId;

	[SerializeField] bool m_resetCounter = false;

	/// <summary>
	/// Read only when the parry window opens, where it seeds m_wasBlockable. The container's
	/// IsBlockable property always returns false.
	/// </summary>
	[SerializeField] bool m_isBlockable = false;

	[SerializeField] bool m_isInterceptable;

	/// <summary>
	/// Vertical shift added to the "parry" attach node when the window opens and subtracted when it
	/// closes. The open and close steps must stay paired.
	/// </summary>
	[SerializeField] float m_parryOffset = 0.0f;

	[SerializeField] string m_lobAttachment;

	[SerializeField] bool m_onEndLobAttachVisible;

	/// <summary>
	/// When this is true, Begin raises the controller's IgnoreHits counter, and ClearIgnoreHits
	/// lowers it once per attack.
	/// </summary>
	[SerializeField] bool m_ignoreHits = false;

	[SerializeField] bool m_clearIgnoreHitsOnHit = false;

	[SerializeField] bool m_usePlayerAsTarget = false;

	/// <summary>
	/// Beam mode changes the category and stage, returns a null CombatSourceInfo and applies the
	/// effects to the actor itself when the loop starts.
	/// </summary>
	[SerializeField] bool m_isBeam = false;

	[SerializeField] bool m_ignoreRotation;

	[SerializeField] private string m_propAttachment;
	[SerializeField] private string m_heldPropAttachment;
	[SerializeField] private bool m_onEndHeldPropAttachVisible = false;

	/// <summary>
	/// Animation frame of the hit, counted at 30 frames per second and before attack speed scaling.
	/// A negative value makes TestForFutureHit return null.
	/// </summary>
	[SerializeField] int m_hintHitFrame = -1;

	public Transform ProjectileTransform { get { return ActorTransform; } }
	public ICombatEffectContainer ProfileEffectContainer { get { return this; } }

	[SerializeField] CombatSource m_combatSource = CombatSource.Self;

	ProjectileOwnerCancelDelegate m_onProjectileCancelled = null;
	public ProjectileOwnerCancelDelegate OnProjectileCancelled { get { return m_onProjectileCancelled; } set { m_onProjectileCancelled = value; } }

	ProjectileOwnerDelegate m_onProjectileEngaged = null;
	public ProjectileOwnerDelegate OnProjectileEngaged { get { return m_onProjectileEngaged; } set { m_onProjectileEngaged = value; } }

	ProjectileOwnerDelegate m_onProjectileDisengaged = null;
	public ProjectileOwnerDelegate OnProjectileDisengaged { get { return m_onProjectileDisengaged; } set { m_onProjectileDisengaged = value; } }

	AIController m_controller;
	Targetable m_targetable;
	Targetable m_target;

	AnimatorProxy Animator { get { return m_controller.Animator; } }

	/// <summary>
	/// Begin sets this, so the cooldown is counted from the start of the attack, not from its end.
	/// </summary>
	float m_nextAvailableTime = 0.0f;
	bool IsCoolingDown { get { return m_nextAvailableTime > Time.time; } }

	[SerializeField] float m_cooldown;
	/// <summary>
	/// For example, a cooldown of 4 with a multiplier of 0.5 gives 2 seconds.
	/// </summary>
	float Cooldown { get { return m_cooldown * m_controller.CooldownMultiplier; } }

	bool m_isParryWindowOpen;

	bool m_hasHit;
	bool m_isPlayingAntic;
	bool m_isLooping;

	/// <summary>
	/// Blockability decided when the parry window opens. Closing the window reuses it, so
	/// StopRangedEffect receives the same flag as StartRangedEffect.
	/// </summary>
	bool m_wasBlockable;
	/// <summary>
	/// Set once OnAttackerCleared has reported to the AI manager. Complete checks it so it does not
	/// report a second time.
	/// </summary>
	bool m_attackerCleared;

	bool m_clearedIgnoreHits;

	float m_attackSpeed;

	CombatEffectProxy[] m_cachedProxyEffects = null;
	/// <summary>
	/// Built from CombatEffects on first access and cached after that.
	/// </summary>
	CombatEffectProxy[] ProxyEffects { get { return m_cachedProxyEffects ??= CombatEffects.OfType<CombatEffectProxy>().ToArray(); } }

	/// <summary>
	/// Asks each projectile proxy when a shot from its spawn pose would reach a_target, ignoring
	/// dodges, and keeps the earliest estimate. It then adds the time still left before the hinted
	/// hit frame.
	/// </summary>
	public float? TestForFutureHit(Targetable a_target, bool a_reflectOnly)
	{
		float? bestEstimate = null;

		var transform = ActorTransform;

		foreach (var proxy in ProxyEffects)
		{
			proxy.Container = this;

			if (proxy.ProxyPrefab is CombatProxyProjectile proxyPrefab)
			{
				// The spawn pose is computed against the locked m_target, while the hit estimate
				// is for a_target.
				proxy.GetProxyInfo(new CombatTarget(m_target), transform, out var position, out var rotation, out _);
				var estimate = proxyPrefab.TestForFutureHit(a_target, proxy, position, rotation * Vector3.forward, a_reflectOnly, a_ignoreDodge: true);
				if (estimate.HasValue && (!bestEstimate.HasValue || estimate.Value < bestEstimate.Value))
				{
					bestEstimate = estimate;
				}
			}
		}

		if (bestEstimate.HasValue)
		{
			// Seconds from Begin to the hit frame, minus the time already elapsed. For example,
			// frame 15 at attack speed 1.5 gives 15/30/1.5 = 0.333 s; with 0.1 s elapsed,
			// extraDelay is 0.233. The Max call keeps a zero speed from dividing by zero.
			var extraDelay = m_hintHitFrame / 30.0f / Mathf.Max(0.01f, m_attackSpeed) - (Time.time - LastBeginTime);
			// An estimate is returned only when a hint frame is set and either the hit frame is
			// still ahead or the hit event has not fired yet.
			if (m_hintHitFrame >= 0 && (extraDelay > 0 || !m_hasHit))
			{
				return bestEstimate.Value + extraDelay;
			}
		}

		return null;
	}

	[SerializeField] string m_hintAnimationState;

	protected override void Start()
	{
		base.Start();
		// The properties below read m_controller and m_targetable, so they depend on Start having
		// run.
		m_controller = Actor.GetComponent<AIController>();
		m_targetable = Actor.GetComponent<Targetable>();
		foreach (var effect in ProxyEffects)
		{
			effect.Container = this;
			if (effect.ProxyPrefab is CombatProxyProjectile projectile)
			{
				projectile.UpdateProjectileSpeed();
			}
		}
	}

	// ICombatProxyObserver

	[SerializeField] string m_animationEnd;

	[SerializeField] bool m_trackWhileLooping = true;

	/// <summary>
	/// True only when every projectile proxy prefab can reflect. It is also true when there are no
	/// projectile proxies.
	/// </summary>
	public bool CanReflect
	{
		get
		{
			var canReflect = true;
			foreach (var proxy in ProxyEffects)
			{
				proxy.Container = this;
				if (proxy.ProxyPrefab is CombatProxyProjectile projectile)
				{
					canReflect &= projectile.CanReflect;
				}
			}
			return canReflect;
		}
	}
	public TeamType Team { get { return m_targetable.Team; } }
	// IActionCondition

	public int CheckCost { get { return 1; } }
	public bool Check() { return !IsCoolingDown; }

	// IActionTarget

	public Targetable Target { get { return m_target; } }
	// IActionAICombat

	public bool IsPolite { get { return true; } }

	// ICombatEffectContainer
	[SerializeField] Transform m_effects;

	public Targetable Source { get { return m_targetable; } }
	public Model Model { get { return m_controller.Model; } }
	public EffectSet EffectSet { get { return m_controller.EffectSet; } }
	/// <summary>
	/// Beam attacks report no source info. Other attacks resolve it from the actor's Targetable and
	/// m_combatSource.
	/// </summary>
	public CombatSourceInfo CombatSourceInfo { get { return m_isBeam ? null : CombatUtils.GetCombatSourceInfo(Source, m_combatSource); } }

	CombatCategory ICombatEffectContainer.Category { get { return m_isBeam ? CombatCategory.Beam : CombatCategory.RangedAI; } }
	CombatStage ICombatEffectContainer.Stage { get { return m_isBeam ? CombatStage.Fixed : CombatStage.Primary; } }

	/// <summary>
	/// Always false here. Blockability is decided per attack in OnParryWindowOpen instead.
	/// </summary>
	public bool IsBlockable { get { return false; } }
	public bool IsInterceptable { get { return m_isInterceptable; } }

	public bool IgnoreBlock { get { return false; } }

	CombatEffect[] m_cachedCombatEffects = null;
	/// <summary>
	/// Collects effects under m_effects, or under this object's own transform when m_effects is
	/// unset. The result is cached on first access, so children added later are not included.
	/// </summary>
	public CombatEffect[] CombatEffects { get { return m_cachedCombatEffects ??= ObjectUtils.GetChildren<CombatEffect>((m_effects != null) ? m_effects : transform).ToArray(); } }

	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}

		m_nextAvailableTime = Time.time + Cooldown;
		m_isParryWindowOpen = false;

		m_attackerCleared = false;

		// The target stays locked for the whole attack, because Process and OnHit both read
		// m_target.
		m_target = (!m_usePlayerAsTarget) ? m_controller.Target : Player.Instance.PlayerController.GetComponent<Targetable>();

		var transform = ActorTransform;
		// Only yaw is changed, because the height difference is removed before normalizing.
		var forwardDirection = (m_target.transform.position - transform.position);
		forwardDirection.y = 0.0f;
		forwardDirection.Normalize();
		if (!m_ignoreRotation)
		{
			transform.rotation = Quaternion.LookRotation(forwardDirection);
		}

		var animator = Animator;
		if (animator != null)
		{
			animator.Trigger(m_animation);
			// Which exit callback ends the attack depends on which optional state names are set;
			// see OnAnimationExit.
			animator.SetStateExitedDelegate(m_animation, OnAnimationExit);

			if (!string.IsNullOrEmpty(m_animationEnd))
			{
				animator.SetStateExitedDelegate(m_animationEnd, OnAnimationEndExit);
			}

			if (!string.IsNullOrEmpty(m_animationLoopEnd))
			{
				animator.SetStateExitedDelegate(m_animationLoopEnd, OnAnimationLoopEndExit);
			}

			m_attackSpeed = m_controller.CalculateAttackSpeed();
			animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_attackSpeed);

			var animatorEvents = AnimatorEvents.Get(animator);
			// These subscriptions are removed in Complete. Every Begin must be matched by a
			// Complete, or the handlers stay attached.
			animatorEvents.OnAnimationEvent += OnAnimationEvent;
			var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
			if (animatorMove != null)
			{
				animatorMove.OnMove += OnDeltaMove;
			}
		}

		if (!string.IsNullOrEmpty(m_counterId))
		{
			if (m_resetCounter)
				CombatManager.Instance.ResetCounter(m_counterId);
			else
				CombatManager.Instance.AddCounter(m_counterId);
		}

		CombatManager.Instance.AddProjectileOwner(this);

		m_controller.OnAttackerCleared += OnAttackerCleared;
		if (m_ignoreHits)
		{
			m_clearedIgnoreHits = false;
			// Clearing the flag here lets ClearIgnoreHits undo this increment exactly once,
			// whether that happens on the hit or in Complete.
			m_controller.IgnoreHits++;
		}

		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}

		// && binds tighter than ||. The actor tracks before the hit while not looping, or during
		// the loop when m_trackWhileLooping is set.
		if (!m_isLooping && !m_hasHit || m_isLooping && m_trackWhileLooping)
		{
			var transform = ActorTransform;
			var forwardDirection = (m_target.transform.position - transform.position);
			forwardDirection.y = 0.0f;
			forwardDirection.Normalize();
			// The direction is zero when the target sits directly above or below the actor, so no
			// rotation is attempted.
			if (forwardDirection.sqrMagnitude > 0)
			{
				var initialRotation = Quaternion.LookRotation(forwardDirection);
				var currentRotation = transform.rotation;
				var angle = Quaternion.Angle(initialRotation, currentRotation);
				// For example, with a limit of 60 degrees, a target 70 degrees off to the side
				// gets no turning at all.
				if (angle < m_rotationAngle)
				{
					var deltaAngle = m_rotationRate * Time.deltaTime;
					if (deltaAngle != 0)
					{
						transform.rotation = Quaternion.RotateTowards(currentRotation, initialRotation, deltaAngle);
					}
				}
			}
		}

		m_attackSpeed = m_controller.CalculateAttackSpeed();
		Animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_attackSpeed);

		return true;
	}

	/// <summary>
	/// Reports early with a time reset and records that the report was made, so Complete skips its
	/// own report.
	/// </summary>
	private void OnAttackerCleared()
	{
		AIManager.Instance.OnCombatantRangedAttack(m_target, m_controller, a_resetTime: true);
		m_attackerCleared = true;
	}

	void ClearIgnoreHits()
	{
		if (m_ignoreHits && !m_clearedIgnoreHits)
		{
			m_clearedIgnoreHits = true;
			m_controller.IgnoreHits--;
		}
	}

	/// <summary>
	/// Undoes Begin in a fixed order: it unhooks the animator, signals cancellation, unregisters,
	/// reports to the AI manager, restores the parry and attachment state, resets the fields and
	/// stops pending work. It can be reached from any of the three exit callbacks.
	/// </summary>
	public override void Complete()
	{
		var animator = Animator;
		if (animator != null)
		{
			animator.SetStateExitedDelegate(m_animation, null);
			if (!string.IsNullOrEmpty(m_animationEnd))
			{
				animator.SetStateExitedDelegate(m_animationEnd, null);
			}

			if (!string.IsNullOrEmpty(m_animationLoopEnd))
			{
				animator.SetStateExitedDelegate(m_animationLoopEnd, null);
				animator.ResetTrigger(m_animationLoopEnd);
			}

			animator.ResetTrigger(m_animation);
			// Restores normal speed in case the antic coroutine is stopped below before it can
			// reset the speed itself.
			animator.SetGlobalSpeed(1.0f);
			var animatorEvents = AnimatorEvents.Get(animator);
			animatorEvents.OnAnimationEvent -= OnAnimationEvent;
			var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
			if (animatorMove != null)
			{
				animatorMove.OnMove -= OnDeltaMove;
			}
		}

		if (m_onProjectileCancelled != null)
		{
			m_onProjectileCancelled(this);
		}

		m_controller.OnAttackerCleared -= OnAttackerCleared;
		CombatManager.Instance.RemoveProjectileOwner(this);

		// During a transition into combat, both the outcome report and the next-attack scheduling
		// are skipped.
		bool transitioningToCombat = CombatUtils.IsTransitioningToCombat(this);
		if (!transitioningToCombat)
		{
			if (!m_attackerCleared)
			{
				AIManager.Instance.OnCombatantRangedAttack(m_target, m_controller, m_hasHit);
			}
			AIManager.Instance.TriggerNextAttackTime(m_target, m_controller, a_ignoreTrigger: false);
		}

		// Closing the parry window here restores the camera priority and the parry node offset if
		// the attack ended while the window was open.
		OnParryWindowClose();
		if (m_onEndLobAttachVisible)
		{
			OnLobAttachOn();
		}
		else
		{
			OnLobAttachOff();
		}
		if (m_onEndHeldPropAttachVisible)
		{
			OnHeldPropAttachOn();
		}
		else
		{
			OnHeldPropAttachOff();
		}

		m_attackerCleared = false;
		m_hasHit = false;
		m_isPlayingAntic = false;
		m_isLooping = false;
		m_wasBlockable = false;
		m_target = null;
		ClearIgnoreHits();

		// Stops PlayAntic and any pending AnimationLoopEnd invoke.
		StopAllCoroutines();
		CancelInvoke();

		base.Complete();
	}

	void AnimationLoopEnd()
	{
		Animator.Trigger(m_animationLoopEnd);
		OnParryWindowClose();
	}

	/// <summary>
	/// With no loop end state and no end state, leaving the animation completes the action. With
	/// only an end state, that state's exit completes it. With a loop end state, the loop phase
	/// starts instead.
	/// </summary>
	void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		if (string.IsNullOrEmpty(m_animationLoopEnd))
		{
			if (string.IsNullOrEmpty(m_animationEnd))
			{
				Complete();
			}
		}
		else
		{
			m_isLooping = true;
			// Invoke looks up the method by its name, so renaming AnimationLoopEnd breaks the loop
			// phase.
			Invoke("AnimationLoopEnd", m_animationLoopDuration);
			if (m_isBeam)

			{
				CombatEffect.Apply(this, new CombatTarget(m_targetable), Actor.transform);
			}
		}
	}

	void OnAnimationEndExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}

	void OnAnimationLoopEndExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}

	void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Events from any state other than m_animation are ignored.
		if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
		{
			return;
		}

		switch (a_animationEvent.stringParameter)
		{
			case "hit":
				OnHit();
				break;
			case "parry_open":
			case "parry":
				OnParryWindowOpen();
				break;
			case "antic_start":
				OnStartAntic();
				break;
			case "antic_stop":
				OnStopAntic();
				break;
			case "throw":
				OnThrow();
				break;
			case "ranged_attack":
				OnRangedAttack();
				break;
			case "lob_attach_on":
				OnLobAttachOn();
				break;
			case "lob_attach_off":
				OnLobAttachOff();
				break;
			case "prop_attach_on":
				OnHeldPropAttachOn();
				break;
			case "prop_attach_off":
				OnHeldPropAttachOff();
				break;
		}
	}

	void OnLobAttachOn()
	{
		if (string.IsNullOrEmpty(m_lobAttachment))
			return;
		var attach = Model.FindAttachNode(m_lobAttachment);
		attach.gameObject.SetActive(true);
	}

	void OnLobAttachOff()
	{
		if (string.IsNullOrEmpty(m_lobAttachment))
			return;
		var attach = Model.FindAttachNode(m_lobAttachment);
		attach.gameObject.SetActive(false);
	}


	/// <summary>
	/// Shows the held prop and hides the stowed one; OnHeldPropAttachOff does the reverse. Either
	/// name may be empty.
	/// </summary>
	void OnHeldPropAttachOn()
	{
		if (!string.IsNullOrEmpty(m_heldPropAttachment))
		{
			var attach = Model.FindAttachNode(m_heldPropAttachment);
			attach.gameObject.SetActive(true);
		}

		if (!string.IsNullOrEmpty(m_propAttachment))
		{
			var attach = Model.FindAttachNode(m_propAttachment);
			attach.gameObject.SetActive(false);
		}
	}

	void OnHeldPropAttachOff()
	{
		if (!string.IsNullOrEmpty(m_heldPropAttachment))
		{
			var attach = Model.FindAttachNode(m_heldPropAttachment);
			attach.gameObject.SetActive(false);
		}

		if (!string.IsNullOrEmpty(m_propAttachment))
		{
			var attach = Model.FindAttachNode(m_propAttachment);
			attach.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Marks the attack as having landed, which stops pre-hit tracking and changes what Complete
	/// reports. It then applies every combat effect to the target.
	/// </summary>
	void OnHit()
	{
		m_hasHit = true;
		CombatEffect.Apply(this, new CombatTarget(m_target), ActorTransform);
		OnParryWindowClose();
		if (m_clearIgnoreHitsOnHit)
		{
			ClearIgnoreHits();
		}
	}

	void OnParryWindowOpen()
	{
		// A parry window opens only against the player, and only for an attacker that is not on
		// the player team.
		if (m_target != Player.Instance.PlayerController.Targetable || m_targetable.Team == TeamType.Player)
		{
			return;
		}

		m_isParryWindowOpen = true;
		m_wasBlockable = m_isBlockable;
		if (m_controller.ForceUnblockable != 0)
		{
			m_wasBlockable = false;
		}

		var playerCombat = Player.Instance.PlayerController.Combat;
		var playerTargetable = Player.Instance.PlayerController.Targetable;
		// The attack is treated as unblockable when the player's combat cannot reflect it.
		if (!playerCombat.CheckReflect(this, playerTargetable))
		{
			m_wasBlockable = false;
		}

		CombatUtils.StartRangedEffect(EffectSet, Model, m_wasBlockable);

		// Raises the priority of the attacker's camera target while the window is open; closing
		// the window sets it back to 1.
		var cameraTarget = Model.gameObject.transform.parent.gameObject.GetComponentInChildren<CameraTarget>();
		cameraTarget.Priority = 20;
		var parryObject = Model.FindAttachNode("parry");
		parryObject.localPosition += new Vector3(0, m_parryOffset, 0);
	}

	void OnParryWindowClose()
	{
		// The open flag makes sure the offset and effect are undone only once per opening.
		if (m_isParryWindowOpen)
		{
			m_isParryWindowOpen = false;
			CombatUtils.StopRangedEffect(EffectSet, Model, m_wasBlockable);

			var cameraTarget = Model.gameObject.transform.parent.gameObject.GetComponentInChildren<CameraTarget>();
			cameraTarget.Priority = 1;
			var parryObject = Model.FindAttachNode("parry");
			parryObject.localPosition -= new Vector3(0, m_parryOffset, 0);
		}
	}

	void OnThrow()
	{
		EffectSet.Trigger("throw", Model);
	}

	void OnRangedAttack()
	{
		EffectSet.Trigger("ranged_attack", Model);
	}

	void OnStartAntic()
	{
		m_isPlayingAntic = true;
		StartCoroutine(PlayAntic());
	}

	void OnStopAntic()
	{
		m_isPlayingAntic = false;
	}

	/// <summary>
	/// Holds the slowed speed every frame until antic_stop clears the flag.
	/// </summary>
	IEnumerator PlayAntic()
	{
		Animator.SetGlobalSpeed(m_anticSpeed);
		while (m_isPlayingAntic)
		{
			yield return null;
		}
		Animator.SetGlobalSpeed(1.0f);
	}

	void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		// Only the root-motion position is applied; the rotation delta is ignored.
		Vector3 newPosition = ActorTransform.position + a_deltaPosition;
		ActorTransform.position = newPosition;
	}

	/// <summary>
	/// Forwards engagement to the subscriber only for projectile proxies.
	/// </summary>
	public void OnProxyEngaged(CombatProxy a_proxy)
	{
		var projectile = a_proxy as CombatProxyProjectile;
		if (projectile != null && m_onProjectileEngaged != null)
		{
			m_onProjectileEngaged(this, projectile);
		}
	}

	public void OnProxyDisengaged(CombatProxy a_proxy)
	{
		var projectile = a_proxy as CombatProxyProjectile;
		if (projectile != null && m_onProjectileDisengaged != null)
		{
			m_onProjectileDisengaged(this, projectile);
		}
	}
}
