/*
 * True when the time since the context controller's last blockable hit lies in [m_range.x,
 * m_range.y). Example: with range (0.5, 2), a hit at 10 and a check at 11 gives 1, which is true.
 */
using UnityEngine;

public class ConditionAIBlockLastHitBy : Condition
{
	[SerializeField] private BehaviourUtils.Context m_context;
	[SerializeField] private Vector2 m_range;
	
	public override bool Check()
	{
		Controller contextController = BehaviourUtils.GetContextController(this, m_context);
		if (ReferenceEquals(contextController, null))
		{
			return false;
		}

		float timeSince = Time.time - contextController.LastHitByBlockableTime;
		return (timeSince >= m_range.x && timeSince < m_range.y);
	}
}
