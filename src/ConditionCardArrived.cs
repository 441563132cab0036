/*
 * Runs the shared card filters on the card that most recently arrived in a chosen container. A
 * card whose last container is this same container fails.
 */
using UnityEngine;

public class ConditionCardArrived : ConditionCard
{
	[SerializeField]
	private CardContainer m_container;

	public override bool Check()
	{
		if (m_container == null)
		{
			return false;
		}
		Card card = LastCardArrived();
		if (card == null)
		{
			return false;
		}
		if (card.LastContainer != null && card.LastContainer.Container == m_container)
		{
			return false;
		}
		return Check(card);
	}

	public Card LastCardArrived()
	{
		return m_container.LastArrivedCard;
	}
}
