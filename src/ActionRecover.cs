using UnityEngine;

/// <summary>
/// Can be used by any stunnable monsters that play a "get up" (ie. mini-golems) or "recovers from shield plow" (ie. undeadKnight) animation.
/// Should a monster need to play different animations upon recovery, the ActionRecover class can be subclassed to make
/// this more target specific.
/// </summary>
public class ActionRecover : Fentera.Action
{
    [SerializeField] private string m_animation = null!;

    private Controller Controller => Actor.GetComponent<Controller>();
    private AnimatorProxy Animator => Controller.Animator;

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // Complete runs when the animator leaves this state.
        Animator.Trigger(m_animation);
        Animator.SetStateExitedDelegate(m_animation, OnAnimationExit);

        return true;
    }

    public override void Complete()
    {
        // Clearing the trigger stops a trigger that was never consumed from replaying the
        // animation later.
        Animator.SetStateExitedDelegate(m_animation, null);
        Animator.ResetTrigger(m_animation);

        base.Complete();
    }

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }
}
