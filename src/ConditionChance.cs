/*
 * Passes at random with a configured success chance.
 */
using UnityEngine;

public class ConditionChance : Condition
{
	[SerializeField]
	private float m_successChance;

	public override bool Check()
	{
		// A chance of 1 or more always passes. Below that, 0.25 passes when Random.value is under
		// 0.25, and 0 never passes.
		if (m_successChance < 1f)
		{
			return m_successChance > Random.value;
		}
		return true;
	}
}
