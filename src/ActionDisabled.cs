/*
 * Runs a disabled state on an actor for as long as a configured condition holds. Begin plays a
 * start animation, hooks root motion, optionally turns off the NavMeshAgent, shifts its avoidance
 * priority by a subclass amount, fires a start effect and applies the combat effects found under a
 * transform. Process watches the condition and, once it fails, triggers the stop animation and
 * waits for that state to exit, which calls Complete. Complete undoes each Begin step, including
 * reverting the combat effects with the mask Apply returned. Subclasses tune the behaviour by
 * overriding the virtual properties and hooks.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Linq;
using Fentera;

public abstract class ActionDisabled : Action, IActionTransition, ICombatEffectContainer
{
	[SerializeField] private CombatSource m_combatSource;
	[SerializeField] private ConditionAND m_disabledCondition = null;
	[SerializeField] private string m_startAnimation = null;
	[SerializeField] private string m_stopAnimation = null;
	/// <summary>
	/// Parent whose CombatEffect children are collected; when unset, this component's own transform
	/// is searched instead.
	/// </summary>
	[SerializeField] private Transform m_combatEffects = null;

	/// <summary>
	/// Mask returned by CombatEffect.Apply in Begin and handed back to Revert in Complete, so both
	/// act on the same effects.
	/// </summary>
	private int m_effectMask = 0;
	/// <summary>
	/// Set once the stop animation is triggered; it makes CanTransition true and is cleared near
	/// the end of Complete.
	/// </summary>
	private bool m_isCompleting = false;
	private Controller m_controller = null;
	private NavMeshAgent m_navMeshAgent = null;
	private CombatEffect[] m_cachedCombatEffects = null;

	public bool IsCompleting { get { return m_isCompleting; } }

	protected virtual string StartEffect { get { return null; } }
	protected virtual string StopEffect { get { return null; } }
	protected virtual bool DisableNavMesh { get { return false; } }
	protected virtual int NavAvoidancePriority { get { return 0; } }
	protected virtual bool ApplyRootMotion { get { return true; } }

	protected Controller Controller { get { return m_controller; } }
	protected AnimatorProxy Animator { get { return Controller.Animator; } }
	protected NavMeshAgent NavMeshAgent { get { return m_navMeshAgent; } }
	protected Targetable Targetable { get { return Actor.GetComponent<Targetable>(); } }
	protected string StartAnimation { get { return m_startAnimation; } }
	protected string StopAnimation { get { return m_stopAnimation; } }

	protected override void Start()
	{
		base.Start();
		m_controller = Actor.GetComponent<Controller>();
		m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
	}

	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}

		var animator = Animator;
		if (animator != null)
		{
			if (!string.IsNullOrEmpty(m_startAnimation))
			{
				animator.Trigger(m_startAnimation);
			}

			if (animator.Animator != null)
			{
				var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
				if (animatorMove != null)
				{
					animatorMove.OnMove += OnDeltaMove;
				}
			}
		}

        SetNavMeshProperties(false);
		// Subtracted here and added back in Complete, so one Begin and one Complete leave the
		// priority where it started; an override of 5 moves 50 to 45 while the action runs.
		NavMeshAgent.avoidancePriority -= NavAvoidancePriority;

		var startEffect = StartEffect;
		if (!string.IsNullOrEmpty(startEffect))
		{
			Controller.EffectSet.Trigger(startEffect, Controller.Model);
		}

		// The actor's own Targetable is both the target of these effects and, through Source,
		// their origin.
		m_effectMask = CombatEffect.Apply(this, new CombatTarget(Controller.Targetable), ActorTransform);

		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}

		// Completion starts only once; later frames where the condition still fails do not
		// retrigger it, and Complete runs from the stop state's exit delegate rather than from
		// here.
		if (!m_isCompleting && !CheckDisabledConditions())
		{
			m_isCompleting = true;
			Animator.Trigger(m_stopAnimation);
			Animator.SetStateExitedDelegate(m_stopAnimation, OnAnimationExit);
			OnCompleting();
		}

		// If the animator is still in the start state when the stop trigger fires, the trigger is
		// sent again each frame until layer 0 leaves that state.
		if(m_isCompleting && !Animator.Animator.IsInTransition(0))
		{
			if (Animator.Animator.GetCurrentAnimatorStateInfo(0).IsName(m_startAnimation))
			{
				Animator.Trigger(m_stopAnimation);
			}
		}

		return true;
	}

	public override void Complete()
	{
		var animator = Animator;
		if (animator != null)
		{
			if (!string.IsNullOrEmpty(m_startAnimation))
			{
				animator.ResetTrigger(m_startAnimation);
			}

			if (animator.Animator != null)
			{
				var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
				if (animatorMove != null)
				{
					animatorMove.OnMove -= OnDeltaMove;
				}
			}
		}

		// The stop delegate and trigger exist only if Process began completion, so only then are
		// they cleared.
		if (m_isCompleting)
		{
			animator.SetStateExitedDelegate(m_stopAnimation, null);
			animator.ResetTrigger(m_stopAnimation);
		}

        SetNavMeshProperties(true);
		NavMeshAgent.avoidancePriority += NavAvoidancePriority;

		var stopEffect = StopEffect;
		if (!string.IsNullOrEmpty(stopEffect))
		{
			Controller.EffectSet.Trigger(stopEffect, Controller.Model);
		}

		CombatEffect.Revert(this, new CombatTarget(Controller.Targetable), m_effectMask);

		m_isCompleting = false;
		base.Complete();
	}

	private void SetNavMeshProperties(bool enabled)
    {
        if (DisableNavMesh)
        {
            var navMeshAgent = NavMeshAgent;
            if (navMeshAgent != null)
            {
                navMeshAgent.enabled = enabled;
            }
        }
    }

	/// <summary>
	/// A missing condition counts as always met, so without one the action never ends itself
	/// through Process.
	/// </summary>
	protected virtual bool CheckDisabledConditions()
	{
		return m_disabledCondition == null || m_disabledCondition.Check();
	}

	/// <summary>
	/// Re-enables the NavMeshAgent as soon as completion starts rather than when the stop animation
	/// ends; Complete enables it again, which changes nothing.
	/// </summary>
	protected virtual void OnCompleting()
	{
        SetNavMeshProperties(true);
	}

	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}

	/// <summary>
	/// Root motion deltas are added straight to the actor transform, but only when the subclass
	/// keeps ApplyRootMotion true.
	/// </summary>
	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		if (ApplyRootMotion)
		{
			var transform = ActorTransform;
			transform.SetPositionAndRotation(transform.position + a_deltaPosition, transform.rotation * a_deltaRotation);
		}
	}

	/// <summary>
	/// Another action may take over only after the stop animation has been triggered.
	/// </summary>
	public bool CanTransition { get { return m_isCompleting; } }
	public bool HasReachedPointOfNoReturn { get { return true; } }

	public Targetable Source { get { return Actor.GetComponent<Targetable>(); } }
	public Model Model { get { return m_controller.Model; } }
	public EffectSet EffectSet { get { return m_controller.EffectSet; } }
	public CombatSourceInfo CombatSourceInfo { get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); } }
	CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.Ability; } }
	public CombatStage Stage { get { return CombatStage.Start; } }
	public bool IsBlockable { get { return false; } }
	public bool IsInterceptable { get { return false; } }
	public bool IgnoreBlock { get { return true; } }

	public CombatEffect[] CombatEffects
	{
		get
		{
			if (m_cachedCombatEffects == null)
			{
				// Built on first access and kept, so CombatEffect children added later are never
				// seen.
				m_cachedCombatEffects = (m_combatEffects != null ? m_combatEffects : transform).GetChildren<CombatEffect>().ToArray();
			}

			return m_cachedCombatEffects;
		}
	}
}
