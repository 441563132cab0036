/*
 * While applied, hooks the target Controller's attack-speed event and passes each value to Modify,
 * with the controller's Targetable as the source argument and this effect's Source as the target
 * argument.
 */
using UnityEngine;

public class CombatEffectModifierAttackSpeed : CombatEffectModifier
{
	protected override string Name
	{
		get { return "Attack Speed"; }
	}

	protected override void Subscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		// A target without a Controller is skipped on both subscribe and unsubscribe.
		if (controller != null)
		{
			controller.ModifyAttackSpeed += ModifyAttackSpeed;
		}
	}

	protected override void Unsubscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		if (controller != null)
		{
			controller.ModifyAttackSpeed -= ModifyAttackSpeed;
		}
	}

	private void ModifyAttackSpeed(Controller a_controller, ref float a_attackSpeed)
	{
		Targetable targetable = a_controller.GetComponent<Targetable>();
		Modify(targetable, Source, ref a_attackSpeed);
	}
}
