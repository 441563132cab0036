/*
 * While applied, hooks the target Controller's block-break-out event and passes each value to the
 * container overload of Modify, so the filters see the container and observers are notified.
 */
using UnityEngine;

public class CombatEffectModifierBlockBreakOut : CombatEffectModifier
{
	protected override string Name
	{
		get { return "Block Break Out"; }
	} 

	protected override void Subscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		// A target without a Controller is skipped on both subscribe and unsubscribe.
		if (controller != null)
		{
			controller.ModifyBlockBreakOut += ModifyBlockBreak;
		}
	}

	protected override void Unsubscribe(Targetable a_target)
	{
		Controller controller = a_target.GetComponent<Controller>();
		if (controller != null)
		{
			controller.ModifyBlockBreakOut -= ModifyBlockBreak;
		}
	}

	private void ModifyBlockBreak(ICombatEffectContainer a_container, Targetable a_target, ref float a_blockBreak)
	{
		Modify(a_container, a_target, ref a_blockBreak);
	}
}
