/*
 * One step in a layout's rotation chain. It receives the current rotation and the raw integer
 * index, and returns the adjusted rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CardContainerLayoutRotationOffset : MonoBehaviour
{
    public abstract Quaternion Apply(Quaternion a_rot, Card a_card, List<Card> a_cards, int a_index);

}
