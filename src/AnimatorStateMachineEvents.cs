using UnityEngine;

/// <summary>
/// Sits on a state machine of an Animator's controller and hands on to the Animator's AnimatorEvents each time the
/// Animator leaves that state machine.
/// </summary>
public class AnimatorStateMachineEvents : StateMachineBehaviour
{
    public override void OnStateMachineExit(Animator a_animator, int a_stateMachinePathHash)
    {
        // Does nothing when the Animator has no AnimatorEvents; nothing here adds one.
        AnimatorEvents animatorEvents = a_animator.GetComponent<AnimatorEvents>();
        if (animatorEvents != null)
            animatorEvents.StateMachineExited(a_stateMachinePathHash);
    }
}
