/*
 * Adds the card this task acts on to the encounter's queue of encounter cards, skipping cards of
 * any other type, then ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Card")]
[Name("Queue Encounter Card")]
public class QueueEncounterCardTask : ActionTaskCard {
    protected override string info {
        get { return string.Format("Queue Encounter Card {0}", agentInfo); }
    }

    protected override void OnExecute() {
        EncounterCard card = Card as EncounterCard;
        if (card != null) {
            Encounter.QueuedEncounterCards.Enqueue(card);
        }

        EndAction();
    }
}
