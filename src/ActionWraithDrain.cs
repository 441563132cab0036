/*
 * Runs a channelled drain from an AI actor onto its current target. Begin counts the drain on the
 * target's controller, hooks animator callbacks, hides the actor's default indicators, applies the
 * self effects and enters WarmUp. Process turns the actor to face the target and moves from WarmUp
 * to Casting after a delay; an animation event can do this sooner. In Casting it applies the hit
 * effects at intervals until the loop time runs out, then plays the end animation. When that
 * animation exits, the action posts a stimulus or completes. Complete undoes each hook and effect
 * in turn. The visual toggles use integer counters, and each one only triggers start or stop
 * events when its value changes.
 */
using System.Linq;
using UnityEngine;

public class ActionWraithDrain : Fentera.Action, IActionTarget, ICombatEffectContainer
{
    /// <summary>
    /// COUNT doubles as the idle state: the action starts there and Complete returns to it, so
    /// neither WarmUp nor Casting cleanup runs twice.
    /// </summary>
    private enum State
    {
        WarmUp,
        Casting,
        COUNT
    }

    /// <summary>
    /// Chooses which effect set CombatEffects returns; Hit is the resting value.
    /// </summary>
    private enum Effect
    {
        Self,
        Hit
    }

    [SerializeField]
    private string m_castingLoopStartAnimation = "Channel";

    [SerializeField]
    private string m_castingLoopAnimation = "ChannelLoop";

    [SerializeField]
    private string m_castingLoopEndAnimation = "ChannelEnd";

    [SerializeField]
    private float m_castingWarmUpDuration = 2.0f;

    [SerializeField]
    private float m_castingLoopDuration = 5.0f;

    /// <summary>
    /// Seconds between drain hits while casting; lateness from frame timing carries into the next
    /// interval, since each one is measured from when the last hit fired.
    /// </summary>
    [SerializeField]
    private float m_applyEffectsInterval = 1.0f;

    [SerializeField]
    private Transform m_hitEffects;

    [SerializeField]
    private Transform m_selfEffects;

    /// <summary>
    /// Upper bound of the random initial delay given to the shared combat timer in Start.
    /// </summary>
    [SerializeField]
    private float m_maxTimer = 20.0f;

    [SerializeField]
    private string m_timerId;

    [SerializeField]
    private string m_channelSelfEffect = "wraith_drain_channel";

    [SerializeField]
    private string m_channelTargetEffect = "wraith_drain";

    [SerializeField]
    private string m_overheadIndicatorEffectEvent = "wraith_drain_overhead_indicator";

    [SerializeField]
    private string m_offscreenIndicatorEffectEvent = "wraith_drain_offscreen_indicator";
    /// <summary>
    /// Appended to the base event names to form the start and stop events sent through EffectSet.
    /// </summary>
    private const string EFFECT_START_SUFFIX = "_start";
    private const string EFFECT_STOP_SUFFIX = "_stop";

    // Privates
    private AIController m_aiController;

    private State m_currState = State.COUNT;
    private Effect m_appliedEffect = Effect.Hit;

    protected Targetable m_targetable;

    private Targetable m_target;
    private Controller m_targetController;

    private float m_stateEnterTime;

    /// <summary>
    /// Mask returned when the self effects are applied in Begin, passed back in Complete so the
    /// same effects are reverted.
    /// </summary>
    private int m_selfEffectMask;

    /// <summary>
    /// Set once the end animation has been triggered, so it is triggered only once and hits and
    /// turning stop after it.
    /// </summary>
    private bool m_castingEndTriggered;

    private float m_nextApplyIntervalTime;

    /// <summary>
    /// Visibility counters: default indicators show while the value is at least 0, the others show
    /// while it is at least 0 and are hidden at -1. For example, Begin moves overhead from -1 to 0,
    /// which sends the start event, and Complete sets it back to -1, which sends the stop event.
    /// </summary>
    private int m_defaultIndicatorsVisible;
    private int m_offscreenIndicatorVisible = -1;
    private int m_overheadIndicatorVisible = -1;
    private int m_channelEffectVisible = -1;

    private AnimatorProxy Animator
    {
        get
        {
            return m_aiController.Animator;
        }
    }

    /// <summary>
    /// Setting a different state runs the old state's exit before the new state's enter; setting
    /// the same state does nothing, so a repeated Casting request does not restart the interval
    /// timer.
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

                // Default starts at 0, so the indicators are visible until Begin lowers the
                // counter to -1.
                m_aiController.SetIndicatorsVisible(m_defaultIndicatorsVisible >= 0);
            }
        }
    }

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

                string eventName = m_offscreenIndicatorEffectEvent + (m_offscreenIndicatorVisible < 0 ? EFFECT_STOP_SUFFIX : EFFECT_START_SUFFIX);
                EffectSet.Trigger(eventName, Model);
            }
        }
    }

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

                string eventName = m_overheadIndicatorEffectEvent + (m_overheadIndicatorVisible < 0 ? EFFECT_STOP_SUFFIX : EFFECT_START_SUFFIX);
                EffectSet.Trigger(eventName, Model);
            }
        }
    }

    private int ChannelEffectsVisible
    {
        get
        {
            return m_channelEffectVisible;
        }
        set
        {
            if (m_channelEffectVisible != value)
            {
                m_channelEffectVisible = value;

                string state = m_channelEffectVisible < 0 ? EFFECT_STOP_SUFFIX : EFFECT_START_SUFFIX;
                EffectSet.Trigger(m_channelSelfEffect + state, m_aiController.Model);
                // Needs m_targetController to be set, so channel effects may only toggle while a
                // target is held.
                EffectSet.Trigger(m_channelTargetEffect + state, m_targetController.Model);
            }
        }
    }

    /// <summary>
    /// A non-empty timer id gets a random start time between now and m_maxTimer seconds ahead,
    /// spreading when several casters first become ready.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_aiController = Actor.GetComponent<AIController>();
        m_targetable = Actor.GetComponent<Targetable>();

        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.AddTimer(m_timerId, Time.time + Random.Range(0.0f, m_maxTimer));
        }
    }

    private void OnStateEnter(State i_state)
    {
        m_stateEnterTime = Time.time;

        switch (i_state)
        {
            case State.WarmUp:
                {
                    Animator.Trigger(m_castingLoopStartAnimation);
                }
                break;
            case State.Casting:
                {
                    ChannelEffectsVisible = ChannelEffectsVisible + 1;
                    // Setting the next hit time to the entry time makes the first drain hit fire
                    // on the first Casting frame.
                    m_nextApplyIntervalTime = m_stateEnterTime;
                }
                break;
        }
    }

    private void OnStateExit(State i_state)
    {
        switch (i_state)
        {
            case State.WarmUp:
                {
                    Animator.ResetTrigger(m_castingLoopStartAnimation);
                }
                break;
            case State.Casting:
                {
                    ChannelEffectsVisible = ChannelEffectsVisible - 1;
                    // Cleared so a later cast can trigger the end animation again.
                    m_castingEndTriggered = false;
                    Animator.ResetTrigger(m_castingLoopEndAnimation);
                }
                break;
        }
    }


    /// <summary>
    /// Sets m_appliedEffect so that CombatEffects yields the chosen set while CombatEffect.Apply
    /// runs, then restores Hit.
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

        m_target = m_aiController.Target;

        CombatManager.Instance.ResetTimer(m_timerId);

        m_targetController = m_target.Controller;
        // Counts this drain on the target's controller; Complete decrements it, so each Begin must
        // be paired with a Complete.
        ++m_targetController.WraithDrain;

        AnimatorProxy actorAnimator = Animator;
        // The end animation's exit callback finishes the action through
        // OnCastingLoopEndAnimationExit.
        actorAnimator.SetStateExitedDelegate(m_castingLoopEndAnimation, OnCastingLoopEndAnimationExit);

        // Root motion from the animator is applied by hand in OnDeltaMove; only hooked when the
        // animator object has an AnimatorMove.
        AnimatorMove actorAnimatorMove = actorAnimator.Animator.GetComponent<AnimatorMove>();
        if (actorAnimatorMove != null)
        {
            actorAnimatorMove.OnMove += OnDeltaMove;
        }

        AnimatorEvents animatorEvents = AnimatorEvents.Get(actorAnimator);
        animatorEvents.OnAnimationEvent += OnAnimationEvent;

        OverheadIndicatorsVisible++;
        OffscreenIndicatorsVisible++;
        DefaultIndicatorsVisible--;

        // The self effects go on the caster's own targetable, not the drain target.
        m_selfEffectMask = ApplyEffect(Effect.Self, new CombatTarget(m_targetable));

        // Set last, after the target, hooks and effects are in place, because entering WarmUp
        // triggers the start animation.
        CurrentState = State.WarmUp;

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        switch (CurrentState)
        {
            case State.WarmUp:
                {
                    UpdateTurn();

                    // WarmUp ends after m_castingWarmUpDuration seconds unless the
                    // channeling_start event has already moved the state on.
                    if (Time.time > (m_stateEnterTime + m_castingWarmUpDuration))
                    {
                        CurrentState = State.Casting;
                    }
                }
                break;
            case State.Casting:
                {
                    if (m_castingEndTriggered == false)
                    {
                        // With a 1 s interval and a 5 s loop, hits fire at about 0, 1, 2, 3 and 4
                        // s after entering Casting, each one slightly later by frame drift.
                        if (Time.time >= m_nextApplyIntervalTime)
                        {
                            OnHit();
                            m_nextApplyIntervalTime = Time.time + m_applyEffectsInterval;
                        }

                        // Once the loop time has passed, the end animation is triggered once;
                        // turning stops, and the action waits for that animation's exit callback.
                        if (Time.time >= (m_stateEnterTime + m_castingLoopDuration))
                        {
                            m_castingEndTriggered = true;
                            Animator.Trigger(m_castingLoopEndAnimation);
                        }
                        else
                        {
                            UpdateTurn();
                        }
                    }
                }
                break;
        }

        return true;
    }

    public override void Complete()
    {
        // Leaving Casting here stops the channel effects, and that needs the target controller, so
        // it must come before m_targetController is cleared below.
        CurrentState = State.COUNT;

        AnimatorProxy actorAnimator = Animator;
        actorAnimator.SetStateExitedDelegate(m_castingLoopEndAnimation, null);

        if (actorAnimator != null
            && actorAnimator.Animator != null)
        {
            AnimatorMove actorAnimatorMove = actorAnimator.Animator.GetComponent<AnimatorMove>();
            if (actorAnimatorMove != null)
            {
                actorAnimatorMove.OnMove -= OnDeltaMove;
            }
        }

        AnimatorEvents animatorEvents = AnimatorEvents.Get(actorAnimator);
        animatorEvents.OnAnimationEvent -= OnAnimationEvent;

        --m_targetController.WraithDrain;
        m_targetController = null;

        m_target = null;

        // Counters are set to absolute resting values rather than stepped back, so they return to
        // hidden/visible whatever Begin changed.
        OverheadIndicatorsVisible = -1;
        OffscreenIndicatorsVisible = -1;
        DefaultIndicatorsVisible = 0;

        // Reverts with the mask from Begin, then clears it so a stale mask is not reused.
        RevertEffect(Effect.Self, new CombatTarget(m_targetable), m_selfEffectMask);
        m_selfEffectMask = 0;

        base.Complete();
    }

    /// <summary>
    /// Snaps the actor to face the target on the horizontal plane each frame; a zero-length
    /// direction (target straight above, below or at the same spot) leaves rotation unchanged.
    /// </summary>
    private void UpdateTurn()
    {
        Transform actorTransform = ActorTransform;

        Vector3 delta = m_target.transform.position - actorTransform.position;

        // Aim will just mess us up, so stop it in y.
        delta.y = 0;

        delta.Normalize();

        if (delta.sqrMagnitude > 0.0f)
        {
            actorTransform.rotation = Quaternion.LookRotation(delta);
        }
    }

    /// <summary>
    /// When stimuli are posted, the action emits a custom stimulus here instead of completing.
    /// </summary>
    private void OnCastingLoopEndAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        if (PostStimulii)
        {
            PostCustomStimulus();
        }
        else
        {
            Complete();
        }
    }

    /// <summary>
    /// Adds the animator's per-frame position and rotation deltas to the actor transform.
    /// </summary>
    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        Transform actorTransform = ActorTransform;
        actorTransform.SetPositionAndRotation(actorTransform.position + a_deltaPosition, actorTransform.rotation * a_deltaRotation);
    }

    /// <summary>
    /// Only events from the start, loop or end states count; others are ignored.
    /// </summary>
    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        if (!a_animatorEvents.IsEventFromState(m_castingLoopStartAnimation, a_animationEvent)
            && !a_animatorEvents.IsEventFromState(m_castingLoopAnimation, a_animationEvent)
            && !a_animatorEvents.IsEventFromState(m_castingLoopEndAnimation, a_animationEvent))
        {
            return;
        }

        // channeling_start moves to Casting before the warm-up timer would.
        switch (a_animationEvent.stringParameter)
        {
            case "channeling_start":
            {
                CurrentState = State.Casting;
            }
            break;
        }
    }

    /// <summary>
    /// Applies the hit effect set to the target, then emits drain projectiles from the caster's
    /// model toward the target's "hit" attach node. The target's own transform is used when it has
    /// no controller or model.
    /// </summary>
    private void OnHit()
    {
        ApplyEffect(Effect.Hit, new CombatTarget(m_target));
        
        Transform attachNode = m_target.transform;
        Controller controller = m_target.GetComponent<Controller>();
        if (controller != null && controller.Model != null)
        {
            attachNode = controller.Model.FindAttachNode("hit");
        }

        EffectContext context = new EffectContext { Transform = attachNode };
        m_aiController.EffectSet.Trigger("emit_drain_projectiles", m_aiController.Model, context);
    }

    // IActionTarget
    public Targetable Target
    {
        get
        {
            return m_target;
        }
    }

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

    // ICombatEffectContainer

    public CombatSourceInfo CombatSourceInfo
    {
        // No source info is given for this effect.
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
            return CombatStage.Impact;
        }
    }

    /// <summary>
    /// The drain cannot be blocked or intercepted and doesn't ignore blocks.
    /// </summary>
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

    /// <summary>
    /// Each set is built on first use and kept; with no transform configured, the set is every
    /// CombatEffect child of this object, so both sets can be identical.
    /// </summary>
    private CombatEffect[] m_cachedSelfCombatEffects;
    private CombatEffect[] m_cachedHitCombatEffects;

    public CombatEffect[] CombatEffects
    {
        get
        {
            // Switching on m_appliedEffect is how ApplyEffect and RevertEffect pick between the
            // self and hit sets.
            switch (m_appliedEffect)
            {
                case Effect.Self:
                    {
                        if (m_cachedSelfCombatEffects == null)
                        {
                            m_cachedSelfCombatEffects = (m_selfEffects != null ? ObjectUtils.GetChildren<CombatEffect>(m_selfEffects) : ObjectUtils.GetChildren<CombatEffect>(transform)).ToArray();
                        }

                        return m_cachedSelfCombatEffects;
                    }
                case Effect.Hit:
                    {
                        if (m_cachedHitCombatEffects == null)
                        {
                            m_cachedHitCombatEffects = (m_hitEffects != null ? ObjectUtils.GetChildren<CombatEffect>(m_hitEffects) : ObjectUtils.GetChildren<CombatEffect>(transform)).ToArray();
                        }

                        return m_cachedHitCombatEffects;
                    }
                default:
                    {
                        throw new System.NotSupportedException();
                    }
            }
        }
    }
}
