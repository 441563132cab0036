using UnityEngine;

// An agent that carries a card through an event (EventManager.GetAgent<CardAgent>()): listeners may swap the card.
public class CardAgent : ValueTypeAgent<Card>
{
}
