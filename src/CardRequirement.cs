/*
 * Base for conditions that a card must meet; each subclass decides through Check.
 */
using UnityEngine;

public abstract class CardRequirement : MonoBehaviour
{
	public abstract bool Check(Card a_card);
}
