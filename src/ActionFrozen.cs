/// <summary>
/// Freezes the player
/// </summary>
public class ActionFrozen : ActionDisabled
{
    /// <summary>
    /// Gets the animation clip to use
    /// </summary>
    protected override string StartEffect
    {
        get { return "frozen_start"; }
    }

    /// <summary>
    /// Gets the animation clip to use
    /// </summary>
    protected override string StopEffect
    {
        get { return "frozen_stop"; }
    }

    /// <summary>
    /// Gets whether or not to use root motion
    /// </summary>
    protected override bool ApplyRootMotion
    {
        get { return false; }
    }

    /// <summary>
    /// Called when the action begins
    /// </summary>
    public override bool Begin()
    {
        // Freeze only after the base begin succeeds, so a refused begin leaves the animator speed
        // untouched.
        if (!base.Begin())
            return false;

        // Freeze the animation
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.SetGlobalSpeed(0);
        }
        
        return true;
    }

    /// <summary>
    /// Called when the action completes
    /// </summary>
    public override void Complete()
    {
        // Unfreeze the animation
        AnimatorProxy animator = Animator;
        // Speed goes back to 1, not to whatever it was before Begin; a missing animator is skipped
        // at both ends.
        if (animator != null)
        {
            animator.SetGlobalSpeed(1);
        }

        base.Complete();
    }
}
