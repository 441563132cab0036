/*
 * Plays the configured animation on an AI actor and posts a custom stimulus when that state fires
 * a "hit" animation event. Begin triggers the animation and hooks its state exit and animation
 * events. The exit completes the action, and Complete unhooks both and resets the trigger.
 */
using UnityEngine;
using Fentera;

public class ActionJackStartAI : Action
{
  [SerializeField]
  private string m_animation = "Jack";

  private AIController Controller => Actor.GetComponent<AIController>();

  private AnimatorProxy Animator => Controller.Animator;

  public override bool Begin()
  {
    if (!base.Begin())
      return false;
    AnimatorProxy animator1 = Animator;
    animator1.Trigger(m_animation);
    animator1.SetStateExitedDelegate(m_animation, new AnimatorProxy.AnimationExitedDelegate(OnAnimationExit));
    AnimatorEvents animator2 = AnimatorEvents.Get(animator1);
    animator2.OnAnimationEvent += new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent);
    return true;
  }

  public override void Complete()
  {
    AnimatorProxy animator1 = Animator;
    animator1.SetStateExitedDelegate(m_animation, (AnimatorProxy.AnimationExitedDelegate) null);
    animator1.ResetTrigger(m_animation);
    AnimatorEvents animator2 = AnimatorEvents.Get(animator1);
    animator2.OnAnimationEvent -= new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent);
    base.Complete();
  }

  private void OnAnimationExit(AnimatorStateInfo? a_stateInfo) => Complete();

  private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
  {
    // Events from other states, or with any other string parameter, are ignored.
    if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent) || !(a_animationEvent.stringParameter == "hit"))
      return;
    OnHit();
  }

  private void OnHit() => PostCustomStimulus();
}
