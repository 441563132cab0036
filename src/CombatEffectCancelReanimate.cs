/// <summary>
/// Calls CancelReanimate on the target's Destroyable; targets without one are skipped, and nothing
/// is reverted.
/// </summary>
public class CombatEffectCancelReanimate : CombatEffect
{
	protected override void Apply(ApplyContext a_context)
	{
		Targetable targetable = a_context.Target.Targetable;
		if (targetable != null)
		{
			Destroyable component = targetable.GetComponent<Destroyable>();
			if (component != null)
			{
				component.CancelReanimate();
			}
		}
	}

	public override string ToString()
	{
		return "Cancels reanimate on the target (if it was going to be reanimated but has a delay)";
	}
}
