/*
 * Posts the event named by m_event, along with this effect's container, to the target's
 * Controller; targets without a Controller get nothing and there is no Revert.
 */
using UnityEngine;

public class CombatEffectEvent : CombatEffect
{
	[SerializeField]
	private string m_event;

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Controller component = a_context.Target.Targetable.GetComponent<Controller>();
			if (component != null)
			{
				component.PostCombatEvent(base.Container, m_event);
			}
		}
	}

	public override string ToString()
	{
		return "Sends a combat event to the target";
	}
}
