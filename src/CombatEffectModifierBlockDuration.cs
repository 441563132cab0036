/*
 * While applied, hooks the target Controller's block-duration event and passes each value to
 * Modify, with the controller's Targetable as the source argument and this effect's Source as the
 * target argument.
 */
using UnityEngine;

public class CombatEffectModifierBlockDuration : CombatEffectModifier
{
	protected override string Name
	{
		get { return "Block Duration"; }
	}

	protected override void Subscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		// A target without a Controller is skipped on both subscribe and unsubscribe.
		if (controller != null)
		{
			controller.ModifyBlockDuration += ModifyBlockDuration;
		}
	}

	protected override void Unsubscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		if (controller != null)
		{
			controller.ModifyBlockDuration -= ModifyBlockDuration;
		}
	}

	private void ModifyBlockDuration(Controller a_controller, ref float a_blockDuration)
	{
		Targetable targetable = a_controller.GetComponent<Targetable>();
        Modify(targetable, Source, ref a_blockDuration);
	}
}
