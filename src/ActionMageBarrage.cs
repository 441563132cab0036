/*
 * Runs a multi-cast barrage as a small state machine: Begin enters WarmUp, Process triggers the
 * warm-up end animation after m_warmUpDuration, and animator state-exit callbacks then alternate
 * Casting and Aiming until m_casts casts have started, after which Complete undoes everything.
 * Begin sets up animator callbacks, root-motion forwarding, indicator counters, nav avoidance and
 * self effects, and Complete reverses each of them. A CombatManager timer is reset on Begin and on
 * every Process, and a counter is raised on Begin and lowered on Complete. Animation events drive
 * hits, the point of no return and a parry window. The CombatEffects property serves either the
 * self or the hit effect set, chosen by a field that ApplyEffect and RevertEffect set around each
 * call.
 */
using Fentera.Cameras;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class ActionMageBarrage : Fentera.Action, IActionTargetScore, ICombatEffectContainer
{
    [SerializeField] private string m_warmUpAnimation = null;
    [SerializeField] private string m_warmUpLoopAnimation = null;
    [SerializeField] private string m_warmUpEndAnimation = null;
    [SerializeField] private string m_castingAnimation = null;
    [SerializeField] private string m_aimingAnimation = null;
    [SerializeField] private float m_warmUpDuration = 4f;
    [SerializeField] private float m_aimingDuration = 0.25f;
    /// <summary>
    /// Compared against the integer m_castsPerformed. With the default 3, the exit of the third
    /// Casting state completes the action.
    /// </summary>
    [SerializeField] private float m_casts = 3f;
    [SerializeField] private string m_timerId = "mage_barrage";
    [SerializeField] private string m_counterId = "mage_barrage_count";
    [SerializeField] private float m_maxTimer = 20f;
    [SerializeField] private Transform m_hitEffects = null;
    [SerializeField] private Transform m_selfEffects = null;
    [SerializeField] protected CombatSource m_combatSource;
    [SerializeField] private string m_overheadIndicatorEffectEvent = "mage_barrage_overhead_indicator";
    [SerializeField] private string m_offscreenIndicatorEffectEvent = "mage_barrage_offscreen_indicator";
    [SerializeField] private float m_parryOffset = 0f;
    private const string EFFECT_START_SUFFIX = "_start";
    private const string EFFECT_STOP_SUFFIX = "_stop";
    private const int COUNTER_DELTA = 1;
    /// <summary>
    /// Holds the time the parry window opened, or null while it is closed. OnParryWindowOpen and
    /// OnParryWindowClose use it as a guard so that each change to the camera and the parry node is
    /// applied and undone exactly once.
    /// </summary>
    private float? m_parryTime = null;

    private static int AttackSpeedId = UnityEngine.Animator.StringToHash("AttackSpeed");

    /// <summary>
    /// COUNT is not a real phase. It is the idle value before Begin and after Complete, and
    /// OnStateEnter and OnStateExit do nothing for it.
    /// </summary>
    private enum State
    {
        WarmUp = 0,
        Aiming,
        Casting,
        COUNT
    }

    private enum Effect
    {
        Self = 0,
        Hit
    }

    private AnimatorProxy Animator
    {
        get
        {
            return m_aiController.Animator;
        }
    }

    /// <summary>
    /// Runs the exit hook of the old state and then the enter hook of the new one, but only when
    /// the value actually changes. Assigning the current state again does nothing.
    /// </summary>
    private State CurrentState
    {
        get
        {
            return m_currState;
        }
        set
        {
            if (value != m_currState)
            {
                OnStateExit(m_currState);
                m_currState = value;
                OnStateEnter(m_currState);
            }
        }
    }

    /// <summary>
    /// Mirrors a local flag into the controller's shared IgnoreHits counter. The change guard means
    /// this action adds at most one increment and removes it once, however often true or false is
    /// assigned.
    /// </summary>
    private bool IgnoreHits
    {
        get
        {
            return m_ignoreHits;
        }
        set
        {
            if (m_ignoreHits != value)
            {
                m_ignoreHits = value;

                if (m_ignoreHits)
                {
                    m_aiController.IgnoreHits++;
                }
                else
                {
                    m_aiController.IgnoreHits--;
                }
            }
        }
    }

    /// <summary>
    /// Hides the controller's default indicators while the value is negative. Begin takes it from 0
    /// to -1, which calls SetIndicatorsVisible(false), and resetting it to 0 shows them again.
    /// </summary>
    private int DefaultIndicatorsVisible
    {
        get
        {
            return m_defaultIndicatorsVisible;
        }
        set
        {
            if (m_defaultIndicatorsVisible != value)
            {
                m_defaultIndicatorsVisible = value;
                m_aiController.SetIndicatorsVisible(m_defaultIndicatorsVisible >= 0);
            }
        }
    }

    /// <summary>
    /// A negative value means stopped. Begin moves it from -1 to 0, which fires the event with
    /// "_start". Setting it to -1 fires the same event with "_stop". Assigning the value it already
    /// has fires nothing.
    /// </summary>
    private int OffscreenIndicatorsVisible
    {
        get
        {
            return m_offscreenIndicatorVisible;
        }
        set
        {
            if (m_offscreenIndicatorVisible != value)
            {
                m_offscreenIndicatorVisible = value;
                string effectToTrigger = m_offscreenIndicatorEffectEvent + (m_offscreenIndicatorVisible < 0 ? EFFECT_STOP_SUFFIX : EFFECT_START_SUFFIX);
                EffectSet.Trigger(effectToTrigger, Model);
            }
        }
    }

    /// <summary>
    /// Same scheme as OffscreenIndicatorsVisible, using the overhead event name.
    /// </summary>
    private int OverheadIndicatorsVisible
    {
        get
        {
            return m_overheadIndicatorVisible;
        }
        set
        {
            if (m_overheadIndicatorVisible != value)
            {
                m_overheadIndicatorVisible = value;
                string effectToTrigger = m_overheadIndicatorEffectEvent + (m_overheadIndicatorVisible < 0 ? EFFECT_STOP_SUFFIX : EFFECT_START_SUFFIX);
                EffectSet.Trigger(effectToTrigger, Model);
            }
        }
    }

    /// <summary>
    /// Caches the actor's components and remembers the agent's avoidance priority so that Complete
    /// can restore it.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_aiController = Actor.GetComponent<AIController>();
        m_targetable = Actor.GetComponent<Targetable>();
        m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
        m_defaultAvoidancePriority = m_navMeshAgent.avoidancePriority;

        if (!String.IsNullOrEmpty(m_timerId))
        {
            // Seeds the shared timer at a random point up to m_maxTimer seconds ahead. With the
            // default of 20, the seed falls anywhere between now and now + 20.
            CombatManager.Instance.AddTimer(m_timerId, Time.time + UnityEngine.Random.Range(0f, m_maxTimer));
        }
    }

    private void OnStateEnter(State i_state)
    {
        // Process measures the warm-up and aiming durations from this timestamp.
        m_stateEnterTime = Time.time;

        switch (i_state)
        {
            case State.WarmUp:
                Animator.Trigger(m_warmUpAnimation);
                break;
            case State.Aiming:
                Animator.Trigger(m_aimingAnimation);
                break;
            case State.Casting:
                // The count rises when a cast starts, not when it ends, so the exit callbacks
                // compare the casts already begun against m_casts.
                m_castsPerformed++;
                Animator.Trigger(m_castingAnimation);
                break;
        }
    }

    private void OnStateExit(State i_state)
    {
        switch (i_state)
        {
            case State.WarmUp:
                // Clears the flag so that a later warm-up can trigger its end animation again.
                m_warmUpEndTriggered = false;
                Animator.ResetTrigger(m_warmUpAnimation);
                Animator.ResetTrigger(m_warmUpEndAnimation);
                break;
            case State.Aiming:
                Animator.ResetTrigger(m_aimingAnimation);
                break;
            case State.Casting:
                Animator.ResetTrigger(m_castingAnimation);
                break;
        }
    }

    /// <summary>
    /// CombatEffects picks its array from m_appliedEffect, so the field is set for the duration of
    /// the Apply call. It is then put back to Hit, which is the set used whenever no call is
    /// running. The returned mask records what was applied, so it can be reverted later.
    /// </summary>
    private int ApplyEffect(Effect a_effectType, CombatTarget a_combatTarget)
    {
        m_appliedEffect = a_effectType;
        int mask = CombatEffect.Apply(this, a_combatTarget, ActorTransform);
        m_appliedEffect = Effect.Hit;
        return mask;
    }

    private void RevertEffect(Effect a_effectType, CombatTarget a_combatTarget, int a_effectMask)
    {
        m_appliedEffect = a_effectType;
        CombatEffect.Revert(this, a_combatTarget, a_effectMask);
        m_appliedEffect = Effect.Hit;
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // The target is captured once here, and every hit in this barrage goes to this same
        // target.
        m_target = m_aiController.Target;
        CombatManager.Instance.ResetTimer(m_timerId);
        CombatManager.Instance.AddCounter(m_counterId, COUNTER_DELTA);

        var animator = Animator;
        // These state-exit callbacks are what advance the state machine. Complete clears them
        // again.
        animator.SetStateExitedDelegate(m_warmUpEndAnimation, OnAnimationwarmUpEndExit);
        animator.SetStateExitedDelegate(m_castingAnimation, OnAnimationCastingExit);
        animator.SetFloat(AttackSpeedId, m_aiController.CalculateAttackSpeed());

        var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
        if (animatorMove != null)
        {
            animatorMove.OnMove += OnDeltaMove;
        }

        AnimatorEvents.Get(animator).OnAnimationEvent += OnAnimationEvent;
        m_castsPerformed = 0;
        // In a NavMeshAgent, 0 is the most important avoidance priority, so other agents steer
        // around this actor while it casts.
        m_navMeshAgent.avoidancePriority = 0;
        // The increments move both indicator counters from -1 to 0, and the default indicators
        // from 0 to -1, which starts the barrage indicators and hides the default ones.
        OverheadIndicatorsVisible += 1;
        OffscreenIndicatorsVisible += 1;
        DefaultIndicatorsVisible -= 1;
        // The mask is kept so that Complete can revert exactly these self effects.
        m_selfEffectMask = ApplyEffect(Effect.Self, new CombatTarget(m_targetable));
        CurrentState = State.WarmUp;
        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        // The shared timer is held at its reset value for as long as the action runs.
        CombatManager.Instance.ResetTimer(m_timerId);

        switch (CurrentState)
        {
            case State.WarmUp:
                {
                    // The flag limits the end trigger to one firing. The move out of WarmUp
                    // happens later, when the warm-up end animation state exits.
                    if (!m_warmUpEndTriggered && Time.time > m_stateEnterTime + m_warmUpDuration)
                    {
                        m_warmUpEndTriggered = true;
                        Animator.Trigger(m_warmUpEndAnimation);
                    }
                    break;
                }
            case State.Aiming:
                {
                    // With the default aiming duration of 0.25, casting starts on the first
                    // Process after a quarter second in Aiming.
                    if (Time.time > m_stateEnterTime + m_aimingDuration)
                    {
                        CurrentState = State.Casting;
                    }
                    break;
                }
        }

        // Refreshed every frame so that changes to the controller's attack speed take effect
        // mid-barrage.
        Animator.SetFloat(AttackSpeedId, m_aiController.CalculateAttackSpeed());
        return true;
    }

    public override void Complete()
    {
        AnimatorProxy animator = Animator;
        animator.SetStateExitedDelegate(m_warmUpEndAnimation, null);
        animator.SetStateExitedDelegate(m_castingAnimation, null);

        animator.ResetTrigger(m_warmUpAnimation);
        animator.ResetTrigger(m_castingAnimation);

        if (animator != null && animator.Animator != null)
        {
            AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
            if (animatorMove != null)
            {
                animatorMove.OnMove -= OnDeltaMove;
            }
        }

        AnimatorEvents.Get(animator).OnAnimationEvent -= OnAnimationEvent;

        // Closes a parry window that may still be open, which undoes its camera priority and
        // parry-node offset.
        OnParryWindowClose();

        m_navMeshAgent.avoidancePriority = m_defaultAvoidancePriority;
        IgnoreHits = false;
        // These values match those set at the point of no return. If that already ran, the setters
        // see no change and fire no second stop event.
        OverheadIndicatorsVisible = -1;
        OffscreenIndicatorsVisible = -1;
        DefaultIndicatorsVisible = 0;
        RevertEffect(Effect.Self, new CombatTarget(m_targetable), m_selfEffectMask);
        m_selfEffectMask = 0;
        // Moving to COUNT runs the exit hook of the current state, which resets that state's
        // animator triggers.
        CurrentState = State.COUNT;
        CombatManager.Instance.AddCounter(m_counterId, -COUNTER_DELTA);
        base.Complete();
    }

    /// <summary>
    /// Applies the animation's root motion delta to the actor transform, both position and
    /// rotation.
    /// </summary>
    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        Transform t = ActorTransform;
        t.SetPositionAndRotation(t.position + a_deltaPosition, t.rotation * a_deltaRotation);
    }

    /// <summary>
    /// Sends the first cast after warm-up. If m_casts is 0 or less, the action completes without
    /// casting.
    /// </summary>
    private void OnAnimationwarmUpEndExit(AnimatorStateInfo? a_stateInfo)
    {
        if (m_castsPerformed < m_casts)
        {
            CurrentState = State.Casting;
        }
        else
        {
            Complete();
        }
    }

    /// <summary>
    /// If casts remain, the action goes to Aiming, and Process moves it on to Casting after
    /// m_aimingDuration. Otherwise the barrage ends.
    /// </summary>
    private void OnAnimationCastingExit(AnimatorStateInfo? a_stateInfo)
    {
        if (m_castsPerformed < m_casts)
        {
            CurrentState = State.Aiming;
        }
        else
        {
            Complete();
        }
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Events are ignored unless they come from one of this action's own animator states, so
        // events from unrelated states cannot trigger hits or parry changes.
        if (!a_animatorEvents.IsEventFromState(m_warmUpAnimation, a_animationEvent) &&
            !a_animatorEvents.IsEventFromState(m_warmUpLoopAnimation, a_animationEvent) &&
            !a_animatorEvents.IsEventFromState(m_warmUpEndAnimation, a_animationEvent) &&
            !a_animatorEvents.IsEventFromState(m_aimingAnimation, a_animationEvent) &&
            !a_animatorEvents.IsEventFromState(m_castingAnimation, a_animationEvent))
        {
            return;
        }

        switch (a_animationEvent.stringParameter)
        {
            case "hit":
                OnHit();
                break;

            case "ponr":
                OnPointOfNoReturn();
                break;

            case "parry_open":
                OnParryWindowOpen();
                break;

            case "parry_close":
                OnParryWindowClose();
                break;
        }
    }

    /// <summary>
    /// A hit also ends any open parry window.
    /// </summary>
    private void OnHit()
    {
        if (m_target != null)
        {
            ApplyEffect(Effect.Hit, new CombatTarget(m_target));
        }
        OnParryWindowClose();
    }

    /// <summary>
    /// Acts only during the last cast. It makes the actor ignore hits and stops the barrage
    /// indicators before the final animation finishes.
    /// </summary>
    private void OnPointOfNoReturn()
    {
        if (m_castsPerformed >= m_casts)
        {
            IgnoreHits = true;
            OverheadIndicatorsVisible = -1;
            OffscreenIndicatorsVisible = -1;
            DefaultIndicatorsVisible = 0;
        }
    }

    /// <summary>
    /// A second open while the window is already open is ignored.
    /// </summary>
    private void OnParryWindowOpen()
    {
        if (m_parryTime.HasValue)
        {
            return;
        }

        m_parryTime = Time.time;

        CombatUtils.StartMeleeEffect(EffectSet, Model, false /*a_applyToWeapon*/);

        var modelGO = Model.gameObject;
        var camParent = modelGO.transform.parent;
        var cameraGO = camParent.gameObject;
        // The CameraTarget is searched for under the model's parent object. Its priority goes to
        // 20 while the window is open, and the close resets it to 1.
        var cameraTarget = cameraGO.GetComponentInChildren<CameraTarget>();
        cameraTarget.Priority = 20f;

        var parryNode = Model.FindAttachNode("parry");
        // Raises the "parry" attach node by m_parryOffset, and the close lowers it by the same
        // amount.
        parryNode.localPosition += new Vector3(0, m_parryOffset, 0);
    }

    private void OnParryWindowClose()
    {
        if (m_parryTime.HasValue)
        {
            m_parryTime = null;

            CombatUtils.StopMeleeEffect(EffectSet, Model, false /*a_applyToWeapon*/);

            var modelGO = Model.gameObject;
            var camParent = modelGO.transform.parent;
            var cameraGO = camParent.gameObject;
            var cameraTarget = cameraGO.GetComponentInChildren<CameraTarget>();
            cameraTarget.Priority = 1f;

            var parryNode = Model.FindAttachNode("parry");
            parryNode.localPosition -= new Vector3(0, m_parryOffset, 0);
        }
    }

    [SerializeField] private float m_targetScoreOffset = -2f;
    /// <summary>
    /// While the parry window is open this returns m_targetScoreOffset (-2 by default), and 0
    /// otherwise. The attack mode is not used.
    /// </summary>
    public float GetTargetScoreOffset(ActionMelee.Mode a_attackMode)
    {
        return m_parryTime.HasValue ? m_targetScoreOffset : 0f;
    }

    public Targetable Source
    {
        get
        {
            // Looked up with GetComponent on every access rather than read from the cached
            // m_targetable.
            return Actor.GetComponent<Targetable>();
        }
    }

    public Model Model
    {
        get
        {
            return m_aiController.Model;
        }
    }

    public EffectSet EffectSet
    {
        get
        {
            return m_aiController.EffectSet;
        }
    }

    public CombatSourceInfo CombatSourceInfo
    {
        get
        {
            return CombatUtils.GetCombatSourceInfo(Source, m_combatSource);
        }
    }

    CombatCategory ICombatEffectContainer.Category
    {
        get
        {
            return CombatCategory.Ability;
        }
    }

    public CombatStage Stage
    {
        get
        {
            return CombatStage.Start;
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

    private CombatEffect[] m_cachedSelfCombatEffects = null;
    private CombatEffect[] m_cachedHitCombatEffects = null;
    /// <summary>
    /// Each array is built on first use from the CombatEffect children of the configured container.
    /// When no container is set, it is built from this action's own transform. After that the array
    /// is cached for the component's lifetime.
    /// </summary>
    public CombatEffect[] CombatEffects
    {
        get
        {
            switch (m_appliedEffect)
            {
                case Effect.Self:
                    {
                        if (m_cachedSelfCombatEffects == null)
                        {
                            m_cachedSelfCombatEffects = (m_selfEffects != null ? m_selfEffects : transform).GetChildren<CombatEffect>().ToArray();
                        }

                        return m_cachedSelfCombatEffects;
                    }
                case Effect.Hit:
                    {
                        if (m_cachedHitCombatEffects == null)
                        {
                            m_cachedHitCombatEffects = (m_hitEffects != null ? m_hitEffects : transform).GetChildren<CombatEffect>().ToArray();
                        }

                        return m_cachedHitCombatEffects;
                    }
                default:
                    // Reached only if m_appliedEffect holds a value other than the two members of
                    // Effect.
                    throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Starts at COUNT so that the first assignment in Begin is a real change and runs WarmUp's
    /// enter hook.
    /// </summary>
    private State m_currState = State.COUNT;
    private Effect m_appliedEffect = Effect.Hit;

    private bool m_ignoreHits = false;
    private float m_stateEnterTime = 0f;
    private int m_castsPerformed = 0;
    private int m_selfEffectMask = 0;
    private bool m_warmUpEndTriggered = false;
    private int m_defaultAvoidancePriority = 0;
    /// <summary>
    /// Starting at -1 means the overhead and offscreen indicators count as stopped before Begin.
    /// </summary>
    private int m_overheadIndicatorVisible = -1;
    private int m_offscreenIndicatorVisible = -1;
    private int m_defaultIndicatorsVisible = 0;
    private Targetable m_target = null;
    private Targetable m_targetable = null;
    private AIController m_aiController = null;
    private NavMeshAgent m_navMeshAgent = null;
}
