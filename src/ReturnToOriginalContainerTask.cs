/*
 * Sends the task's card back to the most recent container in its history that is not in the
 * invalid set. If no such container exists, a card made on demand is discarded, and any other card
 * goes to its type's default container.
 */
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Return Card to Previous Container")]
[Category("Card")]
public class ReturnToOriginalContainerTask : SendCardTask {
    protected override string info {
        get { return string.Format("Return {0} to Previous Container", agentInfo); }
    }

    protected override CardContainer TargetContainer {
        get {
            List<Card.ContainerHistory> history = Card.History;
            // Walks from the newest entry, so the most recent valid container wins.
            for (int h = history.Count - 1; h >= 0; h--) {
                Card.ContainerHistory history2 = history[h];
                CardContainer container = history2.Container;
                if (!CardContainer.InvalidBackContainers.Contains(container)) {
                    return container;
                }
            }

            return null;
        }
    }

    protected override void SendCard(Card a_card) {
        CardContainer targetContainer = TargetContainer;
        if (targetContainer == null) {
            if (a_card.CardData.InstantiatedOnDemand) {
                // The global:: qualifier names the Card type directly, apart from the inherited
                // Card member used elsewhere here. The target stays null, so Back is skipped for a
                // discarded card.
                global::Card.Discard(a_card);
            }
            else {
                targetContainer = DeckManager.Instance.GetDefaultContainer(Card.CardType);
            }
        }

        if (targetContainer != null) {
            a_card.Back(targetContainer);
        }

        EndAction();
    }
}
