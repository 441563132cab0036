/*
 * A condition whose Check returns false for every configuration.
 */
using UnityEngine;

public class ConditionCardChance : Condition
{
	[SerializeField]
	private ChanceType m_chanceType;

	[SerializeField]
	private bool m_highStakes;

	public override bool Check()
	{
		return false;
	}
}
