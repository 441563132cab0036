/// <summary>
/// Keeps a count on an AI controller of active effects forcing its attacks to be unblockable. Apply
/// increments it and Revert decrements it, so several overlapping effects stack and undo cleanly.
/// </summary>
public class CombatEffectForceUnblockable : CombatEffect
{
	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			AIController controller = a_context.Target.Targetable.GetComponent<AIController>();
			if (controller != null)
			{
				controller.ForceUnblockable += 1;
			}
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			AIController controller = a_context.Target.Targetable.GetComponent<AIController>();
			if (controller != null)
			{
				controller.ForceUnblockable -= 1;
			}
		}
	}

	public override string ToString()
	{
		return "Forces the target's attacks to be unblockable";
	}
}
