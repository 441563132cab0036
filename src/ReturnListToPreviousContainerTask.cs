/*
 * Deals a blackboard list of cards back to the containers each one last held. Links are resolved
 * and those that fail are dropped. The cards are batch-dealt with GetContainer choosing each
 * target, and Release preparing each card before its deal. The action ends in the deal callback,
 * or at once for an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Return Cards to Previous Container")]
[Category("Card")]
public class ReturnListToPreviousContainerTask : ActionTask {
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_cards = new BBParameter<List<CardLink>>();

    protected override string info {
        get { return string.Format("Return {0} to previous containers", m_cards); }
    }

    protected override void OnExecute() {
        if (m_cards.value.Count > 0) {
            List<Card> cards = new List<Card>();
            for (int i = 0; i < m_cards.value.Count; i++) {
                Card card = m_cards.value[i].Resolve();
                if (card != null) {
                    cards.Add(card);
                }
            }

            // Cards are dealt in sequence with an interval value of 0.05, and the action ends only
            // after the whole batch finishes.
            Card.Deal(new CardBatchDeal.Data {
                Cards = cards,
                GetContainer = GetContainer,
                PreDealAction = Release,
                Interval = 0.05f,
                Callback = OnDealsComplete
            });
        }
        else {
            OnDealsComplete(null);
        }
    }

    private void OnDealsComplete(CardBatchDeal.Data a_dealData) {
        EndAction();
    }

    private CardContainer GetContainer(Card a_card) {
        List<Card.ContainerHistory> history = a_card.History;
        // History is scanned from newest to oldest. For history A, B, C with C in the invalid set,
        // B is returned.
        for (int h = history.Count - 1; h >= 0; h--) {
            Card.ContainerHistory history2 = history[h];
            CardContainer container = history2.Container;
            if (!CardContainer.InvalidBackContainers.Contains(container)) {
                return container;
            }
        }

        // With no usable history, cards made on demand go to the discard deck and others go to
        // their type's default container.
        if (a_card.CardData.InstantiatedOnDemand) {
            return DeckManager.Instance.GetDiscardDeck(a_card);
        }

        return DeckManager.Instance.GetDefaultContainer(a_card.CardType);
    }

    private void Release(Card a_card, CardContainer a_container, System.Action<Card> a_callback) {
        // Discard is triggered before the card is released whenever the chosen target is a discard
        // container.
        if (DeckManager.Instance.IsDiscardContainer(a_container)) {
            a_card.TriggerDiscard();
        }

        a_card.ApplyBack(a_container);
        a_card.ReleaseFromPlayer(a_container, a_callback);
    }
}
