/*
 * Returns an insertion index scaled by cards remaining per tamper card.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeckTamperMethodUniform : DeckTamperMethod
{
	public override int GetIndex( CardContainer a_cardContainer, List<Card> a_tamperCards, int a_index )
	{
		// For example, 10 cards, index 2 and 4 tamper cards give floor(8/4) = 2, so 4 is returned.
		int cycle = Mathf.FloorToInt( ( (float) ( a_cardContainer.Cards.Count - a_index ) / (float) ( a_tamperCards.Count ) ) );
		return cycle * a_index;
	}
}
