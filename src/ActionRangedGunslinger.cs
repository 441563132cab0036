/*
 * Runs a gunslinger AI attack made of several hits, all driven by one animation. Begin can make
 * the actor ignore hits, hooks animation events and root motion, and records the starting
 * rotation. Process blends from that rotation toward the target over m_aimDuration until a
 * stop_aiming event arrives. Events of the form "hit_<id>" apply the matching Attack's effects,
 * and other events hide or show the pistols. Leaving the animation state calls Complete, which
 * unhooks everything, restores the pistols and reports to the AI manager.
 */
using System.Linq;
using UnityEngine;

public class ActionRangedGunslinger : Fentera.Action, IActionTarget, IActionAICombat
{
	/// <summary>
	/// Each entry is matched by Id against the text after "hit_" in an animation event.
	/// </summary>
	[SerializeField] Attack[] m_attacks;

	[SerializeField] float m_aimDuration = 0.2f;

	/// <summary>
	/// Events are filtered by this tag, while m_animation is the trigger and exit state.
	/// </summary>
	[SerializeField] string m_animationTag = "AbilityTag";
	[SerializeField] string m_animation = "Ability";

	[SerializeField] string m_pistolNodes = "pistols";

	[SerializeField] bool m_ignoreHits = true;

	AIController m_controller;
	Targetable m_target;
	AnimatorProxy Animator { get { return m_controller.Animator; } }

	Quaternion m_initialRotation;

	bool m_hasHit;

	bool m_attackerCleared;

	/// <summary>
	/// The hash is computed once and shared by all instances.
	/// </summary>
	static int AttackSpeedId = UnityEngine.Animator.StringToHash("AttackSpeed");

	protected override void Start()
	{
		base.Start();
		m_controller = Actor.GetComponent<AIController>();
	}

	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}

		if (m_ignoreHits) {
			m_controller.IgnoreHits++;
		}

		m_controller.OnAttackerCleared += OnAttackerCleared;

		m_target = m_controller.Target;
		var animator = Animator;
		animator.Trigger(m_animation);
		animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
		var animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent += OnAnimationEvent;
		var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		animatorMove.OnMove += OnDeltaMove;
		// Used as the fixed start point of the aim blend in Process.
		m_initialRotation = ActorTransform.rotation;
		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}

		if (!m_stopAiming)
		{
			var transform = ActorTransform;
			var forwardDirection = (m_target.transform.position - transform.position);
			forwardDirection.y = 0.0f;
			forwardDirection.Normalize();
			// A normalized vector has length 1 or 0, so this only skips the zero case.
			if (forwardDirection.sqrMagnitude > 0.1f)
			{
				var finalRotation = Quaternion.LookRotation(forwardDirection);
				// For example, with an aim duration of 0.2 and 0.1 s elapsed, the blend is
				// halfway. After 0.2 s the clamp holds it at 1, so the actor faces the target
				// exactly.
				var deltaTime = Mathf.Clamp01((Time.time - LastBeginTime) / m_aimDuration);
				transform.rotation = Quaternion.Slerp(m_initialRotation, finalRotation, deltaTime);
			}
		}

		var attackSpeed = m_controller.CalculateAttackSpeed();
		Animator.SetFloat(AttackSpeedId, attackSpeed);

		return true;
	}

	public override void Complete()
	{
		// Brings the pistols back if a hide_pistols event was not followed by show_pistols.
		OnShowPistols();
		if (m_ignoreHits)
		{
			m_controller.IgnoreHits--;
		}

		m_controller.OnAttackerCleared -= OnAttackerCleared;
		var animator = Animator;
		animator.SetStateExitedDelegate(m_animation, null);
		animator.ResetTrigger(m_animation);
		var animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent -= OnAnimationEvent;
		var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
		animatorMove.OnMove -= OnDeltaMove;

		bool transitioningToCombat = CombatUtils.IsTransitioningToCombat(this);
		if (!transitioningToCombat)
		{
			if (!m_attackerCleared)
			{
				AIManager.Instance.OnCombatantRangedAttack(m_target, m_controller, m_hasHit);
			}
			AIManager.Instance.TriggerNextAttackTime(m_target, m_controller, a_ignoreTrigger: false);
		}

		m_target = null;
		m_attackerCleared = false;
		m_hasHit = false;
		// Aiming resumes on the next attack only because this flag is reset here.
		m_stopAiming = false;

		base.Complete();
	}

	void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}

	bool m_pistolsHidden;
	void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		if (!a_animatorEvents.IsEventFromState(m_animationTag, a_animationEvent))
		{
			return;
		}

		// For example, "hit_left" applies the Attack whose Id is "left". m_hasHit is set even when
		// no Attack matches.
		if (a_animationEvent.stringParameter.StartsWith("hit_"))
		{
			m_hasHit = true;
			string attackId = a_animationEvent.stringParameter.Substring(4);
			var attack = m_attacks.FirstOrDefault(a => { return a.Id == attackId; });
			if (attack != null)
			{
				attack.Effects.Apply(new CombatTarget(m_target), ActorTransform);
			}
		}
		else
		{
			switch (a_animationEvent.stringParameter)
			{
				case "stop_aiming":
					OnStopAiming();
					break;
				case "hide_pistols":
					OnHidePistols();
					break;
				case "show_pistols":
					OnShowPistols();
					break;
			}
		}
	}

	bool m_stopAiming;
	void OnStopAiming()
	{
		m_stopAiming = true;
	}

	void OnHidePistols()
	{
		// The flag makes repeated hide or show events do nothing.
		if (m_pistolsHidden)
		{
			return;
		}

		m_pistolsHidden = true;
		var pistols = m_controller.Model.FindMultiAttachNode(m_pistolNodes);
		foreach (var pistol in pistols)
		{
			pistol.gameObject.SetActive(false);
		}
	}

	void OnShowPistols()
	{
		if (!m_pistolsHidden)
		{
			return;
		}

		m_pistolsHidden = false;
		var pistols = m_controller.Model.FindMultiAttachNode(m_pistolNodes);
		foreach (var pistol in pistols)
		{
			pistol.gameObject.SetActive(true);
		}
	}

	void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		Vector3 newPosition = ActorTransform.position + a_deltaPosition;
		ActorTransform.position = newPosition;
	}

	void OnAttackerCleared()
	{
		AIManager.Instance.OnCombatantRangedAttack(m_target, m_controller, a_resetTime: true);
		m_attackerCleared = true;
	}

	public Targetable Target { get { return m_target; } }
	public bool IsPolite { get { return true; } }

	/// <summary>
	/// Pairs a hit id from the animation with the effects applied on that hit.
	/// </summary>
	[System.Serializable]
	public class Attack
	{
		public string Id;
		public CombatEffectContainer Effects;
	}
}
