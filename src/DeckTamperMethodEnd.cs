/*
 * Always inserts at the end: the returned index equals the container's card count.
 */
using System.Collections.Generic;

public class DeckTamperMethodEnd : DeckTamperMethod
{
	public override int GetIndex( CardContainer a_cardContainer, List<Card> a_tamperCards, int a_index )
	{
		return a_cardContainer.Cards.Count;
	}
}
