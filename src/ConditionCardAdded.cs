/*
 * Runs the shared card filters on the card most recently added to a chosen container.
 */
using UnityEngine;

public class ConditionCardAdded : ConditionCard
{
	[SerializeField]
	private CardContainer m_container;

	public override bool Check()
	{
		if (m_container == null)
		{
			return false;
		}
		// The container's LastAddedCard is read on every check, so the result follows whatever was
		// added last.
		Card card = LastAddedCard();
		if (card == null)
		{
			return false;
		}
		return Check(card);
	}

	protected Card LastAddedCard()
	{
		return m_container.LastAddedCard;
	}
}
