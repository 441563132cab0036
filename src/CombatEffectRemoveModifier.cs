/*
 * Removes the Modifier found by searching upward from this effect's parent transform, whatever
 * target is passed in.
 */
using UnityEngine;

public class CombatEffectRemoveModifier : CombatEffect
{
	protected override void Apply(ApplyContext a_context)
	{
		Modifier parent = ObjectUtils.GetParent<Modifier>(base.transform.parent);
		parent.Remove();
	}

	public override string ToString()
	{
		return "Removes the modifier that this effect belongs to";
	}
}
