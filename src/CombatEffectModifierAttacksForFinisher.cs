/*
 * While applied, hooks the target Controller's attacks-for-finisher event and passes each count,
 * carried as a float, to Modify, with the controller's Targetable as the source argument and this
 * effect's Source as the target argument.
 */
using UnityEngine;

public class CombatEffectModifierAttacksForFinisher : CombatEffectModifier
{
	protected override string Name
	{
		get { return "Attacks for Finisher"; }
	}

	protected override void Subscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		// A target without a Controller is skipped on both subscribe and unsubscribe.
		if (controller != null)
		{
			controller.ModifyAttacksForFinisher += ModifyAttacksForFinisher;
		}
	}

	protected override void Unsubscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		if (controller != null)
		{
			controller.ModifyAttacksForFinisher -= ModifyAttacksForFinisher;
		}
	}

	private void ModifyAttacksForFinisher(Controller a_controller, ref float a_attacksForFinisher)
	{
		Targetable targetable = a_controller.GetComponent<Targetable>();
		Modify(targetable, Source, ref a_attacksForFinisher);
	}
}
