using System.Collections;
using System.Collections.Generic;
using NodeCanvas.Framework;

// The cards and card sets a blackboard holds: the values of its variables that are cards, card links, card sets or
// card set links, alone or in lists. (In the game NodeCanvas' Blackboard was compiled with the game's scripts and
// answered this itself; here it is outside them, so its owners hand out this in its place.)
public class BlackboardCardHolder : ICardHolder, ICardSetHolder
{
    private Blackboard m_blackboard;

    public BlackboardCardHolder(Blackboard a_blackboard)
    {
        m_blackboard = a_blackboard;
    }

    public IEnumerable<Card> GetCards()
    {
        foreach (object value in GetValues())
        {
            Card card = value as Card;
            // A link stands in for its card. A link that resolves to null yields nothing.
            if (card == null && value is CardLink)
            {
                card = ((CardLink)value).Resolve();
            }
            if (card != null)
            {
                yield return card;
            }
        }
    }

    public IEnumerable<CardSet> GetCardSets()
    {
        foreach (object value in GetValues())
        {
            CardSet cardSet = value as CardSet;
            // Same handling as cards: a set link is resolved, and a null result is dropped.
            if (cardSet == null && value is CardSetLink)
            {
                cardSet = ((CardSetLink)value).Resolve();
            }
            if (cardSet != null)
            {
                yield return cardSet;
            }
        }
    }

    /// <summary>
    /// Lists are flattened one level only. Null list items are yielded too and the callers drop
    /// them; a list nested in a list comes out as a single value.
    /// </summary>
    private IEnumerable<object> GetValues()
    {
        // Lazy: the blackboard's variables are read again each time the sequence is walked.
        foreach (Variable variable in m_blackboard.variables.Values)
        {
            object value = variable.value;
            IList list = value as IList;
            if (list != null)
            {
                foreach (object item in list)
                {
                    yield return item;
                }
            }
            else if (value != null)
            {
                yield return value;
            }
        }
    }
}
