using UnityEngine;

/// <summary>
/// Sits on a model's Animator and hands on what the Animator reports: the animation events of its clips,
/// (through the AnimatorProxy) the states it leaves, and (through AnimatorStateMachineEvents) the state machines it
/// leaves.
/// </summary>
public class AnimatorEvents : MonoBehaviour
{
    public delegate void AnimationEventDelegate(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent);
    public delegate void AnimatorStateDelegate(AnimatorStateInfo a_stateInfo);
    public delegate void AnimatorStateMachineDelegate(int a_stateMachinePathHash);

    /// <summary>
    /// Multicast delegate fields: subscribers use += and -=, and a plain assignment drops every
    /// other subscriber.
    /// </summary>
    public AnimationEventDelegate OnAnimationEvent;
    public AnimatorStateDelegate OnStateExit;
    public AnimatorStateMachineDelegate OnStateMachineExit;

    public static AnimatorEvents Get(AnimatorProxy a_animatorProxy)
    {
        return a_animatorProxy.GetAnimatorEvents();
    }

    /// <summary>
    /// Whether an animation event came from a clip of the named state.
    /// </summary>
    public bool IsEventFromState(string a_state, AnimationEvent a_animationEvent)
    {
        return a_animationEvent.animatorStateInfo.IsName(a_state);
    }

    /// <summary>
    /// The receiver that the animation clips' events call.
    /// </summary>
    public void OnEvent(AnimationEvent a_animationEvent)
    {
        // With no subscribers the event is dropped.
        if (OnAnimationEvent != null)
            OnAnimationEvent(this, a_animationEvent);
    }

    /// <summary>
    /// Raises, as an animation event with the given string, an event of a shader animation that no clip drives.
    /// </summary>
    public void TriggerUnmanagedShaderAnimationEvent(string a_event)
    {
        // Only the string is set, so floatParameter is 0 and AnimatedProp treats a Default effect
        // event raised here as a one-shot.
        AnimationEvent animationEvent = new AnimationEvent();
        animationEvent.stringParameter = a_event;
        OnEvent(animationEvent);
    }

    public void StateExited(AnimatorStateInfo a_stateInfo)
    {
        if (OnStateExit != null)
            OnStateExit(a_stateInfo);
    }

    public void StateMachineExited(int a_stateMachinePathHash)
    {
        if (OnStateMachineExit != null)
            OnStateMachineExit(a_stateMachinePathHash);
    }
}
