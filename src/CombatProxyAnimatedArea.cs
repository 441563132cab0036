/*
 * Adds an animated lifecycle to the area proxy. On engage the model plays an active animation,
 * optionally after a random start delay with the animator hidden. The area only activates once an
 * "activate" animation event arrives from one of the configured states. Because
 * CanCompleteExpiration is always false, the base Update never ends the area itself; it ends when
 * the exit or effect-applied animation state exits and calls Disengage. The first effect
 * application can trigger a one-off animation and, with m_earlyOutOnEffectApplied, expire the area
 * early.
 */
using UnityEngine;

public class CombatProxyAnimatedArea : CombatProxyArea
{
    [SerializeField] private string m_inactiveAnimation;
    [SerializeField] private string m_activeAnimation;
    [SerializeField] private string m_activeLoopAnimation;
    [SerializeField] private string m_effectAppliedAnimation;
    [SerializeField] private string m_exitAnimation;
    [SerializeField] private Vector2 m_startDelay = Vector2.zero;
    [SerializeField] private bool m_earlyOutOnEffectApplied = false;

    private bool m_canActivate;
    private bool m_exitTriggered;
    private bool m_effectAppliedTriggered;

    protected override void Awake()
    {
        base.Awake();

        // Without an assigned model, the AnimatedProp on the same object supplies it, so that
        // component must then be present.
        if (m_model == null)
        {
            AnimatedProp animatedProp = GetComponent<AnimatedProp>();
            m_model = animatedProp.Model;
            m_model.Init(animatedProp, null);
        }
    }

    protected override void Update()
    {
        base.Update();

        // The flag makes this run once per engagement. It starts the exit animation, whose state
        // exit later disengages the area.
        if (IsExpiring && !m_exitTriggered)
        {
            m_exitTriggered = true;
            Expire();
            Model.AnimatorProxy.Trigger(m_exitAnimation);
        }
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();

        if (EffectApplications > 0 && !m_effectAppliedTriggered)
        {
            m_effectAppliedTriggered = true;
            // Setting m_exitTriggered keeps Update from also starting the exit animation. The
            // effect-applied animation's own exit then does the disengaging.
            if (m_earlyOutOnEffectApplied)
            {
                m_exitTriggered = true;
                Expire();
            }
            if (!string.IsNullOrEmpty(m_effectAppliedAnimation))
            {
                Model.AnimatorProxy.Trigger(m_effectAppliedAnimation);
            }
        }
    }

    protected override bool CanCompleteExpiration()
    {
        // Don't allow the proxy to complete expiration until the exit animation is complete (see OnExitAnimationExit)
        return false;
    }

    protected override bool ActivationDelayed()
    {
        // Activation waits for both the base delay and the "activate" event handled in
        // OnAnimationEvent.
        return base.ActivationDelayed() || !m_canActivate;
    }

    protected override void OnEngage()
    {
        base.OnEngage();

        AnimatorProxy animator = Model.AnimatorProxy;
        animator.SetStateExitedDelegate(m_effectAppliedAnimation, OnEffectAppliedAnimationExit);
        animator.SetStateExitedDelegate(m_exitAnimation, OnExitAnimationExit);

        // Example: m_startDelay (0.5, 1.5) hides the animator and starts it after a random 0.5–1.5
        // seconds; (0, 0) starts at once.
        if (m_startDelay.x > 0.0f || m_startDelay.y > 0.0f)
        {
            Model.Animator.gameObject.SetActive(false);
            float delay = Random.Range(m_startDelay.x, m_startDelay.y);
            // Invoke looks the method up by name, so renaming OnStart breaks the delayed start.
            Invoke("OnStart", delay);
        }
        else
        {
            OnStart();
        }

        AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent += OnAnimationEvent;
    }

    protected override void OnDisengage()
    {
        AnimatorProxy animator = Model.AnimatorProxy;
        // Clearing the delegates and unsubscribing before base.OnDisengage keeps later animation
        // callbacks from reaching this proxy after it has disengaged.
        animator.SetStateExitedDelegate(m_effectAppliedAnimation, null);
        animator.SetStateExitedDelegate(m_exitAnimation, null);

        AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent -= OnAnimationEvent;

        base.OnDisengage();
    }

    private void OnStart()
    {
        Model.Animator.gameObject.SetActive(true);

        AnimatorProxy animator = Model.AnimatorProxy;
        animator.Trigger(m_activeAnimation);

        if (m_effectSet)
        {
            m_effectSet.Trigger("start", m_model, null, EffectController.EffectChannel.None);
        }
    }

    private void OnEffectAppliedAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        Disengage();
    }

    private void OnExitAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        // Let this CombatProxyArea complete expiration now that the exit animation is done
        Disengage();
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Only events from the five configured states count, so events from any other state on the
        // same animator are ignored.
        if (a_animatorEvents.IsEventFromState(m_inactiveAnimation, a_animationEvent) ||
            a_animatorEvents.IsEventFromState(m_activeAnimation, a_animationEvent) ||
            a_animatorEvents.IsEventFromState(m_activeLoopAnimation, a_animationEvent) ||
            a_animatorEvents.IsEventFromState(m_effectAppliedAnimation, a_animationEvent) ||
            a_animatorEvents.IsEventFromState(m_exitAnimation, a_animationEvent))
        {
            switch (a_animationEvent.stringParameter)
            {
                case "activate":
                    {
                        m_canActivate = true;
                    }
                    break;
            }
        }
    }
}
