/*
 * Moves the task's card to the end of its own container's card list, then repositions all its
 * cards, and ends in every case.
 */
using System;
using ParadoxNotion.Design;

[Category("Card")]
[Name("Move to Top of Deck")]
public class MoveToTopOfDeckTask : ActionTaskCard
{
    protected override void OnExecute()
    {
        Card card = Card;
        if (card != null)
        {
            CardContainer container = card.Container;
            if (container != null)
            {
                container.ReleaseCard(card);
                // After the release Cards.Count has dropped by one, so this index is the last
                // place: with 5 cards, 4 remain and the card goes back in at index 4.
                container.AcquireCard(card, container.Cards.Count);
                container.RepositionCards(0);
            }
        }

        EndAction();
    }
}
