using System.Collections.Generic;

// Anything that holds cards of its own (a card, a blackboard, a task that deals cards): Card.GetAllCards gathers them.
public interface ICardHolder
{
    IEnumerable<Card> GetCards();
}
