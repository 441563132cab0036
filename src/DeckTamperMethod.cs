/*
 * Base for strategies that choose where tampered cards enter a container.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class DeckTamperMethod : MonoBehaviour
{
	public abstract int GetIndex( CardContainer a_cardContainer, List<Card> a_tamperCards, int a_index );
}
