/*
 * Runs one melee lunge for an AI actor: it faces the target, plays a triggered animation whose
 * root motion moves the body, and reacts to named animation events to land the hit, open a parry
 * window, post a knockdown stimulus and toggle a weapon trail. Begin sets up the animator
 * subscriptions, starts the cooldown and raises the controller's IgnoreHits and the Destroyable's
 * Invulnerable counts. Complete undoes each of these and runs when the animation state exits.
 * Between those two calls, Process turns the body toward the target. The combat system reads the
 * parry state, the result and the combat effects through the interface members at the end.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Implements a melee attack that damages a player and maintains a cool down
/// between uses.
///
/// The Characters's body lurches forward to strike the target entity.
/// </summary>
public class ActionMeleeCorruptedTank : Fentera.Action, IActionParry, IActionResult, IActionCondition, IActionTarget, IActionAICombat, ICombatEffectContainer
{
	[SerializeField]
	private float m_rotationAngle = 60.0f;
	[SerializeField]
	private float m_rotationRate = 90.0f; // degrees/sec

	[SerializeField]
	private string m_animation = "Melee"; // animator string (trigger)
	
    [SerializeField]
    private float m_knockdownDuration = 10f; // knockdowned time (in secs)
    [SerializeField]
    private bool m_isBlockable = true;
    [SerializeField]
    private bool m_isInterceptable = true;
    [SerializeField]
    private CombatSource m_combatSource;
    [SerializeField]
    private Transform m_effects = null;
    [SerializeField]
    private bool m_canBePaused = true;

	[SerializeField]
	private float m_cooldown = 1.0f; // cannot use any more often than this (set to zero for no cooldown)
	[SerializeField]
	private float m_distance = 2.0f;
	[SerializeField]
	private string m_counterId = null;
	[SerializeField]
	private bool m_resetCounter = false;
	[SerializeField]
	private string m_trailStart = null;
	[SerializeField]
	private string m_trailStop = null;
	[SerializeField]
	private string m_timerId = null;
	[SerializeField]
	private bool m_resetInitialTimer = false;
	[SerializeField]
	private float m_parryOffset = 0.0f;
    [SerializeField]
    private string m_fistAttachNode = null; // vulnerable to protection attachment

	private AIController m_controller = null;
    private Destroyable m_destroyable = null;
	private UnityEngine.AI.NavMeshAgent m_navMeshAgent = null;
	private Targetable m_targetable = null;
	private Targetable m_target = null;
	private float? m_parryTime = null;
	private float m_nextAvailableTime = 0.0f;	// next cooldown end time
	private bool m_isLooping = false;			// true if attack animation should repeat on end 
	private bool m_hasHit = false;
	private bool m_result;
	private bool m_trail = false;
	private bool m_countered = false; // has already been countered?
	private bool m_wasBlockable = false;
	private bool m_isPaused;
    private ProtectionAttachment m_fistProtectionAttachment;
    private bool m_postedStimulus;
	private CombatEffect[] m_cachedCombatEffects;

	public float NextAvailableTime
	{
		get { return m_nextAvailableTime; }
	}

	/// <summary>
	/// The animator proxy.
	/// </summary>
    private AnimatorProxy Animator
	{
        get { return m_controller.Animator; }
	}

	/// <summary>
	/// Returns true if this action is cooling down.
	/// </summary>
	private bool IsCoolingDown
	{
		get
		{
			return m_nextAvailableTime > Time.time;
		}
	}

	/// <summary>
	/// Returns the cooldown with difficulty modifier
	/// </summary>
	private float Cooldown
	{
		get
		{
            return m_cooldown * (float)m_controller.CooldownMultiplier;
		}
	}

	protected override void Start()
	{
		base.Start();

		if (!string.IsNullOrEmpty(m_timerId))
		{
			// When m_resetInitialTimer is set, the timer starts at the current time; otherwise it
			// starts at float.MinValue.
			CombatManager.Instance.AddTimer(m_timerId, m_resetInitialTimer ? Time.time : float.MinValue);
		}

		m_controller = Actor.GetComponent<AIController>();
		m_navMeshAgent = Actor.GetComponent<UnityEngine.AI.NavMeshAgent>();
		m_targetable = Actor.GetComponent<Targetable>();
        m_destroyable = Actor.GetComponent<Destroyable>();

        var fistAttachNode = m_controller.Model.FindAttachNode(m_fistAttachNode);
        if (fistAttachNode != null)
        {
            // Every child is checked in turn, so the field ends up with the lookup from the last
            // child, and that lookup may be null.
            foreach (Transform child in fistAttachNode)
                m_fistProtectionAttachment = child.GetComponent<ProtectionAttachment>() as ProtectionAttachment;
        }
	}

	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}

        // A dead actor refuses the action before any counters, timers or subscriptions are
        // touched, so Complete has nothing to undo for that case.
        if (m_destroyable.IsDead)
        {
            return false;
        }

        m_postedStimulus = false;
		// For example, with m_cooldown 1.0 and a CooldownMultiplier of 1.5, a Begin at Time.time
		// 10 makes Check fail until 11.5.
		m_nextAvailableTime = Time.time + Cooldown;
		m_target = m_controller.Target;

		var actorTransform = ActorTransform;

		if (m_target != null)
		{
			var offset = m_target.transform.position - actorTransform.position;
			// The offset is flattened to the ground plane so the actor only turns about the
			// vertical axis.
			offset.y = 0.0f;

			var distance = offset.magnitude;
			offset.Normalize();

			actorTransform.rotation = Quaternion.LookRotation(offset);

			float movement = Mathf.Min(distance, m_distance);
		}

		var animatorProxy = this.Animator;
		if (animatorProxy != null)
		{
			var move = animatorProxy.Animator.GetComponent<AnimatorMove>();

			if (move != null)
			{
				move.OnMove += OnDeltaMove;

				// The agent is pinned to its current position and stopped so it does not fight the
				// root motion that OnDeltaMove applies.
				m_navMeshAgent.SetDestination(ActorTransform.position);
				m_navMeshAgent.isStopped = true;
			}

			animatorProxy.Trigger(m_animation);
			// When the animation state exits, OnAnimationExit calls Complete, which ends the
			// action.
			animatorProxy.SetStateExitedDelegate(m_animation, OnAnimationExit);
			animatorProxy.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());

			var animatorEvents = AnimatorEvents.Get(animatorProxy);
			animatorEvents.OnAnimationEvent += OnAnimationEvent;
		}

		if (!string.IsNullOrEmpty(m_counterId))
		{
			if (m_resetCounter)
			{
				CombatManager.Instance.ResetCounter(m_counterId);
			}
			else
			{
				CombatManager.Instance.AddCounter(m_counterId);
			}
		}

		if (!string.IsNullOrEmpty(m_timerId))
		{
			CombatManager.Instance.ResetTimer(m_timerId);
		}

		m_result = false;
        // These increments are paired with the decrements in Complete. While the attack runs,
        // IgnoreHits is therefore at least 1, and IsBlockable depends on that count.
        m_controller.IgnoreHits++;
        m_controller.GetComponent<Destroyable>().Invulnerable++;

		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}

		// Turning stops once the attack is countered, is looping, or has landed its hit.
		if (m_target != null && !m_countered && !m_isLooping && !m_hasHit)
		{ // rotate into the target (if not already in it)
			Transform actorTransform = ActorTransform;
			Vector3 offset = m_target.transform.position - actorTransform.position;
			offset.y = 0;
			offset.Normalize();
			if (offset.sqrMagnitude > 0.0f)
			{ // can only rotate to look if we have a non-zero vector
				Quaternion from = Quaternion.LookRotation(offset);
				Quaternion to = actorTransform.rotation;

				float angle = Quaternion.Angle(from, to);
				// The actor only tracks a target that stays within m_rotationAngle of its facing.
				// At 90 degrees per second and a 0.02 second frame, it turns at most 1.8 degrees
				// per step.
				if (angle < m_rotationAngle)
				{ // target actually close enough to the rotatable angle
					float delta = m_rotationRate * Time.deltaTime;
					if (delta != 0.0f)
					{ // can only slerp with a non-zero delta
						actorTransform.rotation = Quaternion.RotateTowards(to, from, delta);
					}
				}
			}
		}

		return true;
	}

	public override void Complete()
	{
		var animatorProxy = this.Animator;
		if (animatorProxy != null)
		{
			var move = animatorProxy.Animator.GetComponent<AnimatorMove>();

			if (move != null)
			{
				move.OnMove -= OnDeltaMove;
			}

			animatorProxy.SetStateExitedDelegate(m_animation, null);
			animatorProxy.ResetTrigger(m_animation);
			animatorProxy.SetGlobalSpeed(1.0f);

			var animatorEvents = AnimatorEvents.Get(animatorProxy);
			animatorEvents.OnAnimationEvent -= OnAnimationEvent;
		}

		// The parry window and the stimulus are closed and posted here in case no animation event
		// did so. Their own guards keep each from running twice.
		OnParryWindowClose();
        OnPostStimulus();

		m_isLooping = false;
		m_hasHit = false;
		m_countered = false;
		m_wasBlockable = false;
		m_isPaused = false;
        m_controller.IgnoreHits--;
        m_controller.GetComponent<Destroyable>().Invulnerable--;

		if (m_trail)
		{
			OnTrailStop();
		}

		// This stops any pause or unpause ramp that is still running when the action ends.
		base.StopAllCoroutines();
		base.CancelInvoke();
		base.Complete();
	}

	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}

	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Events from other animator states are ignored, so only this action's clip drives the
		// hit, parry and trail steps.
		if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
		{
			return;
		}

		switch (a_animationEvent.stringParameter)
		{
			case "hit":
				OnHit();
				break;

            case "post_stimulus":
                OnPostStimulus();
                break;

			case "parry_open":
				OnParryWindowOpen();
				break;

			case "trail_start":
				OnTrailStart();
				break;

			case "trail_stop":
				OnTrailStop();
				break;
		}
	}

    private void OnPostStimulus()
    {
        // Begin resets this flag, so each use posts at most one stimulus, either from the
        // animation event or from Complete.
        if (m_postedStimulus) return;
        m_postedStimulus = true;
        // The attacking actor itself is marked prone for m_knockdownDuration seconds, starting
        // now.
        m_controller.Prone = new Disabled { Time = Time.time, Duration = m_knockdownDuration };
		if (PostStimulii)
		{
            PostCustomStimulus();
		}
    }

	private void OnHit()
	{
		// The hit only applies once per use and only when a target was captured in Begin.
		if (!m_hasHit && m_target != null)
		{
            if (m_fistProtectionAttachment != null)
                m_fistProtectionAttachment.SetState(ProtectionAttachment.State.Broken);

			m_hasHit = true;

			CombatEffect.Apply(this, new CombatTarget(m_target), ActorTransform);
			m_result = true;

			// Landing the hit closes any open parry window right away.
			OnParryWindowClose();
		}
	}

	private void OnParryWindowOpen()
	{
		// The window opens at most once until OnParryWindowClose clears m_parryTime, and only when
		// the target is the player.
		if (m_parryTime != null)
		{
			return;
		}

		if (m_target != Player.Instance.PlayerController.Targetable)
		{
			return;
		}

		m_parryTime = Time.time;

		// Blockability is sampled once here. The stop-effect call and CanCounter then use this
		// same value, even if the live IsBlockable changes later.
		m_wasBlockable = CombatUtils.IsBlockable(this);

		CombatUtils.StartMeleeEffect(this.EffectSet, this.Model, m_wasBlockable);

		GameObject model_holder = Model.gameObject.transform.parent.gameObject;
		Fentera.Cameras.CameraTarget cameraTarget = model_holder.GetComponentInChildren<Fentera.Cameras.CameraTarget>();
		cameraTarget.Priority = 10.0f;

		// The "parry" attach node is raised by m_parryOffset. OnParryWindowClose lowers it by the
		// same amount, and because it checks m_parryTime first, the shift is undone only once.
		Model.FindAttachNode("parry").localPosition += new Vector3(0, m_parryOffset, 0);
	}

	private void OnParryWindowClose()
	{
		if (m_parryTime != null)
		{
			CombatUtils.StopMeleeEffect(this.EffectSet, this.Model, m_wasBlockable);

			m_parryTime = null;

			GameObject model_holder = Model.gameObject.transform.parent.gameObject;
			Fentera.Cameras.CameraTarget cameraTarget = model_holder.GetComponentInChildren<Fentera.Cameras.CameraTarget>();
			// Camera priority drops back from the 10 set when the window opened.
			cameraTarget.Priority = 1.0f;


			Model.FindAttachNode("parry").localPosition -= new Vector3(0, m_parryOffset, 0);
		}
	}

	private void OnTrailStart()
	{
		m_trail = true;

		this.EffectSet.Trigger(m_trailStart, this.Model);
	}

	private void OnTrailStop()
	{
		m_trail = false;

		this.EffectSet.Trigger(m_trailStop, this.Model);
	}

	private IEnumerator PlayPause()
	{
		var speed = this.Animator.GetGlobalSpeed();
		var time = Time.time;
		// The current speed is scaled down linearly over 0.1 seconds. For example, from speed 1,
		// at 0.05 seconds it is 0.5, and after the loop it is set to exactly 0.
		while(Time.time - time < 0.1f)
		{
			var t = (Time.time - time) / 0.1f;
			this.Animator.SetGlobalSpeed(speed * (1 - t));

			yield return null;
		}

		this.Animator.SetGlobalSpeed(0);
	}

	private IEnumerator PlayUnpause()
	{
		var time = Time.time;
		// The ramp rises from 0 to 1 over 0.1 seconds, whatever the speed was before the pause.
		while(Time.time - time < 0.1f)
		{
			var t = (Time.time - time) / 0.1f;
			this.Animator.SetGlobalSpeed(t);

			yield return null;
		}

		this.Animator.SetGlobalSpeed(1);
	}

	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		// Only the root-motion translation is applied. Rotation is handled by Begin and Process.
		ActorTransform.position += a_deltaPosition;
	}

	#region IActionParry

	public ICombatEffectContainer Container
	{
		get { return this; }
	}

	public float? ParryTime
	{
		get { return m_parryTime; }
	}

	public bool CanCounter
	{
		get { return m_wasBlockable; }
	}

	public bool CanBePaused
	{
		get { return m_canBePaused; }
	}

	public bool IsPushBack
	{
		get { return false; }
	}

	public void Counter(bool a_pause)
	{
		// Setting m_countered halts the tracking rotation in Process.
		m_countered = true;

		if (a_pause)
		{
			m_isPaused = true;

			// The coroutine is started by name so that CounterCancel can stop it with
			// StopCoroutine using the same name.
			StartCoroutine("PlayPause");
		}
	}

	public void CounterCancel()
	{
		// A cancel with no active pause does nothing.
		if(m_isPaused)
		{
			m_isPaused = false;

			StopCoroutine("PlayPause");

			StartCoroutine(PlayUnpause());
		}
	}

	public bool Result
	{
		get { return m_result; }
	}

	#endregion

	#region IActionCondition

	public int CheckCost
	{
		get { return 1; }
	}

	public virtual bool Check()
	{
		if (IsCoolingDown)
		{
			return false;
		}

		return true;
	}

	#endregion

	#region IActionTarget

	public Targetable Target
	{
		get { return m_target; }
	}

	public bool IsPolite
	{
		get { return true; }
	}

	#endregion

	#region IActionAICombat

	public Targetable Source
	{
		get { return m_targetable; }
	}

	public Model Model
	{
		get { return m_controller.Model; }
	}

	public EffectSet EffectSet
	{
		get { return m_controller.EffectSet; }
	}

	public CombatSourceInfo CombatSourceInfo
	{
		get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); }
	}

	#endregion

	#region ICombatEffectContainer

	CombatCategory ICombatEffectContainer.Category
	{
		get { return CombatCategory.LightMelee; }
	}

	CombatStage ICombatEffectContainer.Stage
	{
		get { return CombatStage.Start; }
	}

	public bool IsBlockable
	{
		// Blockable only when m_isBlockable is set and no other source has raised IgnoreHits above
		// this action's own single increment.
		get { return m_isBlockable && m_controller.IgnoreHits <= 1; }
	}

	public bool IsInterceptable
	{
		get { return m_isInterceptable; }
	}

	public bool IgnoreBlock
	{
		get { return false; }
	}

	public CombatEffect[] CombatEffects
	{
		get
		{
			// The effect list is built once from the children of m_effects, or of this object if
			// m_effects is null, and then reused for every later call.
			if (m_cachedCombatEffects == null)
			{
				m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>((m_effects != null) ? m_effects : this.transform).ToArray();
			}

			return m_cachedCombatEffects;
		}
	}

	#endregion
}
