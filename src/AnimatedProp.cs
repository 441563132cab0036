/*
 * Owns a Model, taken from this GameObject or created from a prefab, and an optional EffectSet,
 * fires Animator triggers, and turns "effect_" animation events into effect triggers. Effects
 * started by those events are tracked by tag, so every PlayAnimation call first fires a matching
 * stop effect for each one. AnimationMecanimHelper follows a single trigger through the animator's
 * AnimatorEvents: it forwards only events from the state with the trigger's name, and it reports
 * Completed once that state exits. State queries read layer 0 and use the destination state while
 * a transition is running.
 */
using UnityEngine;

public class AnimatedProp : MonoBehaviour, IModelOwner
{
	[SerializeField] Model m_modelPrefab;
	[SerializeField] Model m_model;
	[SerializeField] protected EffectSet m_effectSet;

	/// <summary>
	/// Tags of effects started by animation events and not yet stopped; StopStartedEffects drains
	/// it.
	/// </summary>
	BetterList<string> m_startedEffects = new BetterList<string>();

	// Wrapper helpers needed to keep animating until completed.
	public class AnimationMecanimHelper
	{
		private string m_anim = string.Empty;
		private bool m_completed = false;
		public bool Completed { get { return m_completed; } }

		AnimatorEvents.AnimationEventDelegate m_onAnimationEvent = null;
		AnimatorEvents.AnimatorStateMachineDelegate m_onStateMachineExitEvent = null;
		AnimatorEvents m_animatorEvents;

		public AnimationMecanimHelper(Animator a_animator, string a_anim,
									  AnimatorEvents.AnimationEventDelegate a_onAnimationEvent,
									  AnimatorEvents.AnimatorStateMachineDelegate a_onStateMachineExitEvent)
		{
			// The trigger name is also the state name that IsName checks, so the state must share
			// its trigger's name for events and completion to register.
			m_anim = a_anim;

			// Needs an AnimatorEvents component on the animator's GameObject.
			m_animatorEvents = a_animator.GetComponent<AnimatorEvents>();
			m_animatorEvents.OnStateExit += OnStateExit;
			m_animatorEvents.OnStateMachineExit += OnStateMachineExit;
			if (a_onAnimationEvent != null)
			{
				m_onAnimationEvent = a_onAnimationEvent;
				m_animatorEvents.OnAnimationEvent += OnAnimationEvent;
			}
			m_onStateMachineExitEvent = a_onStateMachineExitEvent;

			// Play animation.
			a_animator.SetTrigger(a_anim);
		}

		void OnAnimationEvent(AnimatorEvents a_this, AnimationEvent a_animationEvent)
		{
			// We need to check what animator state triggered this event, or we'll respond to events from previous animations.
			if (a_animationEvent.animatorStateInfo.IsName(m_anim))
			{
				m_onAnimationEvent(a_this, a_animationEvent);	
			}
		}

		/// <summary>
		/// Exits of other states are ignored; the matching exit sets Completed and unsubscribes the
		/// state-exit and event handlers.
		/// </summary>
		void OnStateExit(AnimatorStateInfo a_stateInfo)
		{
			if (a_stateInfo.IsName(m_anim))
			{
				m_completed = true;
				m_animatorEvents.OnStateExit -= OnStateExit;
				if (m_onAnimationEvent != null)
				{
					m_animatorEvents.OnAnimationEvent -= OnAnimationEvent;
				}
			}
		}

		/// <summary>
		/// Reacts to the first state-machine exit after construction, whatever its hash, then
		/// unsubscribes.
		/// </summary>
		void OnStateMachineExit(int a_stateMachinePathHash)
		{
			if (m_onStateMachineExitEvent != null)
			{
				m_onStateMachineExitEvent(a_stateMachinePathHash);
			}
			m_animatorEvents.OnStateMachineExit -= OnStateMachineExit;
		}
	}

	public EffectSet EffectSet
	{
		get { return m_effectSet; }
		protected set { m_effectSet = value; }
	}

	/// <summary>
	/// Initialized on first access when null, so Animator works even before Awake has run.
	/// </summary>
	public Model Model
	{
		get
		{
			if (m_model == null)
			{
				InitModel();
			}

			return m_model;
		}
	}

	public Animator Animator
	{
		get
		{
			return Model.Animator;
		}
	}

	protected virtual void Awake()
	{
		if (m_model == null)
		{
			InitModel();
		}
	}
    
    protected virtual void Start()
    {
       	InitEffectSet();

		// Subscribes to the animator's AnimatorEvents so effect events reach OnAnimationEvent;
		// this expects that component to exist.
		if (Animator != null)
		{
	       	AnimatorEvents animEvent = Animator.GetComponent<AnimatorEvents>();
    	   	animEvent.OnAnimationEvent += OnAnimationEvent;
		}
    }

	/// <summary>
	/// Builds a new Model from the prefab under this transform, then assigns and initializes the
	/// given effect set.
	/// </summary>
	public void Setup(Model a_modelPrefab, EffectSet a_effectSetPrefab)
	{
		m_model = Model.Create(a_modelPrefab, transform, this);
		SetEffectSet(a_effectSetPrefab);
	}

    void InitEffectSet()
    {
		if (m_effectSet != null)
		{
			m_effectSet.Init();
		}
	}

	/// <summary>
	/// Prefers a Model component on this object, falls back to the prefab, and leaves the field
	/// null if neither exists.
	/// </summary>
	void InitModel()
	{
		m_model = GetComponent<Model>();
		if (m_model == null && m_modelPrefab != null)
		{
			m_model = Model.Create(m_modelPrefab, transform, this);
		}
	}

	public void SetEffectSet(EffectSet a_effectSet)
	{
		m_effectSet = a_effectSet;
		InitEffectSet();
	}

	public void PlayAnimation(string a_anim)
	{
		StopStartedEffects();

		Animator animator = Animator;
		if (animator)
		{
			animator.SetTrigger(a_anim);
		}
	}

	/// <summary>
	/// Returns null when there is no animator, so callers must check before polling Completed.
	/// </summary>
	public AnimationMecanimHelper PlayAnimation(string a_anim, AnimatorEvents.AnimationEventDelegate a_onAnimationEvent = null)
	{
		return PlayAnimation(a_anim, a_onAnimationEvent, null);
	}

	public AnimationMecanimHelper PlayAnimation(string a_anim,
												AnimatorEvents.AnimationEventDelegate a_onAnimationEvent,
												AnimatorEvents.AnimatorStateMachineDelegate a_onStateMachineExit)
	{
		StopStartedEffects();

		Animator animator = Animator;
		if (animator)
		{
			return new AnimationMecanimHelper(animator, a_anim, a_onAnimationEvent, a_onStateMachineExit);
		}

		return null;
	}

	public bool IsInSubTag(string a_state)
	{
		Animator animator = Animator;
		if (!animator) return false;
		
		// During a transition the next state's info is used, so the tag check reflects the
		// destination state.
		AnimatorStateInfo current = animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0);
		return current.IsTag(a_state);
	}
	
	public string InState()
	{
		Animator animator = Animator;
		if (!animator) return null;
		
		AnimatorStateInfo current = animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0);
		return animator.Resolve(current.shortNameHash);
	}
	
	public string InStatePath()
	{
		Animator animator = Animator;
		if (!animator) return null;
		
		AnimatorStateInfo current = animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0);
		return animator.Resolve(current.fullPathHash);
	}

	/// <summary>
	/// Each tracked tag gets "&lt;tag&gt;_stop" triggered, e.g. "smoke" fires "smoke_stop"; the
	/// list is cleared even without an effect set.
	/// </summary>
	protected void StopStartedEffects()
	{
		for (int i = 0; i < m_startedEffects.size; ++i)
		{
			string eventName = m_startedEffects[i];
			if (m_effectSet != null)
			{
				m_effectSet.Trigger(eventName + "_stop", Model);
			}
		}
		m_startedEffects.Clear();
	}

	/// <summary>
	/// Looks up the event in EffectEventRegistry and triggers its name first; the type then decides
	/// tracking: Default starts when floatParameter is nonzero, Start always starts, Stop untracks
	/// the tag, and any other type throws.
	/// </summary>
	void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		string animEvt = a_animationEvent.stringParameter;

		// Only handle effect events.
		if (animEvt.StartsWith("effect_"))
		{
			EffectEventInfo info = EffectEventRegistry.Get(animEvt);
			if (m_effectSet != null)
			{
				m_effectSet.Trigger(info.Name, Model);

				// Handle effect event types.
				bool start = true;
				switch (info.Type)
				{
					case EffectEventType.Default:
						start = (a_animationEvent.floatParameter != 0.0f);
						break;
					case EffectEventType.Start:
						start = true;
						break;
					case EffectEventType.Stop:
						start = false;
						// Untracked here so StopStartedEffects does not fire a stop for it again.
						m_startedEffects.Remove(info.Tag);
						break;
					default:
						throw new System.NotSupportedException();
				}
		
				// Manage effect stack.
				if (start)
				{
					m_startedEffects.Add(info.Tag);
				}
			}
		}
	}

	/// <summary>
	/// Triggers an effect directly without tracking it, so no stop is fired for it later.
	/// </summary>
	public void TriggerEffect(string a_event)
	{
		if (m_effectSet != null)
		{
			m_effectSet.Trigger(a_event, Model);
		}
	}
}
