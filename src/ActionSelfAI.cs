/*
 * Runs a self-cast AI ability driven by the actor's animator. Begin fires the ability trigger,
 * hooks the state-exit callbacks and animation events, and starts the cooldown. Animation events
 * then open and close the parry indicator, slow the animator during the antic, toggle props and
 * apply combat effects through OnHit. When m_animationLoopEnd is set, leaving the main state
 * either starts a channel, for which Process repeats OnHit every m_applyEffectsInterval until
 * m_animationLoopDuration ends, or applies a single hit; the loop-end state's exit then finishes
 * the action. Complete unhooks everything, reports the attack outcome to AIManager, restores the
 * props and the IgnoreHits counter, and resets the per-run state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActionSelfAI : Fentera.Action, IActionCondition, IActionTarget, IActionAICombat, ICombatEffectContainer
{
    /// <summary>
    /// Animator global speed held between the antic_start and antic_stop events; 0.15 plays the
    /// wind-up at 15% of normal speed.
    /// </summary>
    [SerializeField]
    private float m_anticSpeed = 0.15f;
    [SerializeField]
    private string m_animation = "Ability";
    /// <summary>
    /// Optional second animator state. When it is empty, leaving m_animation completes the action;
    /// otherwise this state's exit does.
    /// </summary>
    [SerializeField]
    private string m_animationLoopEnd = string.Empty;
    /// <summary>
    /// Seconds the channel lasts after m_animation exits before m_animationLoopEnd is triggered. It
    /// is only used when m_applyEffectsInterval is positive.
    /// </summary>
    [SerializeField]
    private float m_animationLoopDuration;
    /// <summary>
    /// Parent whose CombatEffect children are applied on hit; when it is unset, the action's own
    /// transform is searched instead.
    /// </summary>
    [SerializeField]
    private Transform m_effects;
    /// <summary>
    /// Base cooldown in seconds, scaled by the controller's CooldownMultiplier. For example, 4 with
    /// a multiplier of 0.5 makes the action available 2 seconds after Begin.
    /// </summary>
    [SerializeField]
    private float m_cooldown;
    /// <summary>
    /// Degrees per second used by UpdateTurn; 180 at 60 frames per second turns at most 3 degrees a
    /// frame.
    /// </summary>
    [SerializeField]
    private float m_rotationRate = 180.0f;
    /// <summary>
    /// Seconds between repeated OnHit calls while channeling. Zero or less disables channeling, and
    /// the main state's exit then applies a single hit instead.
    /// </summary>
    [SerializeField]
    private float m_applyEffectsInterval;
    /// <summary>
    /// Named CombatManager timer, registered in Start and reset on each Begin; an empty id skips
    /// both.
    /// </summary>
    [SerializeField]
    private string m_timerId;
    [SerializeField]
    private bool m_resetInitialTimer;
    [SerializeField]
    private bool m_isMeleeAttack;
    [SerializeField]
    private bool m_isRangedAttack;
    [SerializeField]
    private bool m_showIndicator;
    /// <summary>
    /// Applies effects to the captured controller target instead of to the actor itself.
    /// </summary>
    [SerializeField]
    private bool m_applyEffectsOnTarget;
    /// <summary>
    /// While the action runs, the controller's IgnoreHits counter is raised by one; ClearIgnoreHits
    /// lowers it once per run.
    /// </summary>
    [SerializeField]
    private bool m_ignoreHits;
    /// <summary>
    /// Lowers the IgnoreHits counter on the first OnHit rather than waiting for Complete.
    /// </summary>
    [SerializeField]
    private bool m_clearIgnoreHitsOnHit;
    [SerializeField]
    private string m_propAttachment;
    [SerializeField]
    private string m_heldPropAttachment;
    /// <summary>
    /// Chooses which of the two prop nodes Complete leaves visible.
    /// </summary>
    [SerializeField]
    private bool m_onEndHeldPropAttachVisible;
    [SerializeField]
    private bool m_faceTarget;

    private AIController m_controller;
    protected Targetable m_targetable;
    private Targetable m_target;
    /// <summary>
    /// Time the parry window opened. It is null while the window is closed, which is how
    /// OnParryWindowClose knows whether an indicator effect needs stopping.
    /// </summary>
    private float? m_parryTime;
    private float m_nextAvailableTime;
    private bool m_hasHit;
    /// <summary>
    /// Polled by PlayAntic each frame; clearing it ends the slowdown.
    /// </summary>
    private bool m_isPlayingAntic;
    /// <summary>
    /// Next Time.time at which Process applies a channel tick; float.MaxValue means no channel is
    /// active.
    /// </summary>
    private float m_nextApplyIntervalTime;
    private bool m_channelingStarted;
    /// <summary>
    /// Time.time at which Process triggers m_animationLoopEnd; float.MaxValue when no loop end is
    /// pending.
    /// </summary>
    private float m_animationLoopEndTime;
    /// <summary>
    /// Guards ClearIgnoreHits so that a clear from OnHit and the clear in Complete don't both
    /// decrement the counter.
    /// </summary>
    private bool m_clearedIgnoreHits;

    private CombatEffect[] m_cachedCombatEffects;

    public float NextAvailableTime { get { return m_nextAvailableTime; } }

    private AnimatorProxy Animator { get { return m_controller.Animator; } }

    private bool IsCoolingDown { get { return m_nextAvailableTime > Time.time; } }
    private float Cooldown { get { return m_cooldown * m_controller.CooldownMultiplier; } }

    protected override void Start()
    {
        base.Start();

        // The timer starts at float.MinValue unless m_resetInitialTimer asks for the current time.
        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.AddTimer(m_timerId, m_resetInitialTimer ? Time.time : float.MinValue);
        }

        // Controller and targetable come from the owning actor. Begin, Complete and most callbacks
        // dereference m_controller, so this must run before Begin.
        m_controller = Actor.GetComponent<AIController>();
        m_targetable = Actor.GetComponent<Targetable>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // The target is captured only for actions that attack, show an indicator or aim effects at
        // it; otherwise m_target stays null and UpdateTurn never runs.
        if (m_isMeleeAttack || m_isRangedAttack || m_showIndicator || m_applyEffectsOnTarget)
        {
            m_target = m_controller.Target;
        }
        // The cooldown starts at Begin, not at completion.
        m_nextAvailableTime = Time.time + Cooldown;
        // Per-run reset: there are no channel ticks and no loop end until OnAnimationExit
        // schedules them.
        m_nextApplyIntervalTime = float.MaxValue;
        m_channelingStarted = false;
        m_animationLoopEndTime = float.MaxValue;

        var anim = Animator;
        if (anim != null)
        {
            anim.Trigger(m_animation);
            // The main state's exit decides whether to finish, channel or hit; see
            // OnAnimationExit.
            anim.SetStateExitedDelegate(m_animation, OnAnimationExit);

            if (!string.IsNullOrEmpty(m_animationLoopEnd))
            {
                anim.SetStateExitedDelegate(m_animationLoopEnd, OnAnimationLoopEndExit);
            }

            var animationEvents = AnimatorEvents.Get(anim);
            // Subscribed here and removed in Complete.
            animationEvents.OnAnimationEvent += OnAnimationEvent;
        }

        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.ResetTimer(m_timerId);
        }

        if (m_ignoreHits)
        {
            m_clearedIgnoreHits = false;
            // Incremented here and decremented once by ClearIgnoreHits, in Complete at the latest.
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

        // Turning stops once the hit has landed.
        if (!m_hasHit && m_faceTarget && m_target != null)
        {
            UpdateTurn();
        }
        // Each tick is scheduled from the current frame time. With a 0.5 s interval starting at
        // t=2.0, ticks fall on the first frames at or after 2.0, then roughly 2.5 and 3.0.
        if (m_applyEffectsInterval > 0.0f && Time.time >= m_nextApplyIntervalTime)
        {
            OnHit();
            m_nextApplyIntervalTime = Time.time + m_applyEffectsInterval;
        }
        // Reset to MaxValue before triggering, so the loop end fires only once.
        if (Time.time >= m_animationLoopEndTime)
        {
            m_animationLoopEndTime = float.MaxValue;
            AnimationLoopEnd();
        }

        return true;
    }

    private void UpdateTurn()
    {
        var actorTransform = ActorTransform;

        // Uses the horizontal direction only. If the target is directly above or below, the vector
        // stays zero after Normalize and no turn happens.
        var directionToSelf = (m_target.transform.position - actorTransform.position);
        directionToSelf.y = 0;
        directionToSelf.Normalize();
        if (directionToSelf.sqrMagnitude > 0.0f)
        {
            var forward = actorTransform.rotation;
            var destination = Quaternion.LookRotation(directionToSelf);
            var rate = m_rotationRate * Time.deltaTime;
            // The rate is zero when time is paused or m_rotationRate is zero.
            if (rate != 0.0f)
            {
                actorTransform.rotation = Quaternion.RotateTowards(forward, destination, rate);
            }
        }
    }

    private void ClearIgnoreHits()
    {
        // Runs at most once per run, even when both OnHit and Complete call it.
        if (m_ignoreHits && !m_clearedIgnoreHits)
        {
            m_clearedIgnoreHits = true;
            m_controller.IgnoreHits--;
        }
    }

    public override void Complete()
    {
        var anim = Animator;
        if (anim != null)
        {
            // Delegates and triggers are cleared so a later state exit doesn't call back into this
            // action and an unconsumed trigger doesn't play the ability again.
            anim.SetStateExitedDelegate(m_animation, null);

            if (!string.IsNullOrEmpty(m_animationLoopEnd))
            {
                anim.SetStateExitedDelegate(m_animationLoopEnd, null);
                anim.ResetTrigger(m_animationLoopEnd);
            }

            anim.ResetTrigger(m_animation);
            // Restores normal speed if Complete interrupts an antic; the PlayAntic coroutine is
            // stopped below before it reaches its own reset.
            anim.SetGlobalSpeed(1.0f);

            var animationEvents = AnimatorEvents.Get(anim);
            animationEvents.OnAnimationEvent -= OnAnimationEvent;
        }

        // AIManager is told about the attack only when CombatUtils.IsTransitioningToCombat reports
        // false.
        var isEscaping = CombatUtils.IsTransitioningToCombat(this);
        if (!isEscaping)
        {
            if (m_isMeleeAttack)
            {
                AIManager.Instance.OnCombatantMeleeAttack(m_target, m_controller, m_hasHit);
            }
            if (m_isRangedAttack)
            {
                AIManager.Instance.OnCombatantRangedAttack(m_target, m_controller, m_hasHit);
            }
            if (m_isMeleeAttack || m_isRangedAttack)
            {
                // The third argument is true when no hit landed.
                AIManager.Instance.TriggerNextAttackTime(m_target, m_controller, !m_hasHit);
            }
        }

        // Stops any indicator still shown, for example when the action ends between the parry and
        // the hit.
        OnParryWindowClose();

        // Leaves m_heldPropAttachment shown and m_propAttachment hidden, or the reverse.
        if (m_onEndHeldPropAttachVisible)
        {
            OnHeldPropAttachOn();
        }
        else
        {
            OnHeldPropAttachOff();
        }
        ClearIgnoreHits();

        m_parryTime = null;
        m_target = null;
        m_hasHit = false;
        m_isPlayingAntic = false;
        StopAllCoroutines();
        base.Complete();
    }

    private void AnimationLoopEnd()
    {
        // Ends channel ticks before the loop-end state plays.
        m_nextApplyIntervalTime = float.MaxValue;
        Animator.Trigger(m_animationLoopEnd);
    }

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        // With no loop-end state, the main state's exit ends the action, either by posting a
        // stimulus or by completing.
        if (string.IsNullOrEmpty(m_animationLoopEnd))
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
        else
        {
            // Channeling schedules the loop end m_animationLoopDuration from now; for example, 3 s
            // after an exit at t=5 gives t=8. It also starts ticks unless a channeling_start event
            // already did.
            if (m_applyEffectsInterval > 0.0f)
            {
                m_animationLoopEndTime = Time.time + m_animationLoopDuration;
                OnChannelingStart();
            }
            else if (!m_hasHit)
            {
                // Without channeling, one hit is applied unless a hit event already landed; the
                // action then waits for the loop-end state's exit.
                OnHit();
            }
        }
    }

    /// <summary>
    /// Starts channel ticks once per run. Setting the next tick to now makes the next Process apply
    /// the first OnHit immediately.
    /// </summary>
    private void OnChannelingStart()
    {
        if (!m_channelingStarted)
        {
            if (m_applyEffectsInterval > 0.0f)
            {
                m_channelingStarted = true;
                m_nextApplyIntervalTime = Time.time;
            }
        }
    }
    /// <summary>
    /// The loop-end state's exit finishes the action the same way OnAnimationExit does when there
    /// is no loop end.
    /// </summary>
    private void OnAnimationLoopEndExit(AnimatorStateInfo? a_stateInfo)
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

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Only events raised from the main or loop-end state are handled. All other events, and
        // unknown ids below, are dropped.
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent) && !a_animatorEvents.IsEventFromState(m_animationLoopEnd, a_animationEvent))
        {
            return;
        }

        switch (a_animationEvent.stringParameter)
        {
            case "channeling_start":
                OnChannelingStart();
                break;
            case "hit":
                OnHit();
                break;
            // Both 'parry' and 'parry_open' open the window.
            case "parry":
                OnParryWindowOpen();
                break;
            case "antic_start":
                OnStartAntic();
                break;
            case "antic_stop":
                OnStopAntic();
                break;
            case "parry_open":
                OnParryWindowOpen();
                break;
            case "parry_close":
                OnParryWindowClose();
                break;
            case "prop_attach_on":
                OnHeldPropAttachOn();
                break;
            case "prop_attach_off":
                OnHeldPropAttachOff();
                break;
        }
    }

    private void OnHit()
    {
        // Effects go to the captured target or, by default, to the actor itself. A null target
        // still counts as a hit.
        var target = m_applyEffectsOnTarget ? m_target : m_targetable;
        m_hasHit = true;
        if (target != null)
        {
            CombatEffect.Apply(this, new CombatTarget(target), ActorTransform);
        }
        // A landed hit always closes the parry window.
        OnParryWindowClose();

        if (m_clearIgnoreHitsOnHit)
        {
            ClearIgnoreHits();
        }
    }

    private void OnHeldPropAttachOn()
    {
        // Shows the held node and hides the other one; both are looked up by name on each call.
        if(!string.IsNullOrEmpty(m_heldPropAttachment))
        {
            var node = Model.FindAttachNode(m_heldPropAttachment);
            node.gameObject.SetActive(true);
        }
        if (!string.IsNullOrEmpty(m_propAttachment))
        {
            var node = Model.FindAttachNode(m_propAttachment);
            node.gameObject.SetActive(false);
        }
    }

    private void OnHeldPropAttachOff()
    {
        if (!string.IsNullOrEmpty(m_heldPropAttachment))
        {
            var node = Model.FindAttachNode(m_heldPropAttachment);
            node.gameObject.SetActive(false);
        }
        if (!string.IsNullOrEmpty(m_propAttachment))
        {
            var node = Model.FindAttachNode(m_propAttachment);
            node.gameObject.SetActive(true);
        }
    }

    private void OnStartAntic()
    {
        m_isPlayingAntic = true;
        // PlayAntic keeps the animator slowed until antic_stop clears m_isPlayingAntic.
        StartCoroutine(PlayAntic());
    }

    private void OnStopAntic()
    {
        m_isPlayingAntic = false;
    }

    private void OnParryWindowOpen()
    {
        if (m_target != Player.Instance.PlayerController.Targetable)
        {
            // The animation events can respond before this action is begun by combat, make sure it is currently targeted
            return;
        }

        // The recorded time marks the window as open. The indicator uses the same melee, ranged,
        // indicator priority as OnParryWindowClose, which stops the matching effect.
        m_parryTime = Time.time;
        if (m_isMeleeAttack)
        {
            CombatUtils.StartMeleeEffect(EffectSet, Model, false);
        }
        else if (m_isRangedAttack)
        {
            CombatUtils.StartRangedEffect(EffectSet, Model, false);
        }
        else if (m_showIndicator)
        {
            // m_showIndicator on its own uses the melee indicator.
            CombatUtils.StartMeleeEffect(EffectSet, Model, false);
        }
    }
    private void OnParryWindowClose()
    {
        // Only stops an effect if the window was opened, so closing twice stops it once.
        if (m_parryTime.HasValue)
        {
            if (m_isMeleeAttack)
            {
                CombatUtils.StopMeleeEffect(EffectSet, Model, false);
            }
            else if (m_isRangedAttack)
            {
                CombatUtils.StopRangedEffect(EffectSet, Model, false);
            }
            else if (m_showIndicator)
            {
                CombatUtils.StopMeleeEffect(EffectSet, Model, false);
            }

            m_parryTime = null;
        }
    }

    private IEnumerator PlayAntic()
    {
        // Runs as a coroutine that polls once per frame.
        Animator.SetGlobalSpeed(m_anticSpeed);
        while (m_isPlayingAntic)
        {
            yield return null;
        }
        Animator.SetGlobalSpeed(1.0f);
    }

    /// <summary>
    /// Base cost of 1; ActionSelfBanditKing overrides it with 20.
    /// </summary>
    public virtual int CheckCost
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Available once the cooldown set at Begin has passed.
    /// </summary>
    public virtual bool Check()
    {
        if (IsCoolingDown)
        {
            return false;
        }
        return true;
    }

    public Targetable Target { get { return m_target; } }
    public bool IsPolite { get { return true; } }

    public Targetable Source { get { return m_targetable; } }

    public Model Model { get { return m_controller.Model; } }
    public EffectSet EffectSet { get { return m_controller.EffectSet; } }

    /// <summary>
    /// Supplies no source info; the container reports an ability with no stage that can't be
    /// blocked or intercepted.
    /// </summary>
    public CombatSourceInfo CombatSourceInfo { get { return null; } }

    CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.Ability; } }
    CombatStage ICombatEffectContainer.Stage { get { return CombatStage.None; } }

    public bool IsBlockable { get { return false; } }
    public bool IsInterceptable { get { return false; } }
    public bool IgnoreBlock { get { return false; } }

    public CombatEffect[] CombatEffects
    {
        get
        {
            // Built on first access and then reused, so children added later are not picked up.
            if (m_cachedCombatEffects == null)
            {
                m_cachedCombatEffects = (m_effects != null ? m_effects : transform).GetChildren<CombatEffect>().ToArray();
            }
            return m_cachedCombatEffects;
        }
    }
}
