/*
 * Channels a snare: Begin starts the animation, starts the cooldown, resets the shared timer,
 * applies start effects, lowers nav avoidance priority and subscribes to the controller's OnHitBy.
 * While channeling, a qualifying hit makes this container's effects apply to the hit's source, and
 * on-hit effects apply to the actor. The action ends when the main animation exits, or, if a
 * loop-end animation is configured, after m_animationLoopDuration plus that animation's exit. At
 * that point it either posts a stimulus or calls Complete, which undoes the setup. Check keeps the
 * action out while its cooldown runs.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using System.Linq;

public class ActionMageSnareAI : Fentera.Action, IActionCondition, ICombatEffectContainer, IActionTransition
{
    [SerializeField] private string m_animation = "AbilitySnare";
    [SerializeField] private string m_animationLoopEnd = "AbilitySnareEnd";
    [SerializeField] private Transform m_effects = null;
    [SerializeField] private CombatEffectContainer m_startEffects = null;
    [SerializeField] private CombatEffectContainer m_onHitEffects = null;
    [SerializeField] private float m_cooldown = 0f;
    [SerializeField] private float m_animationLoopDuration = 0f;
    [SerializeField] private float m_activationDelay = 0f;
    [SerializeField] private string m_timerId = null;
    /// <summary>
    /// When set, the shared timer is seeded with the current time at Start. Otherwise it is seeded
    /// with float.MinValue.
    /// </summary>
    [SerializeField] private bool m_resetInitialTimer = false;

    private AIController m_controller;
    protected Targetable m_targetable;
    private Targetable m_target;
    private float? m_parryTime = null;
    private float m_nextAvailableTime = 0f;
    private float m_animationLoopEndTime = 0f;
    private NavMeshAgent m_navMeshAgent;
    private int m_lastAvoidancePriority;
    /// <summary>
    /// Set by the "stop_channeling" animation event. From then on, hits are no longer answered and
    /// CanTransition reports true.
    /// </summary>
    private bool m_stoppedChanneling;

    public float NextAvailableTime { get { return m_nextAvailableTime; } }

    private AnimatorProxy Animator
    {
        get
        {
            return m_controller.Animator;
        }
    }

    private bool IsCoolingDown
    {
        get
        {
            return m_nextAvailableTime > Time.time;
        }
    }

    /// <summary>
    /// Scaled by the controller, so a 10-second cooldown with a multiplier of 0.5 lasts 5 seconds.
    /// </summary>
    private float Cooldown
    {
        get
        {
            return m_cooldown * m_controller.CooldownMultiplier;
        }
    }

    protected override void Start()
    {
        base.Start();

        if (!String.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.AddTimer(m_timerId, m_resetInitialTimer ? Time.time : float.MinValue);
        }

        m_controller = Actor.GetComponent<AIController>();
        m_targetable = Actor.GetComponent<Targetable>();
        m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        

        m_stoppedChanneling = false;
        // The cooldown is counted from when the action begins, not from when it ends.
        m_nextAvailableTime = Time.time + Cooldown;
        // float.MaxValue means no loop end is scheduled yet. OnAnimationExit sets the real time.
        m_animationLoopEndTime = float.MaxValue;
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.Trigger(m_animation);
            animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
            if (!String.IsNullOrEmpty(m_animationLoopEnd))
            {
                // Registered only when a loop-end animation name is configured, matching the check
                // in Complete.
                animator.SetStateExitedDelegate(m_animationLoopEnd, OnAnimationLoopEndExit);
            }
            AnimatorEvents.Get(animator).OnAnimationEvent += OnAnimationEvent;

            AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
            if (animatorMove != null)
            {
                animatorMove.OnMove += OnDeltaMove;
            }
        }

        if (!String.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.ResetTimer(m_timerId);
        }

        if (m_startEffects != null)
        {
            m_startEffects.Apply(new CombatTarget(m_targetable), m_controller.transform);
        }

        OnParryWindowOpen();

        m_lastAvoidancePriority = m_navMeshAgent.avoidancePriority;
        // The original priority is saved so that Complete can restore it.
        m_navMeshAgent.avoidancePriority = 1;

        m_controller.OnHitBy += OnHitBy;

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        // Fires once: the end time is pushed back to float.MaxValue before the loop-end trigger is
        // sent.
        if (Time.time >= m_animationLoopEndTime)
        {
            m_animationLoopEndTime = float.MaxValue;
            AnimationLoopEnd();
        }

        return true;
    }

    public override void Complete()
    {
        m_navMeshAgent.avoidancePriority = m_lastAvoidancePriority;

        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.SetStateExitedDelegate(m_animation, null);
            if (!String.IsNullOrEmpty(m_animationLoopEnd))
            {
                animator.SetStateExitedDelegate(m_animationLoopEnd, null);
                animator.ResetTrigger(m_animationLoopEnd);
            }
            animator.ResetTrigger(m_animation);
            AnimatorEvents.Get(animator).OnAnimationEvent -= OnAnimationEvent;

            AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
            if (animatorMove != null)
            {
                animatorMove.OnMove -= OnDeltaMove;
            }
        }

        OnParryWindowClose();
        m_parryTime = null;
        StopAllCoroutines();

        m_controller.OnHitBy -= OnHitBy;

        base.Complete();
    }

    public virtual int CheckCost
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// The action is available only once the time set in Begin has passed.
    /// </summary>
    public virtual bool Check()
    {
        if (IsCoolingDown)
        {
            return false;
        }

        return true;
    }

    private void AnimationLoopEnd()
    {
        Animator.Trigger(m_animationLoopEnd);
    }

    /// <summary>
    /// With no loop-end animation, the action finishes when the main animation exits. Otherwise it
    /// schedules the loop-end trigger m_animationLoopDuration seconds later, and Process sends it.
    /// </summary>
    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        if (String.IsNullOrEmpty(m_animationLoopEnd))
        {
            // When PostStimulii is set, a custom stimulus is posted instead of calling Complete
            // directly.
            if (this.PostStimulii)
            {
                this.PostCustomStimulus();
            }
            else
            {
                Complete();
            }
        }
        else
        {
            m_animationLoopEndTime = Time.time + m_animationLoopDuration;
        }
    }

    private void OnAnimationLoopEndExit(AnimatorStateInfo? a_stateInfo)
    {
        if (this.PostStimulii)
        {
            this.PostCustomStimulus();
        }
        else
        {
            Complete();
        }
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Only events from this action's two animation states are acted on.
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent) &&
            !a_animatorEvents.IsEventFromState(m_animationLoopEnd, a_animationEvent))
        {
            return;
        }

        switch (a_animationEvent.stringParameter)
        {
            case "parry":
                OnParryWindowOpen();
                break;

            case "stop_channeling":
                OnStopChanneling();
                break;
        }
    }

    private void OnParryWindowOpen()
    {
    }
    
    private void OnParryWindowClose()
    {
        // The melee effect is stopped only when m_parryTime has a value.
        if (m_parryTime.HasValue)
        {
            CombatUtils.StopMeleeEffect(EffectSet, Model, false /*a_applyToWeapon*/);
        }
    }

    private void OnStopChanneling()
    {
        m_stoppedChanneling = true;
        OnParryWindowClose();
    }

    private void OnHitBy(Hit a_hit)
    {
        if (!CombatUtils.CanAffectProtection(a_hit.Effect.Container as CombatEffect))
        {
            return;
        }

        // Hits are ignored after channeling has stopped, and during the first m_activationDelay
        // seconds after Begin. For example, with a delay of 0.5, a hit 0.3 s after Begin is
        // ignored.
        if (m_stoppedChanneling || m_activationDelay > Time.time - LastBeginTime)
        {
            return;
        }

        // This container's own CombatEffects go to the actor that caused the hit. The separate
        // on-hit effects then go to the snaring actor itself.
        CombatEffect.Apply(this, new CombatTarget(a_hit.Effect.Source), ActorTransform);

        if (m_onHitEffects != null)
        {
            m_onHitEffects.Apply(new CombatTarget(m_targetable), m_controller.transform);
        }
    }

    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        Transform t = ActorTransform;
        t.SetPositionAndRotation(t.position + a_deltaPosition, t.rotation * a_deltaRotation);
    }

    #region IActionTransition

        /// <summary>
        /// The action allows a transition only after the "stop_channeling" event has been received.
        /// </summary>
        public bool CanTransition
        {
            get
            {
                return m_stoppedChanneling;
            }
        }

        /// <summary>
        /// Always reports that the point of no return has been reached.
        /// </summary>
        public bool HasReachedPointOfNoReturn
        {
            get
            {
                return true;
            }
        }

    #endregion // IActionTransition

    #region ICombatEffectContainer Proxy

        public Targetable Source
        {
            get
            {
                return m_targetable;
            }
        }

        public Model Model
        {
            get
            {
                return m_controller.Model;
            }
        }

        public EffectSet EffectSet
        {
            get
            {
                return m_controller.EffectSet;
            }
        }

        public CombatSourceInfo CombatSourceInfo
        {
            get
            {
                return null;
            }
        }

        CombatCategory ICombatEffectContainer.Category
        {
            get
            {
                return CombatCategory.Ability;
            }
        }

        CombatStage ICombatEffectContainer.Stage
        {
            get
            {
                return CombatStage.None;
            }
        }

        public bool IsBlockable
        {
            get
            {
                return false;
            }
        }

        public bool IsInterceptable
        {
            get
            {
                return false;
            }
        }

        public bool IgnoreBlock
        {
            get
            {
                return false;
            }
        }

        private CombatEffect[] m_cachedCombatEffects = null;
        /// <summary>
        /// Built on first use from the CombatEffect children of m_effects, or of this transform if
        /// m_effects is not set. After that it is cached.
        /// </summary>
        public CombatEffect[] CombatEffects
        {
            get
            {
                if (m_cachedCombatEffects == null)
                {
                    m_cachedCombatEffects = (m_effects != null ? m_effects : transform).GetChildren<CombatEffect>().ToArray();
                }

                return m_cachedCombatEffects;
            }
        }

    #endregion // ICombatEffectContainer Proxy
}
