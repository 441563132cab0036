/*
 * True when the action's last recorded hit came from an effect whose source has a
 * PlayerController. It is false when no hit is recorded.
 */
using Fentera;
using UnityEngine;

public class ConditionActionHitByCountPlayer : Condition
{
	[SerializeField] private ActionHitByCount m_action;

	public override bool Check()
	{
		if (m_action == null)
		{
			return false;
		}

		Hit? lastHit = m_action.LastHitBy;
		if (!lastHit.HasValue)
		{
			return false;
		}
		
		if (lastHit.Value.Effect.Source.GetComponent<PlayerController>() == null)
		{
			return false;
		}

		return true;
	}
}
