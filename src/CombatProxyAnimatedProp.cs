/*
 * Plays one animation on the prop's model when engaged, optionally after a random delay during
 * which the animator object is hidden. It applies the proxy's effects to Target whenever a "hit"
 * animation event fires from that state. The proxy disengages when the animation state exits.
 * OnDisengage removes the exit delegate and the event handler before the base teardown.
 */
using UnityEngine;

public class CombatProxyAnimatedProp : CombatProxy
{
    [SerializeField] private string m_animation;
    [SerializeField] private Vector2 m_delay = Vector2.zero;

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

    protected override void OnEngage()
    {
        base.OnEngage();

        AnimatorProxy animator = Model.AnimatorProxy;
        animator.SetStateExitedDelegate(m_animation, OnAnimationExit);

        // Example: m_delay (0.2, 0.8) waits a random 0.2–0.8 seconds before playing; (0, 0) plays
        // at once.
        if (m_delay.x > 0.0f || m_delay.y > 0.0f)
        {
            Model.Animator.gameObject.SetActive(false);
            float delay = Random.Range(m_delay.x, m_delay.y);
            // Invoke finds Play by name, so renaming it breaks the delayed path.
            Invoke("Play", delay);
        }
        else
        {
            Play();
        }

        AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent += OnAnimationEvent;
    }

    protected override void OnDisengage()
    {
        AnimatorProxy animator = Model.AnimatorProxy;
        animator.SetStateExitedDelegate(m_animation, null);

        AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent -= OnAnimationEvent;

        base.OnDisengage();
    }

    private void Play()
    {
        Model.Animator.gameObject.SetActive(true);

        AnimatorProxy animator = Model.AnimatorProxy;
        animator.Trigger(m_animation);

        if (m_effectSet)
        {
            m_effectSet.Trigger("play", m_model, null, EffectController.EffectChannel.None);
        }
    }

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        Disengage();
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Each hit event applies effects again, so an animation with several "hit" events applies
        // them several times.
        if (a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
        {
            switch (a_animationEvent.stringParameter)
            {
                case "hit":
                    {
                        OnHit();
                    }
                    break;
            }
        }
    }

    private void OnHit()
    {
        ApplyEffects(Target, transform);
    }
}
