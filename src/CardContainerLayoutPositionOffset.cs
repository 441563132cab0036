/*
 * One step in a layout's position chain. It receives the current position, the card, the list and
 * the float index, and returns the adjusted position.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CardContainerLayoutPositionOffset : MonoBehaviour
{
    public abstract Vector3 Apply(Vector3 a_pos, Card a_card, List<Card> a_cards, float a_index);

}
