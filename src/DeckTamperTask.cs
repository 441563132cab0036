/*
 * Creates instances of a list of card prefabs and inserts them into their default containers
 * through the DeckTamperer, at an index no greater than m_depth. The action ends after the tamper
 * coroutine completes. GetTargetIndex is passed as a delegate, so the tamperer decides when it is
 * called. GetCards lists the configured prefabs for ICardHolder, but only when the list is set
 * directly instead of bound to the blackboard.
 */
using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Name("Tamper with Deck")]
[Category("Card")]
public class DeckTamperTask : ActionTask, ICardHolder {

    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_cardPrefabs = new BBParameter<List<CardLink>>();


    [SerializeField, HideInInspector]
    public BBParameter<int> m_depth = new BBParameter<int>();

    [SerializeField, HideInInspector]
    public BBParameter<bool> m_random = new BBParameter<bool>(true);

    [SerializeField, HideInInspector]
    public BBParameter<bool> m_transient = new BBParameter<bool>();

    [SerializeField, HideInInspector]
    public BBParameter<bool> m_allowTokenShardTransfer = new BBParameter<bool>();

    protected override void OnExecute() {
		base.OnExecute();

		StartCoroutine(Tamper());
	}

    IEnumerator Tamper() {

        DeckTamperer tamperer = CardTableManager.Instance.DeckTamperer;
        List<Card> cards = new List<Card>();
        for (int i = 0; i < m_cardPrefabs.value.Count; ++i) {
            Card cardPrefab = m_cardPrefabs.value[i].Resolve();
            Card card = Card.Create(cardPrefab, tamperer.DeckChangesDeck, true, null);

            // Encounter cards receive the dealer's mark.
            if (card is EncounterCard) {
                card.SetMark(CardManager.Instance.DealerCardMark);
            }

            // Transient cards are flagged InstantiatedOnDemand on their data.
            if (m_transient) {
                card.CardData.InstantiatedOnDemand = true;
            }

            cards.Add(card);
        }

        DeckTamperer.TamperData tamperData = new DeckTamperer.TamperData {
            Cards = cards,
            GetTargetContainer = DeckManager.Instance.GetDefaultContainer,
            GetTargetIndex = GetTargetIndex,
        };

        // With transfer allowed, the current encounter's card becomes StartingCard; the as cast
        // gives null if it is not an EncounterCard.
        if(m_allowTokenShardTransfer.value) {
            tamperData.AllowTransfer = true;
            tamperData.StartingCard = Encounter.Instance.Card as EncounterCard;
		}

        tamperer.EnqueueTamperData(tamperData);
        yield return StartCoroutine(tamperer.Tamper(false));
        
        EndAction(true);
    }

    /// <summary>
    /// With random on, depth 3 draws from 0 to 3, because integer Random.Range excludes its max,
    /// hence depth + 1. The result is clamped to the card count, so a 2-card container gives at
    /// most 2.
    /// </summary>
    int GetTargetIndex(CardContainer a_container) {
        int depth = m_depth.value;
        if (m_random.value) {
            depth = UnityEngine.Random.Range(0, depth + 1);
        }
        return Mathf.Min(depth, a_container.Cards.Count);
    }

    public IEnumerable<Card> GetCards() {
		// Yields nothing when the list comes from the blackboard, and skips links that resolve to
		// null.
		if (!m_cardPrefabs.useBlackboard && m_cardPrefabs.value != null) {
            for(int i = 0; i < m_cardPrefabs.value.Count; ++i) {
                Card card = m_cardPrefabs.value[i].Resolve();
                if(card != null) {
                    yield return card;
                }
            }
        }
	}
}
