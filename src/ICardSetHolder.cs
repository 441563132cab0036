using System.Collections.Generic;

// Anything that holds card sets: Card.GetAllCardSets gathers them.
public interface ICardSetHolder
{
    IEnumerable<CardSet> GetCardSets();
}
