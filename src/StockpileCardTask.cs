/*
 * Deals the agent card into the stockpile deck for its card type. With no card or no deck nothing
 * is dealt, and EndAction runs without waiting for the deal.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Card")]
[Name("Stockpile Card")]
public class StockpileCardTask : ActionTaskCard
{

	protected override string info
	{
		get
		{
			return string.Format("Stockpile {0}", agentInfo);
		}
	}

	protected override void OnExecute()
	{
		Card card = Card;

		if (card != null)
		{
			global::CardContainer stockpileDeck = DeckManager.Instance.GetStockpileDeck(card.CardType);

			if (stockpileDeck != null)
			{
				Card.DealData dealData = new Card.DealData
				{
					Card = Card,
					ToContainer = stockpileDeck
				};

				global::Card.Deal(dealData);
			}
		}

		EndAction();
	}
}
