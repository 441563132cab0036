/*
 * Passes when a container's card count satisfies the inherited integer comparison against a
 * configured value.
 */
using UnityEngine;

public class ConditionCardContainerCardCount : ConditionInt
{
	[SerializeField]
	private CardContainer m_cardContainer;

	[SerializeField]
	private int m_value;

	public override bool Check()
	{
		if (m_cardContainer == null)
		{
			return false;
		}
		// The current number of cards is passed as the value being tested and m_value as the
		// reference.
		return CheckInt(m_cardContainer.Cards.Count, m_value);
	}
}
