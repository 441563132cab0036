/*
 * Adds a named tag to the target's Controller on apply and removes it on revert, so the tag lasts
 * as long as the effect. Both paths skip targets without a Targetable or Controller.
 */
using UnityEngine;

public class CombatEffectTag : CombatEffect
{
	[SerializeField]
	private string m_name;

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Controller component = a_context.Target.Targetable.GetComponent<Controller>();
			if (component != null)
			{
				component.AddTag(m_name);
			}
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Controller component = a_context.Target.Targetable.GetComponent<Controller>();
			if (component != null)
			{
				component.RemoveTag(m_name);
			}
		}
	}

	public override string ToString()
	{
		return "Tags a target";
	}
}
