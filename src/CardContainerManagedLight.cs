/*
 * Lets a light show only while its card container holds cards, dimming it to defaults when the
 * container empties and replaying pending values when cards return.
 */
using UnityEngine;

public class CardContainerManagedLight : ManagedLight
{
	[SerializeField] protected CardContainer m_cardContainer;

	public override bool CanShow
	{
		get { return m_cardContainer.Cards.Count > 0; }
	}

	protected override void Awake()
	{
		m_cardContainer.CardArrivedEvent += HandleOnCardArrivedEvent;
		m_cardContainer.CardRemovedEvent += HandleOnCardRemovedEvent;
		m_cardContainer.OnDisableCardsEvent += HandleOnDisableCardsEvent;

		base.Awake();
	}

	protected virtual void HandleOnCardArrivedEvent(Card a_card)
	{
		if (IsOn && m_cardContainer.Cards.Count > 0)
		{
			ApplyPending();
		}
	}

	protected virtual void HandleOnCardRemovedEvent(Card a_card)
	{
		if (m_cardContainer.Cards.Count == 0)
		{
			ApplyDefaults(0.3f);
		}
	}

	/// <summary>
	/// True is treated as the container emptying and false as a card arriving; neither handler
	/// reads the card, so null is passed.
	/// </summary>
	private void HandleOnDisableCardsEvent(bool a_tf)
	{
		if (a_tf)
		{
			HandleOnCardRemovedEvent(null);
		}
		else
		{
			HandleOnCardArrivedEvent(null);
		}
	}
}
