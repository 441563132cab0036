/// <summary>
/// Overrides the freeze behaviour for goblin lobbers
/// </summary>
public class ActionFrozenGoblinLobber : ActionFrozen
{
    /// <summary>
    /// Gets the cage gnomes component
    /// </summary>
    private CagedGnomes CagedGnomes
    {
        // Looked up on every access rather than cached, so Complete sees the gnomes attached at
        // that moment.
        get { return Controller.Model.GetComponent<CagedGnomes>(); }
    }

    /// <summary>
    /// Called when the action begins
    /// </summary>
    public override bool Begin()
    {
        if (!base.Begin())
            return false;

        // Freeze the animation
        foreach (Model model in CagedGnomes.AttachedModels)
        {
            // Each attached gnome is frozen along with the lobber, whose own animator the base
            // begin already froze.
            model.AnimatorProxy.SetGlobalSpeed(0);

            // Play the animation
            if (!string.IsNullOrEmpty(StartAnimation))
            {
                model.AnimatorProxy.Trigger(StartAnimation);
            }
        }

        return true;
    }

    /// <summary>
    /// Called when complete
    /// </summary>
    public override void Complete()
    {
        // Unfreeze the animation
        foreach (Model model in CagedGnomes.AttachedModels)
        {
            // Gnomes are unfrozen before base completion runs.
            model.AnimatorProxy.SetGlobalSpeed(1);
        }

        base.Complete();
    }

    /// <summary>
    /// Called when completing
    /// </summary>
    protected override void OnCompleting()
    {
        // Play the animation on all attached gnomes
        foreach (Model model in CagedGnomes.AttachedModels)
        {
            model.AnimatorProxy.Trigger(StopAnimation);
        }

        base.OnCompleting();
    }
}
