/// <summary>
/// Makes the target's AI controller an exclusive attacker of whatever it is currently targeting.
/// Apply subscribes to the controller's target-change event and immediately registers the
/// controller with its present target. Each later target switch then moves the controller from the
/// old target's ExclusiveAiAttackers set to the new one. Revert unsubscribes and removes the
/// controller from its current target.
/// </summary>
public class CombatEffectExclusiveAttacker : CombatEffect
{
	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			AIController controller = a_context.Target.Targetable.GetComponent<AIController>();
			if (controller != null)
			{
				controller.OnTargetChanged += OnTargetChanged;
				// Replays a change from "nothing" to the current target, so the controller is
				// registered without waiting for the next switch; a null current target adds
				// nothing.
				OnTargetChanged(controller, controller.Target, null);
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
				controller.OnTargetChanged -= OnTargetChanged;
				// Passing the current target as the previous one, with null as the new one,
				// removes the controller from the set it was added to.
				OnTargetChanged(controller, null, controller.Target);
			}
		}
	}
	
	/// <summary>
	/// Removal runs before addition, so a switch to the same target leaves the controller
	/// registered.
	/// </summary>
	private void OnTargetChanged(AIController a_controller, Targetable a_currentTarget, Targetable a_previousTarget)
	{
		if (a_previousTarget != null)
		{
			a_previousTarget.ExclusiveAiAttackers.Remove(a_controller);
		}
		if (a_currentTarget != null)
		{
			a_currentTarget.ExclusiveAiAttackers.Add(a_controller);
		}
	}

	public override string ToString()
	{
		return string.Format("Make the attacker exclusive for their current target");
	}
}
